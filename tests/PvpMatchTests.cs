/*
 * Plays PvP matches in the level scenes. Enter goes the whole way through the lobby with 5000 gold
 * and a chosen best score, then loads the level GameManager was given. Level instead sets the
 * pattern, stage and opponent directly and loads one scene. Checks read Host.Describe, a text
 * summary of an object's active state, text, sprite, colour or camera.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PvpMatchTests
{
    const string Hud = "Canvas/UIStatusView/";

    static UIStatusView View
    {
        get { return MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>(); }
    }

    static string Log
    {
        get { return Fresh.Log.ToString(); }
    }

    /// <summary>
    /// Through the lobby: the mode, level 1, the VS page; then its level scene.
    /// </summary>
    static void Enter(string mode, int best, int seed)
    {
        Fresh.Start(seed);
        PlayerPrefs.SetInt("PlayerGold", 5000);
        PlayerPrefs.SetInt("PvpMaxScore", best);
        Host.Load("Select");
        Host.Wait(0.5f);
        foreach (string path in new[] { "m_Bottom/btn_Pvp", "PvpPanel/pvpTypePanel/" + mode, "PvpPanel/LevelselectPanel/ScrollRect/Con/Level1/OpenGame" })
        {
            Engine.Click(Host.Find("Canvas/UISelectView/" + path));
            Host.Wait(0.5f);
        }
        Host.Wait(4);
        // Line-ending characters are stripped so the check holds whichever newline the log uses;
        // the last line must be the LoadScene switch.
        Assert.EndsWith("scene: LoadScene\n", Log.Replace("\r", ""));
        Host.Load(MonoSingleton<GameManager>.Instance.PvPLevelName);
    }

    /// <summary>
    /// A level in that PvP pattern, loaded straight away (the robot's timer not yet due).
    /// </summary>
    static void Level(GamEnum.GamePattern pattern, int seed = 1)
    {
        Fresh.Start(seed);
        MonoSingleton<GameManager>.Instance.GamePattern = pattern;
        // Sets the stage and opponent the lobby would otherwise choose: stage 0 and the opponent
        // for score 0.
        PvpMananger.Get().PvpStage = MonoSingleton<GameManager>.Instance.ReadPvpStageList[0];
        PvpMananger.Get().NpcData = PvpMananger.Get().GetPvPNpc(0);
        Host.Load("工地晴天");
        Host.Wait(0.5f);
    }

    /// <summary>
    /// Draw, nudge the aim by d pixels (1 hits the centre), hold until ready, release.
    /// </summary>
    static void Shoot(float d)
    {
        // Unlike the single-player Shoot, this returns at release without waiting, so callers add
        // the flight time.
        Engine.SetMouse(new Vector3(540, 960, 0), true);
        Host.Wait(0.1f);
        Engine.SetMouse(new Vector3(540 + d, 960 + d, 0), true);
        Host.Wait(1.4f);
        Engine.SetMouse(new Vector3(540 + d, 960 + d, 0), false);
    }

    static void Has(string path, string part)
    {
        Assert.Contains(part, Host.Describe(Hud + path));
    }

    [Fact]
    public void TimeLimitedMatchScoresBothSidesWithComboThenTimesOut()
    {
        // A centre hit scores 10 with combo X1 and tips the slider past halfway. After 8 s the
        // robot has scored as well, and the player still has 10 with four arrows left. Within 55 s
        // more, TIME OUT is logged and followed directly by Balance.
        Enter("TimeLimitPvp", 40, 7);
        Shoot(1);
        Host.Wait(2);
        Has("PvpTimePanel/PlayerPVPScore", "text=\"10\"");
        Has("PvpTimePanel/DoubleHitCountText", "text=\"X1\"");
        Assert.True(Host.Find(Hud + "PvpTimePanel/Slider").GetComponent<Slider>().value > 0.5f);
        Host.Wait(8);
        Assert.True(PvpMananger.Get().NpcShotScore > 0);
        Has("PvpTimePanel/NpcScore", "text=\"" + PvpMananger.Get().NpcShotScore + "\"");
        Assert.Equal(10, PvpMananger.Get().PlayerPvpShotScore);
        Assert.Equal(4, View.ArrowCount);
        Host.Wait(55);
        Assert.Contains("TIME OUT\nscene: Balance", Log.Replace("\r", ""));
    }

    [Fact]
    public void RaceAlternatesTurnsAndEndsWhenThePlayersArrowsAreGone()
    {
        Enter("ShotPvP", 25, 11);
        // After the player's shot, Quiver0 is empty and the turn passes to the robot, whose camera
        // is on.
        Shoot(2);
        Host.Wait(3.5f);
        Has("ArrowPoolCon/Quiver0", "sprite=NoSprite");
        Assert.Contains("camera=True", Host.Describe("RobotCamera"));
        Shoot(0);
        Host.Wait(1.5f);
        Has("ArrowPoolCon/Quiver1", "sprite=HaveSprite");
        Assert.True(PvpMananger.Get().NpcShotScore > 0);
        // Four more turns of waiting and shooting spend the player's arrows; the match then ends
        // in Balance and the HUD canvas is gone.
        for (int i = 0; i < 4; i++)
        {
            Host.Wait(3);
            Shoot(0);
            Host.Wait(5.5f);
        }
        Host.Wait(4);
        Assert.Contains("\nscene: Balance", Log);
        Assert.Null(Host.Find("Canvas"));
    }

    [Fact]
    public void ClassicGivesRoundsByScoreUntilTwoCups()
    {
        Enter("ClassicPvp", 25, 23);
        // With seed 23, the robot's round counter shows 1/2 after the first round, and a first cup
        // turns white.
        Shoot(1);
        Host.Wait(4.5f);
        Has("ClassicPanel/NpcRound/NpcNumRoundText", "active=True text=\"1/2\"");
        Host.Wait(4);
        Has("ClassicPanel/StarPool/Cup0", "color=1,1,1,1");
        // At most five more shots, stopping once the canvas is gone. Splitting into three parts
        // means one of the two logged win messages appears exactly twice.
        for (int i = 0; i < 5 && Host.Find("Canvas"); i++)
        {
            Shoot(i);
            Host.Wait(9.5f);
        }
        Assert.Null(Host.Find("Canvas"));
        string log = Log;
        Assert.True(log.Split("玩家获胜").Length == 3 || log.Split("npc获胜").Length == 3);
        Assert.EndsWith("scene: Balance", log.Trim());
    }

    [Fact]
    public void EmojiShowsTheChosenOneForTwoSecondsAndTheOpponentsNowAndThen()
    {
        Enter("TimeLimitPvp", 3, 5);
        Host.Wait(4.5f);
        Engine.Click(Host.Find(Hud + "btn_Emoji"));
        Has("EmojiKuang", "active=True");
        Engine.Click(Host.Find(Hud + "EmojiKuang/Emoji4"));
        Has("EmojiKuang", "active=False");
        Has("EmojiShowBg/Emoji", "active=True sprite=Emoji4");
        Host.Wait(2.1f);
        Has("EmojiShowBg", "active=False");
        bool seen = false;
        for (int i = 0; i < 40 && !seen; i++)
        {
            Host.Wait(0.5f);
            seen = Host.Find(Hud + "OppoEmojiShowBg").activeSelf;
        }
        Assert.True(seen);
    }

    [Theory]
    [InlineData("P10 P9", "X2")]
    [InlineData("P10 P5", "X0")]
    [InlineData("P8 N10", "X1")]
    [InlineData("N10", "X0")]
    public void OnlyPlayerHitsOfEightOrMoreCountTowardTheCombo(string arrows, string combo)
    {
        Level(GamEnum.GamePattern.Pvp);
        foreach (string a in arrows.Split(' '))
        {
            // AddScore is called directly with the arrow's owner. Player hits of 8 or more build
            // the combo and a lower player hit resets it to X0, while robot hits leave it as it
            // was.
            View.AddScore(int.Parse(a.Substring(1)), a[0] == 'P' ? GamEnum.ArrowType.Player : GamEnum.ArrowType.Npc);
        }
        Host.Wait(1);
        Has("PvpTimePanel/DoubleHitCountText", "text=\"" + combo + "\"");
    }

    /// <summary>
    /// Rounds: P the player wins, N the robot wins, D a draw; cups: the cups turned white.
    /// </summary>
    [Theory]
    [InlineData("P P", true, "")]
    [InlineData("D N D", false, "NpcStartPool/Cup0")]
    [InlineData("P D N N", true, "")]
    public void HigherScoreWinsTheRoundADrawAddsOneTwoCupsEndTheMatch(string rounds, bool ends, string cups)
    {
        Level(GamEnum.GamePattern.PvpClassic);
        foreach (string r in rounds.Split(' '))
        {
            // 9 against 6 is a player round, 6 against 8 a robot round, and 6 against 6 a draw;
            // ComputeScore returns false only on a draw.
            PvpMananger.Get().PlayerPvpShotScore = r == "P" ? 9 : 6;
            PvpMananger.Get().NpcShotScore = r == "N" ? 8 : 6;
            Assert.Equal(r != "D", View.ComputeScore());
            Host.Wait(1.5f);
        }
        Assert.Equal(ends, Log.Contains("scene: Balance"));
        if (!ends)
        {
            foreach (string pool in new[] { "StarPool/Cup", "NpcStartPool/Cup" })
            {
                for (int i = 0; i < 3; i++)
                {
                    Has("ClassicPanel/" + pool + i, cups.Contains(pool + i) ? "color=1,1,1,1" : "color=0.5,0.5,0.5,1");
                }
            }
        }
    }

    /// <summary>
    /// The robot aims at the high-mark dots when behind, the low-grade ones when ahead; the wider the gap, the nearer the first dot.
    /// </summary>
    [Theory]
    [InlineData(10, GamEnum.ScoreType.HighMark, "HighMark0")]
    [InlineData(5, GamEnum.ScoreType.HighMark, "HighMark0 HighMark1")]
    [InlineData(0, GamEnum.ScoreType.LowGrade, "LowGrade0 LowGrade1 LowGrade2")]
    [InlineData(12, GamEnum.ScoreType.LowGrade, "LowGrade0")]
    public void RobotDotNarrowsWithTheScoreGap(int gap, GamEnum.ScoreType type, string dots)
    {
        Level(GamEnum.GamePattern.Pvp);
        SortedSet<string> seen = new SortedSet<string>();
        // Sixty picks, so that every dot the robot can choose for this gap shows up at least once.
        for (int i = 0; i < 60; i++)
        {
            seen.Add(LevelManangr._instance().GetShotDot(gap, type).name);
        }
        Assert.Equal(dots.Split(' '), seen);
    }

    [Theory]
    [InlineData(30, 0, 10, 10)]
    [InlineData(0, 30, 0, 2)]
    public void RobotArrowScoresForTheRobotByTheGap(int player, int npc, int min, int max)
    {
        // With seed 3, one robot arrow behind by 30 always scores 10, and one ahead by 30 scores 0
        // to 2. The player's score and arrow count stay as they were, and the last arrow in
        // GameManager.ArrowList is marked as the robot's.
        Level(GamEnum.GamePattern.Pvp, 3);
        PvpMananger.Get().PlayerPvpShotScore = player;
        PvpMananger.Get().NpcShotScore = npc;
        Host.Call("Player/FirstPersonCamera/Bow", "SetRobotArrow");
        Host.Wait(1.5f);
        Assert.InRange(PvpMananger.Get().NpcShotScore - npc, min, max);
        Assert.Equal(player, PvpMananger.Get().PlayerPvpShotScore);
        Assert.Equal(5, View.ArrowCount);
        Assert.Equal(GamEnum.ArrowType.Npc, MonoSingleton<GameManager>.Instance.ArrowList.Last().GetComponent<Arrow>().GetArrow);
    }
}
