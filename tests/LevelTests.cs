using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    const string Bow = "Player/FirstPersonCamera/Bow";
    const string Status = "Canvas/UIStatusView";
    /// <summary>
    /// Paths are slash-separated names from the scene root; Hud ends with a slash so child names
    /// can be appended directly.
    /// </summary>
    const string Hud = Status + "/";

    /// <summary>
    /// Read through the singleton on every access rather than stored, so no test keeps an instance
    /// from a world built for an earlier test.
    /// </summary>
    static GameManager Game
    {
        get { return MonoSingleton<GameManager>.Instance; }
    }

    /// <summary>
    /// Only meaningful after a level scene has loaded the status view.
    /// </summary>
    static UIStatusView View
    {
        get { return MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>(); }
    }

    /// <summary>
    /// Order matters: state is reset first, and level and pattern are set before Host.Load so the
    /// scene starts with them. The default 4.2-second wait lets the scene's intro pass before any
    /// input; FirstPressSkipsFlyInAndHitPicksCamera passes 1 to act while the intro cameras are
    /// still on.
    /// </summary>
    static void Level(int level = 1, GamEnum.GamePattern pattern = GamEnum.GamePattern.Common, string scene = "靶场1", int seed = 1, float wait = 4.2f)
    {
        Fresh.Start(seed);
        Game.NowLevel = level;
        Game.GamePattern = pattern;
        Host.Load(scene);
        Host.Wait(wait);
    }

    /// <summary>
    /// Advances exactly one frame (1/Host.Fps seconds), so each position or button change is seen
    /// in one Update.
    /// </summary>
    static void Press(float x, float y, bool held = true)
    {
        Engine.SetMouse(new Vector3(x, y, 0), held);
        Host.Wait(1f / Host.Fps);
    }

    /// <summary>
    /// A shot from the centre: a nudge of dx, dy against the bow's drift, held, released, followed.
    /// </summary>
    static void Shoot(float dx = 1, float dy = 1, bool calm = true)
    {
        // Clearing the wind makes the landing depend only on the nudge; the wind tests pass calm:
        // false to keep the level's own wind.
        if (calm)
        {
            ArrowController.Instance.SetGameWindDirection(0, 0);
        }
        // Tests treat the default nudge of (1, 1) as a centre hit and 460 as a miss, while
        // AimFollowsTheDrag scores (0, 0) as 5. The 1.1 s hold covers the draw, and the 3.5 s
        // after release covers flight and scoring.
        Press(540, 960);
        Press(540 + dx, 960 + dy);
        Host.Wait(1.1f);
        Press(540 + dx, 960 + dy, false);
        Host.Wait(3.5f);
    }

    /// <summary>
    /// The release follows one frame after the press, too soon to draw; the tutorial tests use this
    /// to move from step to step.
    /// </summary>
    static void Tap()
    {
        Press(540, 960);
        Press(540, 960, false);
    }

    /// <summary>
    /// Host.Find returns null for a missing path, so a wrong path fails here with a null reference
    /// rather than an assertion.
    /// </summary>
    static string Text(string path)
    {
        return Host.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    static string Sprite(string path)
    {
        return Host.Find(path).GetComponent<UnityEngine.UI.Image>().sprite.name;
    }

    /// <summary>
    /// Child 0 is the first arrow pooled in the level; each test that calls this shoots once.
    /// </summary>
    static Vector3 Landed()
    {
        return Host.Find(Bow + "/ArrowPool").transform.GetChild(0).position;
    }

    [Fact]
    public void CentreShotWithoutWindScoresTen()
    {
        Level();
        // The wind is cleared before the first press, because Shoot is not used here and the
        // checks fall in the middle of the shot.
        ArrowController.Instance.SetGameWindDirection(0, 0);
        Press(540, 960);
        Press(541, 961);
        Host.Wait(1.1f);
        // After the 1.1 s hold with the aim on the centre, the aiming dot has turned red.
        Assert.Equal(Color.red, Host.Find("Canvas/RedDot/Dot").GetComponent<UnityEngine.UI.Image>().color);
        Press(541, 961, false);
        Host.Wait(1.8f);
        // 1.8 s after release the three medal images sit at x = -100, 100 and 300 (rounded);
        // copper still has a y rotation, silver none.
        Assert.Equal(new[] { -100f, 100f, 300f }, new[] { View.image_Copper, View.image_Sliver, View.image_Gold }.Select(e => (float)System.Math.Round(e.transform.localPosition.x)));
        Assert.NotEqual(0, View.image_Copper.transform.localEulerAngles.y);
        Assert.Equal(0, View.image_Sliver.transform.localEulerAngles.y);
        Host.Wait(1.7f);
        // The last 1.7 s bring the total past release to 3.5 s, by which time the score, the hint,
        // the spent Arrow0 icon and the score slider (near one third, checked to one decimal) are
        // all updated.
        Assert.Equal("10", Text(Hud + "TitleObj/text_NowScore"));
        Assert.Equal("10", Text("Canvas/UIHintMananger/Hint"));
        Assert.Equal("NoSprite", Sprite(Hud + "CommonObj/CommonPanel/Arrows/Arrow0"));
        Assert.Equal("HaveSprite", Sprite(Hud + "CommonObj/CommonPanel/Arrows/Arrow1"));
        Assert.Equal(1f / 3, Host.Find(Hud + "CommonObj/CommonPanel/slider_Score").GetComponent<UnityEngine.UI.Slider>().value, 1);
    }

    [Theory]
    [InlineData(0, 0, 5)]
    [InlineData(10, 0, 7)]
    [InlineData(0, -15, 6)]
    public void AimFollowsTheDrag(float dx, float dy, int score)
    {
        Level();
        ArrowController.Instance.SetGameWindDirection(0, 0);
        Press(540, 960);
        Press(540 + dx, 960 + dy);
        Host.Wait(1.1f);
        Vector3 aim = Host.Find("Player/FirstPersonCamera/TargetPoint").transform.forward;
        // Only the sign is compared: a rightward drag must aim right, and any other drag must not.
        Assert.Equal(dx > 0, aim.x > 0);
        Press(540 + dx, 960 + dy, false);
        Host.Wait(3.5f);
        Assert.Equal(score, Game.ThisNowScore);
        // Each product is positive only when landing and aim lie on the same side of the centre
        // (0, 1.6) on that axis, so neither may sit exactly on the centre line.
        Assert.True(Landed().x * aim.x > 0 && (Landed().y - 1.6f) * aim.y > 0);
    }

    [Theory]
    [InlineData(0.6f, 0, false)]
    [InlineData(1.9f, -700, true)]
    public void CancelledDrawShootsNothing(float hold, float dy, bool button)
    {
        // Two ways to cancel: a 0.6 s hold released in place, before the cancel button shows, or a
        // 1.9 s hold, which shows it, then a release 700 pixels below the centre. Either way no
        // arrow is pooled, the draw animation and cancel button are off, the view is back at 70
        // degrees and Arrow0 is not spent.
        Level();
        Press(540, 960);
        Host.Wait(hold);
        Assert.Equal(button, Host.Find(Hud + "CancelButton").activeSelf);
        Press(540, 960 + dy);
        Press(540, 960 + dy, false);
        Host.Wait(1);
        Assert.Equal(0, Host.Find(Bow + "/ArrowPool").transform.childCount);
        Assert.False(Host.Find("Player").GetComponent<Animator>().GetBool("Draw"));
        Assert.False(Host.Find(Hud + "CancelButton").activeSelf);
        Assert.Equal(70, Host.Find("Player/FirstPersonCamera").GetComponent<Camera>().fieldOfView);
        Assert.Equal("HaveSprite", Sprite(Hud + "CommonObj/CommonPanel/Arrows/Arrow0"));
    }

    [Fact]
    public void WindIsNewEachShotAndShownOnTheDial()
    {
        // Level 12 has wind. GetDirectionData gives direction/power, and wind[1] is the power.
        // With resist 20 the consume text is 0.2 × power; for example, power 3 would show "-
        // 0.60".
        Level(12);
        Game.PlayerAddData1.ResistWindPower = 20;
        string before = ArrowController.Instance.GetDirectionData();
        Shoot(calm: false);
        string[] wind = ArrowController.Instance.GetDirectionData().Split('/');
        Assert.NotEqual(before, string.Join("/", wind));
        Assert.True(Host.Find(Hud + "m_windPowerUi").activeSelf);
        Assert.Equal(float.Parse(wind[1]).ToString("f2"), Text(Hud + "m_windPowerUi/m_windPoweSize"));
        Assert.Equal("- " + (0.2f * float.Parse(wind[1])).ToString("f2"), Text(Hud + "m_windPowerUi/text_windConsume"));
    }

    [Theory]
    [InlineData(1, 1, 1, 0)]
    [InlineData(2, -1, 1, 0)]
    [InlineData(3, -1, -1, 0)]
    [InlineData(4, 1, -1, 50)]
    public void WindBendsTheShot(int direction, int x, int y, float resist)
    {
        // Power 3 in each of the four directions. The bend is 0.6 scaled by (1 − resist/100), so
        // resist 50 halves it to 0.3. Directions 1 to 4 land at (+,+), (−,+), (−,−) and (+,−)
        // around (0, 1.6), compared to one decimal.
        Level(12);
        Game.PlayerAddData1.ResistWindPower = resist;
        ArrowController.Instance.SetGameWindDirection(3, direction);
        Shoot(calm: false);
        float bend = 0.6f * (1 - resist / 100);
        Assert.Equal(x * bend, Landed().x, 1);
        Assert.Equal(1.6f + y * bend, Landed().y, 1);
    }

    [Fact]
    public void WatchedAdGivesThreeArrowsBack()
    {
        // Five misses in the second scene open AdsPage with time stopped. Watching ad 1 closes it
        // and refills Arrow2 and Arrow4 while Arrow1 stays empty; three more misses then end the
        // level in Balance.
        Level(scene: "室内外夕阳");
        for (int i = 0; i < 5; i++)
        {
            Shoot(460);
        }
        Assert.True(Host.Find(Hud + "AdsPage").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Engine.Click(Host.Find(Hud + "AdsPage/btn_AdsButton"));
        Assert.Contains("Ad: reward ad 1 watched", Fresh.Log.ToString());
        Assert.False(Host.Find(Hud + "AdsPage").activeSelf);
        Assert.Equal("NoSprite", Sprite(Hud + "CommonObj/CommonPanel/Arrows/Arrow1"));
        Assert.Equal("HaveSprite", Sprite(Hud + "CommonObj/CommonPanel/Arrows/Arrow2"));
        Assert.Equal("HaveSprite", Sprite(Hud + "CommonObj/CommonPanel/Arrows/Arrow4"));
        for (int i = 0; i < 3; i++)
        {
            Shoot(460);
        }
        Assert.Contains("scene: Balance", Fresh.Log.ToString());
    }

    [Theory]
    [InlineData("TTT", false, false)]
    [InlineData("TMMMM", false, false)]
    [InlineData("MMMMM", true, false)]
    [InlineData("MMMMM", true, true)]
    public void LevelEndsInBalance(string shots, bool ads, bool subscriber)
    {
        // 'T' shoots the centre nudge and 'M' the 460 miss. Three hits, or one hit and four
        // misses, end without the ad page, while five misses show it. The ?. lets a missing
        // AdsPage count as not shown.
        Level();
        SaveData.Instance.HasBuySubscrip = subscriber;
        foreach (char c in shots)
        {
            Shoot(c == 'T' ? 1 : 460);
        }
        Assert.Equal(ads, Host.Find(Hud + "AdsPage")?.activeSelf == true);
        // A subscriber's ad click refills arrows without logging any reward ad, and the level does
        // not end.
        if (subscriber)
        {
            Engine.Click(Host.Find(Hud + "AdsPage/btn_AdsButton"));
            Assert.DoesNotContain("Ad: reward", Fresh.Log.ToString());
            Assert.Equal("HaveSprite", Sprite(Hud + "CommonObj/CommonPanel/Arrows/Arrow2"));
            return;
        }
        if (ads)
        {
            // Cancelling the ad lets the level end in Balance with time running at 1 again.
            Engine.Click(Host.Find(Hud + "AdsPage/btn_CancelAds"));
            Host.Wait(0.1f);
        }
        Assert.Contains("scene: Balance", Fresh.Log.ToString());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TimedLevelRunsOutOfTime()
    {
        // Level 5 is timed and hides the arrow row; the short wait gives input before the intro
        // ends.
        Level(5, wait: 1);
        Assert.False(Host.Find(Hud + "CommonObj/CommonPanel/Arrows").activeSelf);
        Tap();
        Host.Wait(10);
        // After the tap and 10 s the clock shows 20 with its fill at two thirds, which matches 20
        // of 30 seconds left.
        Assert.Equal("20", Text(Hud + "TimeUI/timeText"));
        Assert.Equal(2f / 3, Host.Find(Hud + "TimeUI/ClockSlider").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
        Shoot();
        // In this level a shot does not spend Arrow0.
        Assert.Equal("HaveSprite", Sprite(Hud + "CommonObj/CommonPanel/Arrows/Arrow0"));
        Host.Wait(15);
        // The shot takes about 4.6 s, so the 20 seconds shown run out between 19.6 and 20.6 s
        // after that reading, that is, during the one-second wait before the next check.
        Assert.DoesNotContain("TIME OUT", Fresh.Log.ToString());
        Host.Wait(1);
        Assert.Contains("TIME OUT", Fresh.Log.ToString());
        Host.Wait(1);
        Assert.Contains("scene: Balance", Fresh.Log.ToString());
    }

    [Theory]
    [InlineData(false, "MusicOpenIcon", "MusicClose")]
    [InlineData(true, "MusicClose", "MusicOpenIcon")]
    public void PauseResumeAndMusic(bool muted, string icon, string swapped)
    {
        Fresh.Start();
        // The mute flag is written before the scene loads, so the music icon starts in the
        // matching state.
        PlayerPrefs.SetInt("MuteBgm", muted ? 1 : 0);
        Host.Load("靶场1");
        Host.Wait(4.2f);
        Assert.Equal(icon, Sprite(Hud + "StopPage/btn_Music"));
        Engine.Click(Host.Find(Hud + "TitleObj/btn_Pause"));
        Assert.True(Host.Find(Hud + "StopPage").activeSelf);
        Assert.Equal(0, Time.timeScale);
        // While paused, a 1.2 s press brings up no aiming dot, so the draw does not start.
        Press(540, 960);
        Host.Wait(1.2f);
        Assert.False(Host.Find("Canvas/RedDot/Dot").activeSelf);
        Press(540, 960, false);
        // Each button flips its setting: MuteBgm toggles from its start value, MuteEffect becomes
        // 1, and both icons swap.
        Engine.Click(Host.Find(Hud + "StopPage/btn_Music"));
        Engine.Click(Host.Find(Hud + "StopPage/btn_Sound"));
        Assert.Equal(swapped, Sprite(Hud + "StopPage/btn_Music"));
        Assert.Equal("SoundClose", Sprite(Hud + "StopPage/btn_Sound"));
        Assert.Equal(muted ? 0 : 1, PlayerPrefs.GetInt("MuteBgm"));
        Assert.Equal(1, PlayerPrefs.GetInt("MuteEffect"));
        Engine.Click(Host.Find(Hud + "StopPage/btn_Back"));
        Assert.False(Host.Find(Hud + "StopPage").activeSelf);
        // After Back, play resumes normally and a centre shot scores 10.
        Shoot();
        Assert.Equal(10, Game.ThisNowScore);
        Engine.Click(Host.Find(Hud + "TitleObj/btn_Pause"));
        // Leaving through SelectPage loads Select and puts time scale back to 1, which the pause
        // had set to 0.
        Engine.Click(Host.Find(Hud + "StopPage/btn_SelectPage"));
        Host.Wait(0.1f);
        Assert.Contains("scene: Select", Fresh.Log.ToString());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TutorialStepsWindsAndArrowsBack()
    {
        // The tutorial starts with no wind ("0/0") on Step1, and a tap moves to Step2 without
        // drawing.
        Level(pattern: GamEnum.GamePattern.First, wait: 4.5f);
        Assert.True(Host.Find("Canvas/TutorialView/Step1").activeSelf);
        Assert.Equal("0/0", ArrowController.Instance.GetDirectionData());
        Tap();
        Assert.True(Host.Find("Canvas/TutorialView/Step2").activeSelf);
        Assert.False(Host.Find("Canvas/RedDot/Dot").activeSelf);
        string[] winds = { "1.50", "3.00" };
        // Each of three hits adds 10 and leaves five arrows, showing steps 3, 5 and 7. After the
        // first two, the wind dial reads 1.50 and then 3.00, and a tap moves to the next step.
        for (int i = 0; i < 3; i++)
        {
            Shoot(calm: false);
            Assert.Equal(10 * (i + 1), Game.ThisNowScore);
            Assert.Equal(5, View.ArrowCount);
            Assert.True(Host.Find("Canvas/TutorialView/Step" + (3 + 2 * i)).activeSelf);
            if (i < 2)
            {
                Assert.Equal(winds[i], Text(Hud + "m_windPowerUi/m_windPoweSize"));
                Tap();
            }
        }
    }

    [Fact]
    public void TutorialMissGivesNoArrowBack()
    {
        Level(pattern: GamEnum.GamePattern.First, wait: 4.5f);
        Tap();
        // A miss spends an arrow (4 left) and does not move on to Step3.
        Shoot(460, calm: false);
        Assert.Equal(4, View.ArrowCount);
        Assert.False(Host.Find("Canvas/TutorialView/Step3").activeSelf);
    }

    [Theory]
    [InlineData(1, "Player/FirstPersonCamera/Bow/ArrowPool/[0]/FollowCamera")]
    [InlineData(460, "Player/ViewCamera0")]
    public void FirstPressSkipsFlyInAndHitPicksCamera(float dx, string camera)
    {
        // With only a 1-second wait, one of the two intro cameras is still on, and the first press
        // turns both off.
        Level(wait: 1);
        Assert.True(Host.Find("Player/InitCamera0").activeSelf || Host.Find("Player/InitCamera1").activeSelf);
        ArrowController.Instance.SetGameWindDirection(0, 0);
        Press(540, 960);
        Assert.False(Host.Find("Player/InitCamera0").activeSelf || Host.Find("Player/InitCamera1").activeSelf);
        Press(540 + dx, 961);
        Host.Wait(1.1f);
        Press(540 + dx, 961, false);
        Host.Wait(0.3f);
        // 0.3 s after release the first-person camera is off while the chosen camera shows the
        // shot; it is back on 3.5 s later.
        Camera first = Host.Find("Player/FirstPersonCamera").GetComponent<Camera>();
        Assert.False(first.enabled);
        // A path ending in 0 is checked as it stands. Otherwise one of the suffixes 1 to 3 must be
        // active: a hit (dx 1) checks FollowCamera1 to 3 under the first pooled arrow, and a miss
        // (460) checks ViewCamera0.
        Assert.True(camera.EndsWith("0") ? Host.Find(camera).activeSelf : Host.Find(camera + 1).activeSelf || Host.Find(camera + 2).activeSelf || Host.Find(camera + 3).activeSelf);
        Host.Wait(3.5f);
        Assert.True(first.enabled);
    }

    [Theory]
    [InlineData(GamEnum.GamePattern.First, "靶场1", true)]
    [InlineData(GamEnum.GamePattern.First, "室内外夕阳", false)]
    [InlineData(GamEnum.GamePattern.Common, "靶场1", false)]
    public void ParadropFallsInOutdoorTutorial(GamEnum.GamePattern pattern, string scene, bool falls)
    {
        // With seed 4 and a 2-second wait, the crate is active and below 20 only in the First
        // pattern in the default scene; the other scene and the Common pattern leave it up or
        // inactive.
        Level(pattern: pattern, scene: scene, seed: 4, wait: 2);
        Transform crate = Host.Find("Paradrop").transform;
        Assert.Equal(falls, crate.gameObject.activeSelf && crate.position.y < 20);
    }

    [Fact]
    public void ParadropPausesWhileAShotIsFollowedAndStops()
    {
        Level();
        // The bow method is called with "true" to start the drop; one second later the crate has
        // come down below 20.
        Host.Call(Bow, "ParadropManangerSatusMananger", "true");
        Host.Wait(1);
        Transform crate = Host.Find("Paradrop").transform;
        Assert.True(crate.position.y < 20);
        Press(540, 960);
        Host.Wait(1.1f);
        Press(540, 960, false);
        // The crate holds still for the first second after release while the shot is followed,
        // then moves again. Calling the method with "false" stops it.
        float y = crate.position.y;
        Host.Wait(1);
        Assert.Equal(y, crate.position.y);
        Host.Wait(2);
        Assert.True(crate.position.y < y);
        Host.Call(Bow, "ParadropManangerSatusMananger", "false");
        y = crate.position.y;
        Host.Wait(1);
        Assert.Equal(y, crate.position.y);
    }

    [Fact]
    public void PublicCallsOfTheHud()
    {
        Level();
        // SetTimeLocal sets the time scale directly from its argument.
        Host.Call(Status, "SetTimeLocal", "0.5");
        Assert.Equal(0.5f, Time.timeScale);
        // FlankCamear brings up the bow's side camera and slows time to CamearData.SlowScale; 3 s
        // later the camera is off and time is back at 1.
        Host.Call(Status, "FlankCamear");
        Host.Wait(0.7f);
        Assert.True(Host.Find(Bow + "/SideCamera").GetComponent<Camera>().enabled);
        Assert.Equal(CamearData.SlowScale, Time.timeScale);
        Host.Wait(3);
        Assert.False(Host.Find(Bow + "/SideCamera").activeSelf);
        Assert.Equal(1, Time.timeScale);
        // CloseCamera leaves ViewCamera1 on at first but switches ViewCamera0 off at once;
        // ViewCamera1 is off after 3.1 s.
        Host.Call(Status, "CloseCamera", "Player/ViewCamera1");
        Assert.True(Host.Find("Player/ViewCamera1").activeSelf);
        Host.Call(Status, "CloseCamera", "Player/ViewCamera0");
        Assert.False(Host.Find("Player/ViewCamera0").activeSelf);
        Host.Wait(3.1f);
        Assert.False(Host.Find("Player/ViewCamera1").activeSelf);
        // Host.Call logs a returned value as "name -> value". SetGameWindDirection(2, 4) reads
        // back as "4/2", and GetDirectionData with arguments returns them in the same swapped
        // order.
        Host.Call(Bow, "SetGameWindDirection", "2", "4");
        Host.Call(Bow, "GetDirectionData");
        Host.Call(Bow, "GetDirectionData", "2.5", "3");
        Assert.Contains("GetDirectionData -> 4/2", Fresh.Log.ToString());
        Assert.Contains("GetDirectionData -> 3/2.5", Fresh.Log.ToString());
        Press(540, 960);
        Host.Wait(1.1f);
        Press(540, 960, false);
        Host.Wait(0.2f);
        // Called 0.2 s after release, while a shot is being followed; the current camera is moved
        // under the object named Target.
        Host.Call(Status, "SetCameraParent", "Target");
        Assert.Equal("Target", View.nowCamera.transform.parent.name);
        // From 5, RobotShotMananger leaves the robot's score between 5 and 9.
        PvpMananger.Get().NpcShotScore = 5;
        Host.Call(Status, "RobotShotMananger");
        Assert.InRange(PvpMananger.Get().NpcShotScore, 5, 9);
    }
}
