/*
 * Reads and writes the player's save through PlayerPrefs. Each property reads its key on every
 * access and falls back to a default for a new save. Bools are stored as 1 or 0, times as
 * invariant sortable text and medals as comma-separated ints. Unity writes PlayerPrefs to disk on
 * quit or on PlayerPrefs.Save.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 存档：每个值存在PlayerPrefs里，新存档用默认值
/// </summary>
public class SaveData
{
    /// <summary>
    /// Holds no state except HasBuySubscrip, so all other values live in PlayerPrefs.
    /// </summary>
    public static readonly SaveData Instance = new SaveData();

    /// <summary>对战胜利次数</summary>
    public static int SaveVictoryData
    {
        // Read-only here; defaults to 0.
        get { return PlayerPrefs.GetInt("SaveVictoryData", 0); }
    }

    public int PlayerGold
    {
        // A new save starts with 500 gold.
        get { return PlayerPrefs.GetInt("PlayerGold", 500); }
        set { PlayerPrefs.SetInt("PlayerGold", value); }
    }

    public int PlayerDiamond
    {
        // A new save starts with 10 diamonds.
        get { return PlayerPrefs.GetInt("PlayerDiamond", 10); }
        set { PlayerPrefs.SetInt("PlayerDiamond", value); }
    }

    /// <summary>天赋点</summary>
    public int PlayerSkill
    {
        get { return PlayerPrefs.GetInt("PlayerSkill", 0); }
        set { PlayerPrefs.SetInt("PlayerSkill", value); }
    }

    public string PlayerName
    {
        // Read-only here; the default name is Player.
        get { return PlayerPrefs.GetString("PlayerName", "Player"); }
    }

    /// <summary>头像：Resources/UiIcon下的图名</summary>
    public int PlayerIcon
    {
        // Defaults to 1.
        get { return PlayerPrefs.GetInt("PlayerIcon", 1); }
    }

    /// <summary>装备的弓（Bow.WeaponID）</summary>
    public int BowId
    {
        // Defaults to 1, like ArrrowId.
        get { return PlayerPrefs.GetInt("BowId", 1); }
    }

    /// <summary>装备的箭（ArrowData.ArrowID）</summary>
    public int ArrrowId
    {
        // The key keeps this spelling; changing it would lose saved choices.
        get { return PlayerPrefs.GetInt("ArrrowId", 1); }
    }

    /// <summary>已解锁的最高关</summary>
    public int NowLevel
    {
        // Defaults to 1, so a new save has only the first level open.
        get { return PlayerPrefs.GetInt("NowLevel", 1); }
    }

    /// <summary>各关得的杯：1金 2银 3铜（存成逗号分隔）</summary>
    public int[] LevelMedal
    {
        // Parses on each read, e.g. 1,3,2 gives [1, 3, 2] and an unset key gives an empty array. A
        // non-number entry makes int.Parse throw.
        get { return Array.ConvertAll(PlayerPrefs.GetString("LevelMedal", string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries), int.Parse); }
    }

    /// <summary>对战最高分</summary>
    public int PvpMaxScore
    {
        // Defaults to 0.
        get { return PlayerPrefs.GetInt("PvpMaxScore", 0); }
    }

    public bool MuteBgm
    {
        get { return GetBool("MuteBgm"); }
        set { SetBool("MuteBgm", value); }
    }

    public bool MuteEffect
    {
        get { return GetBool("MuteEffect"); }
        set { SetBool("MuteEffect", value); }
    }

    /// <summary>对战界面的关闭提示已看过</summary>
    public bool PvpCloseHint
    {
        get { return GetBool("PvpCloseHint"); }
        set { SetBool("PvpCloseHint", value); }
    }

    /// <summary>对战关卡页的关闭提示已看过</summary>
    public bool PvpLevelHint
    {
        get { return GetBool("PvpLevelHint"); }
        set { SetBool("PvpLevelHint", value); }
    }

    /// <summary>已进过选关界面（只记一次日志）</summary>
    public bool EnterSelectList
    {
        get { return GetBool("EnterSelectList"); }
        set { SetBool("EnterSelectList", value); }
    }

    /// <summary>进第一关时记日志</summary>
    public bool ClickEnterFirstLevel
    {
        // The only bool here that defaults to true.
        get { return GetBool("ClickEnterFirstLevel", true); }
        set { SetBool("ClickEnterFirstLevel", value); }
    }

    /// <summary>老玩家补偿已领</summary>
    public int OldCoinsAdd
    {
        // Defaults to 0.
        get { return PlayerPrefs.GetInt("OldCoinsAdd", 0); }
        set { PlayerPrefs.SetInt("OldCoinsAdd", value); }
    }

    /// <summary>上次领每日奖励的时间（存成yyyy-MM-ddTHH:mm:ss，新存档没领过）</summary>
    public DateTime DailyGetTime
    {
        get { return GetTime("DailyGetTime"); }
        set { SetTime("DailyGetTime", value); }
    }

    /// <summary>订阅者上次领取的时间</summary>
    public DateTime SubsGetTime
    {
        get { return GetTime("SubsGetTime"); }
        set { SetTime("SubsGetTime", value); }
    }

    /// <summary>买了订阅：这里没有商店，只有测试自己的代码会设它</summary>
    public bool HasBuySubscrip { get; set; }

    private static bool GetBool(string key, bool value = false)
    {
        // Only a stored 1 reads as true; any other stored int reads false.
        return PlayerPrefs.GetInt(key, value ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static DateTime GetTime(string key)
    {
        string text = PlayerPrefs.GetString(key, string.Empty);
        // An unset key gives DateTime.MinValue, which is earlier than any real time.
        return text.Length == 0 ? DateTime.MinValue : DateTime.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void SetTime(string key, DateTime value)
    {
        // The s format drops fractions of a second and the time zone, so a read-back value has
        // Kind Unspecified.
        PlayerPrefs.SetString(key, value.ToString("s", CultureInfo.InvariantCulture));
    }
}
