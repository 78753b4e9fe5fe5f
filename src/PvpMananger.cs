/*
 * Holds PvP data in one lazily created instance: both sides' shot scores, the chosen stage and
 * type, and the opponent. Level unlocks live in PlayerPrefs under the key PvpUnlock followed by
 * the level number, stored as 1 or 0. The opponent list is loaded on demand the first time
 * GetPvPNpc runs, unless DataInitialize was called before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 对战的数据：双方分数、当前对战关卡与对手、已解锁的关（存在PlayerPrefs）
/// </summary>
public class PvpMananger
{
    private static PvpMananger instance;
    private List<RankPerson> persons;

    public static PvpMananger Get()
    {
        return instance ?? (instance = new PvpMananger());
    }

    public int PlayerPvpShotScore;
    public int NpcShotScore;
    /// <summary>选中的对战关卡，没选过为null</summary>
    public PvpStage PvpStage;
    public GamEnum.PvpType PvpType;
    /// <summary>回到选关界面时重开对战界面</summary>
    public bool PvpReset;
    /// <summary>对手</summary>
    public RankPerson NpcData;

    /// <summary>读排行榜数据</summary>
    public void DataInitialize()
    {
        persons = DataModel.Load<RankPerson>();
    }

    public void ResetScore()
    {
        PlayerPvpShotScore = 0;
        NpcShotScore = 0;
    }

    /// <summary>第num关已解锁</summary>
    public bool GetWaveIsUnlock(int num)
    {
        // Example key: PvpUnlock3. A key that was never set reads as 0, so that level counts as
        // locked.
        return PlayerPrefs.GetInt("PvpUnlock" + num, 0) == 1;
    }

    /// <summary>解锁第num关要的分数</summary>
    public int GetWaveIsUnlock(int num, bool score)
    {
        // Matches the PvP stage row by its Num. The bool argument is not read.
        return MonoSingleton<GameManager>.Instance.ReadPvpStageList.Find(s => s.Num == num).Unlock;
    }

    public void SetUnlockLevel(int num, bool unlock)
    {
        PlayerPrefs.SetInt("PvpUnlock" + num, unlock ? 1 : 0);
    }

    /// <summary>已解锁的最高关，没有为0</summary>
    public int GetWaveData()
    {
        // DefaultIfEmpty(0) keeps Max from throwing when no level is unlocked, so the result is 0
        // then.
        return MonoSingleton<GameManager>.Instance.ReadPvpStageList.Where(s => GetWaveIsUnlock(s.Num)).Select(s => s.Num).DefaultIfEmpty(0).Max();
    }

    /// <summary>分数最接近score的三个对手里随机一个</summary>
    public RankPerson GetPvPNpc(int score)
    {
        if (persons == null)
        {
            DataInitialize();
        }
        // Example: for score 500 and people scoring 480, 530, 700 and 450, the distances are 20,
        // 30, 200 and 50, so 480, 530 and 450 are kept. OrderBy is stable, so equal distances keep
        // table order. With fewer than three people, all are kept.
        List<RankPerson> near = persons.OrderBy(p => Math.Abs(p.Score - score)).Take(3).ToList();
        // The int Range excludes its upper bound, so every kept person can be picked.
        return near[UnityEngine.Random.Range(0, near.Count)];
    }
}
