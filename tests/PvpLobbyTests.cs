/*
 * Checks the PvP lobby in the Select scene. Each test stores the best score and gold in
 * PlayerPrefs, opens the panel through the bottom PvP button and clicks modes, level cards and
 * page buttons by path. It then checks the hint text, GameManager's pattern and level name, the
 * gold held by SaveData and the captured log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PvpLobbyTests
{
    const string Panel = "Canvas/UISelectView/PvpPanel/";
    const string Cards = "LevelselectPanel/ScrollRect/Con/Level";

    static GameManager Game
    {
        get { return MonoSingleton<GameManager>.Instance; }
    }

    /// <summary>
    /// Prefs are written before the scene loads, so the lobby reads them when it opens.
    /// </summary>
    static void Open(int best, int gold, int seed = 1)
    {
        Fresh.Start(seed);
        PlayerPrefs.SetInt("PvpMaxScore", best);
        PlayerPrefs.SetInt("PlayerGold", gold);
        Open();
    }

    /// <summary>
    /// 0.2 s for the scene to start, then 0.5 s after the PvP button for the panel to open.
    /// </summary>
    static void Open()
    {
        Host.Load("Select");
        Host.Wait(0.2f);
        Engine.Click(Host.Find("Canvas/UISelectView/m_Bottom/btn_Pvp"));
        Host.Wait(0.5f);
    }

    /// <summary>
    /// The 0.1 s wait lets the click's effects run before the caller checks them.
    /// </summary>
    static void Click(string path)
    {
        Engine.Click(Host.Find(Panel + path));
        Host.Wait(0.1f);
    }

    static string Hint()
    {
        return Host.Find("Canvas/UIHintMananger/Hint").GetComponent<Text>().text;
    }

    /// <summary>
    /// activeInHierarchy, so an object counts as hidden when any parent is inactive.
    /// </summary>
    static bool Shown(string path)
    {
        return Host.Find(Panel + path).activeInHierarchy;
    }

    static void NoErrors()
    {
        Assert.DoesNotContain("Exception", Fresh.Log.ToString());
    }

    [Fact]
    public void ModesOpenByBestScore()
    {
        // With best 15, classic needs 20 and is refused with a hint, leaving the pattern at Pvp,
        // while ShotPvP opens as PvpRace with its toggle fully visible.
        Open(15, 500);
        Assert.Equal("15", Host.Find(Panel + "PalyeRMaxScore").GetComponent<Text>().text);
        Click("pvpTypePanel/ClassicPvp");
        Assert.Equal("20 SCORES TO UNLOCK", Hint());
        Assert.Equal(GamEnum.GamePattern.Pvp, Game.GamePattern);
        Click("pvpTypePanel/ShotPvP");
        Assert.Equal(GamEnum.GamePattern.PvpRace, Game.GamePattern);
        Assert.Equal(1, Host.Find(Panel + "pvpTypePanel/ShotToggle").GetComponent<CanvasGroup>().alpha);
    }

    [Theory]
    [InlineData(10, "ShotPvP", "10 SCORES TO UNLOCK", GamEnum.GamePattern.Pvp)]
    [InlineData(11, "ShotPvP", null, GamEnum.GamePattern.PvpRace)]
    [InlineData(20, "ClassicPvp", "20 SCORES TO UNLOCK", GamEnum.GamePattern.Pvp)]
    [InlineData(21, "ClassicPvp", null, GamEnum.GamePattern.PvpClassic)]
    public void ModeUnlocksOverItsScore(int best, string mode, string hint, GamEnum.GamePattern pattern)
    {
        // Both thresholds are strict: race needs more than 10 and classic more than 20. A refusal
        // leaves the pattern at Pvp, and an accepted mode leaves the hint empty.
        Open(best, 500);
        Click("pvpTypePanel/" + mode);
        Assert.Equal(hint ?? "", Hint());
        Assert.Equal(pattern, Game.GamePattern);
    }

    [Fact]
    public void OfflineModesAreUnconnected()
    {
        Fresh.Start();
        // Offline is set after the reset, so the lobby opens with no connection.
        Engine.Offline = true;
        Open();
        // Picking a mode offline shows UNCONNECTED, marks the modes unconnected and keeps the
        // level page closed.
        Click("pvpTypePanel/TimeLimitPvp");
        Assert.Equal("UNCONNECTED", Hint());
        Assert.True(Shown("pvpTypePanel/ClassicPvp/Unconnected"));
        Assert.False(Shown("LevelselectPanel"));
        NoErrors();
    }

    [Fact]
    public void EnterLevelMatchesOpponentTakesFeeAndLoads()
    {
        // With seed 7 and best 48, the opponent's shown score is one of 45, 60 and 32. Card 1
        // charges 300 of 1000 gold, sets its level scene and moves on to LoadScene.
        Open(48, 1000, 7);
        Click(Cards + "1/OpenGame");
        Host.Wait(1);
        int npc = int.Parse(Host.Find(Panel + "VSPanel/NpcScore").GetComponent<Text>().text);
        Assert.Contains(npc, new[] { 45, 60, 32 });
        Host.Wait(2);
        Assert.Equal(700, SaveData.Instance.PlayerGold);
        Assert.Equal("工地晴天", Game.PvPLevelName);
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Fact]
    public void ClosingTheVsPageStopsTheGoldCount()
    {
        Open(48, 1000, 7);
        Click(Cards + "1/OpenGame");
        Host.Wait(1.2f);
        // Closing the VS page 1.2 s in and opening card 1 again leaves the reward text empty, and
        // gold still ends at 700, so the fee is charged once.
        Click("VSPanel/VSShowClose");
        Click(Cards + "1/OpenGame");
        Assert.Equal("", Host.Find(Panel + "VSPanel/MaxAwared").GetComponent<Text>().text);
        Host.Wait(3);
        Assert.Equal(700, SaveData.Instance.PlayerGold);
    }

    [Theory]
    [InlineData(2, 5000, "30 SCORES UNLOCK ")]
    [InlineData(3, 1000, "MONEY ARE NOT ENOUGH")]
    public void EnterLevelRefused(int level, int gold, string hint)
    {
        Open(48, gold);
        // Card 2 is refused with its unlock hint even at best 48, and card 3, unlocked through
        // PvpUnlock3, is refused for lack of gold at 1000. Neither charges gold or opens the VS
        // page.
        PlayerPrefs.SetInt("PvpUnlock3", 1);
        Click(Cards + level + "/OpenGame");
        Host.Wait(3);
        Assert.Equal(hint, Hint());
        Assert.Equal(gold, SaveData.Instance.PlayerGold);
        Assert.False(Shown("VSPanel"));
    }

    [Fact]
    public void LastMatchScoreUnlocksLevels()
    {
        Fresh.Start();
        // A last-match score of 60 set on GameManager unlocks levels 1 to 3 but not 4, GetWaveData
        // returns 3, and the next-page button shows.
        Game.PvpNowScore = 60;
        Open();
        Host.Wait(0.5f);
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { 1, 2, 3, 4 }.Select(n => PlayerPrefs.GetInt("PvpUnlock" + n)));
        Assert.Equal(3, PvpMananger.Get().GetWaveData());
        Assert.True(Shown("LevelselectPanel/G"));
    }

    [Theory]
    [InlineData(4, 3000, false, 1100, "靶场1")]
    [InlineData(1, 400, false, 400, "工地晴天")]
    [InlineData(2, 1000, true, 800, "室内外夕阳")]
    public void EnterByAdTakesFeeLess600(int level, int gold, bool subscriber, int left, string scene)
    {
        // Ad entry charges the fee less 600. Card 4 takes 1900 of 3000, and card 2 takes 200 of
        // 1000. Card 1's fee of 300 falls below 600, so all 400 gold stays. Only non-subscribers
        // log ad 2.
        Open(130, gold);
        SaveData.Instance.HasBuySubscrip = subscriber;
        PlayerPrefs.SetInt("PvpUnlock" + level, 1);
        Click(Cards + level + "/Abs");
        Host.Wait(3);
        Assert.Equal(left, SaveData.Instance.PlayerGold);
        Assert.Equal(scene, Game.PvPLevelName);
        Assert.Equal("LoadScene", SceneManager.GetActiveScene().name);
        Assert.Equal(!subscriber, Fresh.Log.ToString().Contains("Ad: reward ad 2 watched"));
    }

    [Fact]
    public void EnterLockedLevelByAd()
    {
        Open(130, 3000);
        // A locked card is refused before any ad runs, and gold is unchanged.
        Click(Cards + "4/Abs");
        Host.Wait(3);
        Assert.Equal("PLEASE UNLOCK", Hint());
        Assert.Equal(3000, SaveData.Instance.PlayerGold);
        Assert.DoesNotContain("Ad: reward ad", Fresh.Log.ToString());
    }

    [Fact]
    public void PagesLeftAndRight()
    {
        // L and G page through the level cards, and each one hides at its end. The 0.6 s waits let
        // each page change finish before the next check.
        Open(25, 500);
        Assert.False(Shown("LevelselectPanel/G"));
        for (int i = 0; i < 3; i++)
        {
            Click("LevelselectPanel/L");
            Host.Wait(0.6f);
        }
        Assert.False(Shown("LevelselectPanel/L"));
        // Dragging at the page where L is hidden leaves it hidden.
        Engine.Drag(Host.Find(Panel.TrimEnd('/')), -300);
        Host.Wait(0.6f);
        Assert.False(Shown("LevelselectPanel/L"));
        Engine.Drag(Host.Find(Panel.TrimEnd('/')), 300);
        Host.Wait(0.6f);
        Click("LevelselectPanel/G");
        Host.Wait(0.6f);
        Assert.True(Shown("LevelselectPanel/L"));
        Assert.True(Shown("LevelselectPanel/G"));
        Click("LevelselectPanel/G");
        Host.Wait(0.6f);
        Assert.False(Shown("LevelselectPanel/G"));
        PvpSenMessage lobby = Host.Find(Panel.TrimEnd('/')).GetComponent<PvpSenMessage>();
        // The drag handlers are called directly with a 300-pixel leftward move, which makes G show
        // again.
        lobby.OnBeginDrag(new PointerEventData { position = new Vector2(700, 900) });
        lobby.OnEndDrag(new PointerEventData { position = new Vector2(400, 900) });
        Host.Wait(0.6f);
        Assert.True(Shown("LevelselectPanel/G"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ClosesByDragOrButtonOnNewSave(bool drag)
    {
        // Best 0 is a new save. Dragging the close handle 200 pixels and clicking the close button
        // both hide the panel without errors.
        Open(0, 500);
        if (drag)
        {
            Engine.Drag(Host.Find(Panel + "PvpClose"), 200);
        }
        else
        {
            Engine.Click(Host.Find(Panel + "btn_Close"));
        }
        Host.Wait(0.5f);
        Assert.False(Host.Find(Panel.TrimEnd('/')).activeSelf);
        NoErrors();
    }

    [Fact]
    public void CloseHintShownOnceOnNewSave()
    {
        Open(0, 500);
        // On a new save the close hint shows with GameDefines' text, is gone by 6.5 s and records
        // PvpCloseHint; clicking a card then records PvpLevelHint.
        Assert.True(Shown("PvpHintCon/PvpCloseHint"));
        Assert.Equal(GameDefines.PvpClosePanelHint, Host.Find(Panel + "PvpHintCon/ClosePanelText").GetComponent<Text>().text);
        Host.Wait(6.5f);
        Assert.False(Shown("PvpHintCon/PvpCloseHint"));
        Assert.True(SaveData.Instance.PvpCloseHint);
        Click(Cards + "1/OpenGame");
        Assert.True(SaveData.Instance.PvpLevelHint);
        NoErrors();
    }

    [Fact]
    public void NoCloseHintOnceBothSeen()
    {
        Fresh.Start();
        // With both hint flags already stored, no close hint appears and closing raises no error.
        PlayerPrefs.SetInt("PvpCloseHint", 1);
        PlayerPrefs.SetInt("PvpLevelHint", 1);
        Open();
        Assert.False(Shown("PvpHintCon/PvpCloseHint"));
        Engine.Click(Host.Find(Panel + "btn_Close"));
        Host.Wait(0.5f);
        NoErrors();
    }

    [Fact]
    public void OpponentIsAmongNearestThree()
    {
        Fresh.Start(3);
        // Thirty picks for score 48 with seed 3. Assert.Subset takes the superset first, so every
        // name must be one of the three listed, and more than one must appear.
        string[] names = Enumerable.Range(0, 30).Select(i => PvpMananger.Get().GetPvPNpc(48).Name).Distinct().ToArray();
        Assert.Subset(new[] { "Bolt", "Arrowhead", "Quiver" }.ToHashSet(), names.ToHashSet());
        Assert.True(names.Length > 1);
    }

    [Theory]
    [InlineData(4, "3/0.5")]
    [InlineData(11, null)]
    public void WindRowOfTheLevel(int level, string arrow3)
    {
        Fresh.Start();
        Game.NowLevel = level;
        // GetLevel reports whether the level has data. Level 4's Arrow3 row is "3/0.5"; level 11
        // has none, so GetLevelData returns null.
        Assert.Equal(arrow3 != null, Game.GetLevel());
        Assert.Equal(arrow3, Game.GetLevelData()?.Arrow3);
    }
}
