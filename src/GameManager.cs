/*
 * Holds the game's global state: the current pattern, the level and turn flags read by arrows and
 * cameras, and the data tables. Each table is loaded through DataModel.Load on first read and
 * cached, so later reads return the same list. Pausing and resuming go through Time.timeScale.
 * Lookups for the current level use the 1-based NowLevel. Gold and the PvP best score are read
 * from SaveData rather than stored here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏的全局状态与数据表
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    /// <summary>玩家的属性加成</summary>
    public class PlayerAddData
    {
        /// <summary>抗风（百分比）</summary>
        public float ResistWindPower;
    }

    /// <summary>
    /// Arrow.Fly uses this to choose how a landed arrow is scored. RobotCameraController uses it to
    /// tell classic PvP from race.
    /// </summary>
    public GamEnum.GamePattern GamePattern = GamEnum.GamePattern.Common;
    /// <summary>正在玩的关</summary>
    public int NowLevel = 1;
    public bool isPause;
    public bool isDown;
    public bool CanShot;
    /// <summary>
    /// True only while a player's arrow is in flight; Arrow.Fly sets and clears it.
    /// </summary>
    public bool IsShooting;
    public bool IsCameraChange;
    public bool HaveTarget;
    /// <summary>
    /// While set outside the two PvP patterns, a landed player arrow adds no score.
    /// </summary>
    public bool HaveToChange;
    /// <summary>射中物体的tag</summary>
    public string NowTargetName;
    /// <summary>射中物体的名字</summary>
    public string NowItemName;
    public int ThisNowScore;
    public int PvpNowScore;
    /// <summary>可以结算了</summary>
    public bool CanBalance;
    /// <summary>竞速对战里刚射的是机器人</summary>
    public bool PvpRaceIsRob;
    /// <summary>要看的广告：1复活 2对战入场 3金币</summary>
    public int WhichAd;
    /// <summary>对战入场广告看完了</summary>
    public bool PvpAds;
    /// <summary>对战的场景名</summary>
    public string PvPLevelName;
    public bool isGet;
    public bool CanGetTime;
    public DateTime nowTime;
    public List<GameObject> ArrowList = new List<GameObject>();
    public float CameraSpeed = 1;
    public float LaGongSpeed = 1;
    public float weaponAddition;
    public PlayerAddData PlayerAddData1 = new PlayerAddData();

    private List<Stage> stages;
    private List<StageReward> stageRewards;
    private List<PvpStage> pvpStages;
    private List<Bow> bowList;
    private List<ArrowData> arrowList;
    private List<ArrowEffect> effectList;
    private List<WindPowerData> winds;

    /// <summary>
    /// On first read, ?? loads the table and stores it. Every later read returns that same list
    /// without loading again.
    /// </summary>
    public List<Stage> ReadStageList
    {
        get { return stages ?? (stages = DataModel.Load<Stage>()); }
    }

    public List<StageReward> ReadStageRewardList
    {
        get { return stageRewards ?? (stageRewards = DataModel.Load<StageReward>()); }
    }

    public List<PvpStage> ReadPvpStageList
    {
        get { return pvpStages ?? (pvpStages = DataModel.Load<PvpStage>()); }
    }

    public List<Bow> bows
    {
        get { return bowList ?? (bowList = DataModel.Load<Bow>()); }
    }

    public List<ArrowData> arrowDatas
    {
        get { return arrowList ?? (arrowList = DataModel.Load<ArrowData>()); }
    }

    public List<ArrowEffect> arrowEffects
    {
        get { return effectList ?? (effectList = DataModel.Load<ArrowEffect>()); }
    }

    private List<WindPowerData> Winds
    {
        get { return winds ?? (winds = DataModel.Load<WindPowerData>()); }
    }

    /// <summary>当前关的类型</summary>
    public GamEnum.WaveType WaveType
    {
        // NowLevel is 1-based: level 1 reads row 0. A NowLevel of 0, or one beyond the table,
        // throws.
        get { return ReadStageList[NowLevel - 1].WaveType; }
    }

    /// <summary>玩家对战最高分</summary>
    public int PlayerScore
    {
        get { return SaveData.Instance.PvpMaxScore; }
    }

    /// <summary>读是金币数，赋值是加上这么多金币</summary>
    public int SetGetPlayerGold
    {
        get { return SaveData.Instance.PlayerGold; }
        // Adds rather than replaces. With 100 gold, assigning 50 leaves 150; a negative value
        // takes gold away.
        set { SaveData.Instance.PlayerGold += value; }
    }

    /// <summary>当前关有风力数据</summary>
    public bool GetLevel()
    {
        return GetLevelData() != null;
    }

    public WindPowerData GetLevelData()
    {
        // Returns the first row whose LevelID equals NowLevel, or null when none does. GetLevel
        // tests for that null.
        return Winds.Find(w => w.LevelID == NowLevel);
    }

    /// <summary>当前场景名</summary>
    public string GetCondition()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>装备的箭的拖尾特效名</summary>
    public string GetTextureName()
    {
        // Finds the effect row whose ID matches the saved arrow id.
        return arrowEffects.Find(e => e.ID == SaveData.Instance.ArrrowId).EffectsID;
    }

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void PauseGame()
    {
        isPause = true;
        // A time scale of 0 freezes everything stepped on scaled time, such as Arrow flights and
        // WaitForSeconds. StartGame restores it to 1.
        Time.timeScale = 0;
    }

    public void StartGame()
    {
        isPause = false;
        Time.timeScale = 1;
    }

    /// <summary>取当前时间（没有时间服务器，用本机时钟）</summary>
    public void GetNowTime()
    {
        // Reads the local clock. Both flags are raised together.
        nowTime = DateTime.Now;
        isGet = true;
        CanGetTime = true;
    }

    public void HideBannerAd()
    {
        UpAdManager.Instance.HideBannerAd();
    }

    /// <summary>统计事件：进入选关界面</summary>
    public void LogEnterLevelList()
    {
        Debug.Log("Event: EnterLevelList");
    }

    /// <summary>统计事件：进入第一关</summary>
    public void LogEnterFirstLevel()
    {
        Debug.Log("Event: EnterFirstLevel");
    }
}
