/*
 * Tests for the level-select menu scene. Each test seeds PlayerPrefs or SaveData, loads the
 * "Select" scene through Host, and advances time with Host.Wait. It then clicks objects found by
 * hierarchy path and asserts on label text, visibility, sprites, transforms and GameManager state.
 * Saved values are written before Select or Day loads the scene, and the assertions expect the
 * loaded menu to show them. The path helpers all resolve under the UISelectView root.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectTests
{
    /// <summary>
    /// Root of the menu hierarchy. The Text, Shown and Click helpers prepend it to relative paths.
    /// </summary>
    const string Menu = "Canvas/UISelectView/";
    /// <summary>
    /// Level buttons sit under this as "[row]/n". The theory data maps "[0]/n" to level n and
    /// "[1]/n" to level 15+n, so "[1]/2" is 17 and "[1]/5" is 20.
    /// </summary>
    const string Levels = Menu + "BgScrollView/Viewport/Content/";

    static GameManager Game
    {
        get { return MonoSingleton<GameManager>.Instance; }
    }

    static UISelectView View
    {
        get { return MonoSingleton<UIManager>.Instance.GetUI<UISelectView>(); }
    }

    /// <summary>
    /// NowLevel is stored before the load so the list opens on that level. The mission test passes
    /// a shorter wait to catch the button still rotated.
    /// </summary>
    static void Select(int level = 1, float wait = 0.5f)
    {
        PlayerPrefs.SetInt("NowLevel", level);
        Host.Load("Select");
        Host.Wait(wait);
    }

    static string Text(string path)
    {
        return Host.Find(Menu + path).GetComponent<Text>().text;
    }

    static bool Shown(string path)
    {
        // Host.Find may give null. Unity's GameObject bool conversion makes a missing or destroyed
        // object false, so absent pages read as hidden instead of throwing.
        GameObject go = Host.Find(Menu + path);
        return go && go.activeInHierarchy;
    }

    static void Click(string path)
    {
        // Paths already starting with "Canvas", such as those built from Levels, are used as-is so
        // Menu is not prefixed twice.
        Engine.Click(Host.Find(path.StartsWith("Canvas") ? path : Menu + path));
        Host.Wait(0.1f);
    }

    static void NoErrors()
    {
        // Any test calling this fails if the captured log mentions an exception anywhere.
        Assert.DoesNotContain("Exception", Fresh.Log.ToString());
    }

    [Fact]
    public void MenuShowsSavedValuesAndLevelList()
    {
        Fresh.Start(15);
        PlayerPrefs.SetInt("PlayerGold", 1234);
        PlayerPrefs.SetInt("PlayerSkill", 7);
        PlayerPrefs.SetInt("PlayerDiamond", 42);
        PlayerPrefs.SetString("PlayerName", "Robin");
        PlayerPrefs.SetInt("PlayerIcon", 3);
        Select(17);
        Assert.Equal(new[] { "1234", "7", "42", "Robin" }, new[] { Text("Top/Gold"), Text("Top/PlayerTalent"), Text("Top/PlayerDiamond"), Text("Top/PlayerName") });
        Assert.Equal("3", Host.Find(Menu + "Top/AvatarBg/Avatar").GetComponent<Image>().sprite.name);
        // Twenty-four level lines are built. For saved level 17 the list is scrolled to y 1686.
        Assert.Equal(24, Host.Find(Menu + "BgScrollView/Viewport/Content").transform.childCount);
        Assert.Equal(1686, Host.Find(Menu + "BgScrollView/Viewport/Content").transform.localPosition.y);
        NoErrors();
    }

    /// <summary>
    /// Level 15 leaves the list at y 0, while 16 moves it to 1686. The scroll jumps exactly where
    /// the second row of buttons starts.
    /// </summary>
    [Theory]
    [InlineData(15, 0)]
    [InlineData(16, 1686)]
    public void ListScrollsToTheLineOfTheLevel(int level, float y)
    {
        Fresh.Start(level);
        Select(level);
        Assert.Equal(y, Host.Find(Menu + "BgScrollView/Viewport/Content").transform.localPosition.y);
    }

    [Fact]
    public void PickedLevelShowsItsPageThenPlays()
    {
        Fresh.Start(16);
        Select(17);
        Click(Levels + "[1]/2");
        // Stage, the three score thresholds, the three awards and the added points are expected
        // for level 17.
        Assert.Equal(new[] { "17", "49", "39", "29", "270", "145", "81", "+4" }, new[] { Text("SurePage/text_Stage"), Text("SurePage/text_GoldScore"), Text("SurePage/text_SliverScore"),
            Text("SurePage/text_CopperScore"), Text("SurePage/text_GoldAward"), Text("SurePage/text_SliverAward"), Text("SurePage/text_CopperAward"), Text("SurePage/text_AddPoint") });
        Image play = Host.Find(Menu + "SurePage/btn_Play").GetComponent<Image>();
        // The play button starts faded and not clickable. After two seconds it must be fully
        // opaque, and the gold image must have scaled to 1.
        Assert.True(play.color.a < 1);
        Assert.False(play.GetComponent<Button>().interactable);
        Host.Wait(2);
        Assert.Equal(1, play.color.a);
        Assert.Equal(1, Host.Find(Menu + "SurePage/GoldImage").transform.localScale.x, 2);
        Click("SurePage/btn_Play");
        Assert.Equal(17, Game.NowLevel);
        Assert.Equal(GamEnum.GamePattern.Common, Game.GamePattern);
        Assert.Contains("scene: LoadScene", Fresh.Log.ToString());
    }

    /// <summary>
    /// Saved level 1 with button "[0]/1" plays in First pattern. Other picks play Common, showing
    /// the pattern depends on the level chosen.
    /// </summary>
    [Theory]
    [InlineData(1, "[0]/1", 1, GamEnum.GamePattern.First)]
    [InlineData(20, "[0]/2", 2, GamEnum.GamePattern.Common)]
    [InlineData(20, "[1]/5", 20, GamEnum.GamePattern.Common)]
    public void StageButtonStandsForItsLevel(int saved, string button, int level, GamEnum.GamePattern pattern)
    {
        Fresh.Start(saved);
        Select(saved);
        Click(Levels + button);
        Assert.Equal(level.ToString(), Text("SurePage/text_Stage"));
        Host.Wait(2);
        Click("SurePage/btn_Play");
        Assert.Equal(level, Game.NowLevel);
        Assert.Equal(pattern, Game.GamePattern);
    }

    [Fact]
    public void LockedLevelAndCloseLeaveNoPage()
    {
        Fresh.Start(17);
        Select(3);
        // With NowLevel 3, button 4 stays locked and opens nothing, while button 3 opens the
        // confirm page.
        Click(Levels + "[0]/4");
        Assert.False(Shown("SurePage"));
        Click(Levels + "[0]/3");
        Assert.True(Shown("SurePage"));
        Click("SurePage/btn_SureClose");
        Assert.False(Shown("SurePage"));
    }

    [Fact]
    public void TabsAndMenuButtonsOpenTheirPages()
    {
        Fresh.Start(17);
        // A daily reward time of now keeps the daily page from opening by itself, so only the
        // clicked pages appear.
        PlayerPrefs.SetString("DailyGetTime", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
        Select();
        Click("m_Bottom/btn_Equip");
        Assert.True(Shown("Views/ShoppingView"));
        Assert.False(Shown("BgScrollView"));
        Assert.Equal("EquipmentClick", Host.Find(Menu + "m_Bottom/btn_Equip").GetComponent<Image>().sprite.name);
        Click("m_Bottom/btn_Shop");
        Assert.False(Shown("Views/ShoppingView"));
        Assert.True(Shown("Views/MoneyView"));
        Click("m_Bottom/btn_Select");
        Assert.True(Shown("BgScrollView"));
        Assert.False(Shown("Views/MoneyView"));
        Click("Top/btn_DiamondAdd");
        Assert.True(Shown("Views/MoneyView"));
        Click("Top/btn_Setting");
        Click("m_Bottom/btn_Chart");
        Click("m_Bottom/btn_Mission");
        Click("m_Bottom/btn_Daily");
        // The VIP page is opened through the view method, not a button. The wait lets it show
        // before the checks.
        View.OnClickVip();
        Host.Wait(0.1f);
        Assert.True(Shown("Views/SettingView") && Shown("Views/ChartView") && Shown("Views/MissionView") && Shown("Views/DailyView"));
        Assert.True(Shown("Views/SubscriptionView/BuyPage"));
        NoErrors();
    }

    [Fact]
    public void GoldAdCountsUpWithTheEffect()
    {
        Fresh.Start(18);
        PlayerPrefs.SetInt("PlayerGold", 250);
        Select();
        Click("Top/btn_GoldAd");
        Host.Wait(1.4f);
        // Gold starts at 250 and the ad adds 100. At 1.4 s the label must be strictly between,
        // proving it counts up rather than jumping.
        int shown = int.Parse(Text("Top/Gold"));
        Assert.InRange(shown, 251, 349);
        Assert.Equal("+100", Text("Views/GoldView/text_Count"));
        Assert.Equal("GoldSprite", Host.Find(Menu + "Views/GoldView/Icon").GetComponent<Image>().sprite.name);
        Host.Wait(0.3f);
        Assert.True(Host.Find(Menu + "Top/Gold").transform.localScale.x > 1);
        Host.Wait(2);
        // The final 350 must be both displayed and stored in SaveData.
        Assert.Equal("350", Text("Top/Gold"));
        Assert.Equal(350, SaveData.Instance.PlayerGold);
    }

    [Theory]
    [InlineData(30, 40, "+30")]
    [InlineData(-50, 0, "+-50")]
    public void DiamondsCountToTheSavedValue(int count, int saved, string effect)
    {
        Fresh.Start(18);
        PlayerPrefs.SetInt("PlayerDiamond", 10);
        Select();
        View.FreshDiamondShow(count);
        Assert.Equal(effect, Text("Views/GoldView/text_Count"));
        Assert.Equal("DiamondSprite", Host.Find(Menu + "Views/GoldView/Icon").GetComponent<Image>().sprite.name);
        Host.Wait(1);
        Assert.Equal(saved.ToString(), Text("Top/PlayerDiamond"));
        Assert.Equal(saved, SaveData.Instance.PlayerDiamond);
    }

    [Fact]
    public void TalentShowReadsTheSave()
    {
        Fresh.Start(18);
        Select();
        // The skill is changed after load, so the label only shows 9 if FreshTalentShow re-reads
        // SaveData.
        SaveData.Instance.PlayerSkill = 9;
        View.FreshTalentShow();
        Assert.Equal("9", Text("Top/PlayerTalent"));
        Host.Wait(1.7f);
        Assert.True(Host.Find(Menu + "Top/PlayerTalent").transform.localScale.x > 1);
    }

    [Theory]
    [InlineData(3, true)]
    [InlineData(2, false)]
    public void MissionDotShowsAndShakesWhenOneIsDone(int hits, bool done)
    {
        Fresh.Start(19);
        // Three hits on Task2 count as done and two do not. Only the done case lights the red dot
        // and tilts the button.
        PlayerPrefs.SetInt("Task2", hits);
        Select(1, 0.25f);
        Transform mission = Host.Find(Menu + "m_Bottom/btn_Mission").transform;
        Assert.Equal(done ? 1 : 0, Host.Find(Menu + "m_Bottom/btn_Mission/TaskHitRedDot").GetComponent<CanvasGroup>().alpha);
        Assert.Equal(done, mission.localEulerAngles.z != 0);
        Click("m_Bottom/btn_Mission");
        Host.Wait(1);
        // Clicking the mission button must stop the shake and leave the button at rotation 0.
        Assert.Equal(0, mission.localEulerAngles.z);
        Assert.True(Shown("Views/MissionView"));
    }

    /// <summary>
    /// Pins the clock to the given hour. The last daily claim is set that many hours earlier and
    /// the subscription claim one day earlier. nowTime is set after Load and before the wait, so
    /// checks during the waited frames see the fixed time.
    /// </summary>
    static void Day(double hours, int hour = 13, bool subscriber = false)
    {
        DateTime now = new DateTime(2030, 5, 6, hour, 0, 0);
        SaveData.Instance.HasBuySubscrip = subscriber;
        SaveData.Instance.DailyGetTime = now.AddHours(-hours);
        SaveData.Instance.SubsGetTime = now.AddDays(-1);
        PlayerPrefs.SetInt("NowLevel", 1);
        Host.Load("Select");
        Game.nowTime = now;
        Host.Wait(0.5f);
    }

    /// <summary>
    /// A claim 25 hours ago reopens the daily page, while 23 hours ago does not.
    /// </summary>
    [Theory]
    [InlineData(25, true)]
    [InlineData(23, false)]
    public void DailyPageADayAfterTheLastReward(double hours, bool shown)
    {
        Fresh.Start(20);
        Day(hours);
        Assert.Equal(shown, Shown("Views/DailyView"));
        Assert.False(Shown("Views/SubscriptionView"));
    }

    [Fact]
    public void SubscriberClaimsFirstThenDaily()
    {
        Fresh.Start(20);
        // For subscribers the claim page comes first, and closing it opens the daily page.
        Day(30, 13, true);
        Assert.True(Shown("Views/SubscriptionView/ClaimPage"));
        Assert.False(Shown("Views/DailyView"));
        Click("Views/SubscriptionView/btn_Close");
        Assert.True(Shown("Views/DailyView"));
    }

    [Fact]
    public void SubscriberClaimPageWaitsForNoon()
    {
        Fresh.Start(20);
        // At 11 o'clock nothing opens, while the 13 o'clock case does, so the claim waits for
        // noon.
        Day(1, 11, true);
        Assert.False(Shown("Views/SubscriptionView"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void PvpLobbyOpens(int way)
    {
        Fresh.Start(21);
        // Case 0 opens the lobby by button, case 1 by the reset message, and case 2 through the
        // PvpReset flag already at load.
        PvpMananger.Get().PvpReset = way == 2;
        Select();
        Assert.Equal(way == 2, Shown("PvpPanel"));
        if (way == 0)
        {
            Click("m_Bottom/btn_Pvp");
        }
        MessageCentre.PlayMessage(way == 1 ? GameDefines.PvpResetPanelLoad : "none");
        Host.Wait(0.5f);
        Assert.True(Shown("PvpPanel"));
        Assert.Equal("ChallengeClick", Host.Find(Menu + "m_Bottom/btn_Select").GetComponent<Image>().sprite.name);
        NoErrors();
    }
}
