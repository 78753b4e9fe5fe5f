/*
 * Drives the in-match status HUD: on Start it wires the buttons, resets per-match state in Init,
 * flies a randomly chosen intro camera into the shooting camera and opens the panels for the
 * current game pattern. During play, AddScore and its two-argument overload receive arrow scores
 * and update the score bar, combo slider and hints. They then start RecoverCamera, which after a
 * delay either leaves for the Balance scene, pauses on the ad page, or restores the shooting
 * camera and shows the next wind gauge. Much state is shared with the GameManager, PvpMananger and
 * ArrowController singletons. Several coroutines coordinate through flags such as CameraMoveComp,
 * isShowing, CanShowWind and CannotGoon.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
/// <summary>
/// 游戏的状态UI界面，包括显示当前分数等
/// </summary>
public class UIStatusView : UIBase
{
    #region 成员变量初始化
    /// <summary>
    /// Seconds RecoverCamera waits before restoring the view, multiplied by
    /// GameManager.CameraSpeed; with the default 2.0 and a speed of 0.75 the wait is 1.5 seconds.
    /// </summary>
    public float RecoverCameraTime = 2.0f;                                  //正常情况下摄像机回收时间


    /// <summary>
    /// Start activates one of the first two entries at random, so the array needs at least two
    /// intro cameras.
    /// </summary>
    public GameObject[] InitCameraPool;                          //初始化镜头
    private GameObject InitCamera;                                  //第一视角摄像机
    public GameObject CharactorCamera;                               //游戏视角的镜头
    public GameObject AdsPage;                                      //广告页
    public GameObject StopPage;                                     //暂停页
    /// <summary>
    /// Only its local position at Start is read, as the spot the wind gauge shrinks back to after
    /// its one-second display.
    /// </summary>
    [HideInInspector]
    public GameObject windPosObj;
    Vector3 windPosVec;

    GameObject PaiZi;



    /// <summary>
    /// CameraPool[0] is the fallback shot for misses and unlisted targets in ChangeCamera;
    /// CameraPool[1] is posed at a fixed spot for JustMove hits.
    /// </summary>
    public Camera[] CameraPool;                                      //一般情况下摄像机池


    /// <summary>
    /// Set by ChangeCamera on each shot and later hidden by RecoverCamera, CloseCamera and
    /// RecoverGame unless its name contains "FirstPerson".
    /// </summary>
    public Camera nowCamera;                                         //当前摄像机


  

    #region UI按钮可控制UI变量
    public Button btn_Pause;
    public Button btn_SelectPage;
    public Button btn_Back;
    public Button btn_Music;
    public Button btn_Sound;
    public Button btn_Cancel;
    public Button btn_AdsButton;
    public Button btn_CancelAds;
    public Sprite MusicOpenIcon;
    public Sprite MusicClose;
    public Sprite SoundOpen;
    public Sprite SoundClose;


    #endregion


    /// <summary>
    /// 是否已经看过一次广告
    /// </summary>
    public bool HasOpenAds;



    #region UI组件相关变量控件
    public Slider slider_Score;
    public Slider slider_ScoreBg;
    public Image FlashPage;
    public Text text_Stage;
    public Text text_NowScore;
    public Text text_TargetScore;
    public Text text_windPower;
    public Text Countonnwan;
    public Text text_LowPoint;
    /// <summary>
    /// Tweened from GameDefines.PvpTime down to zero in Pvp mode; PvpTimeResetShow prints it every
    /// frame.
    /// </summary>
    private float PvPTime;
    #endregion
    public Image image_Gold;
    public Image image_Sliver;
    public Image image_Copper;
    public Image image_Light;

    /* 奖杯的颜色的亮与灭取决于进度条的长度是否大于等于它，而这五个的值将小于进度条长度 */
    public Image[] StarImagePool = new Image[3];
    public Image[] NpcStarImagePool = new Image[3];
    /// <summary>
    /// Three glow clones made by Init, one per trophy in copper, silver, gold order;
    /// setLightImageShow flashes one by index.
    /// </summary>
    private Image[] lightImage = new Image[3];


    public Sprite HaveSprite;
    public Sprite NoSprite;
    [HideInInspector]
    public List<GameObject> ArrowList;    //箭在UI箭头上的显示

    /// <summary>
    /// Needle angle by wind direction: direction n in the "n/power" string picks scale[n - 1], so
    /// direction 1 points at -90 degrees and direction 4 at 180.
    /// </summary>
    private int[] scale = new int[] { -90, 0, 90, 180 };  //方向尺的指针应该指向的方向,与策划协商制定

    /// <summary>
    /// Public hooks that the button wrappers invoke; this view holds no pause, audio or ad logic of
    /// its own.
    /// </summary>
    public OrderCallback OnClickPause;                   //点击暂停按钮产生的各种回调事件的注册
    public OrderCallback OnClickBack;
    public OrderCallback OnClickSelect;
    public OrderCallback OnClickCancel;
    public OrderCallback OnClickWatchAds;
    public OrderCallback OnClickCancelAds;
    public OrderCallback OnClickMusic;
    public OrderCallback OnClickSound;
    public OrderCallback OnClickEmoji;

    /// <summary>
    /// Width of the score slider's RectTransform, read in Start.
    /// </summary>
    float SliderLength;                           //进度条长度
    /// <summary>
    /// Slider width minus 10; Init spreads the trophy markers over this span centred on the slider,
    /// so it must be set before Init runs.
    /// </summary>
    float RealSliderLength;                       //进度条长度的一半
    float GoldScore;                              //奖杯的分数情况
    float SliverScore;
    float CopperScore;
    /// <summary>
    /// Snapshot of ThisNowScore taken by AddScore just before a non-negative score is added.
    /// </summary>
    float initScore;                              //射中箭播放音效时之前的分数

    /// <summary>
    /// Closed by ReduceArrowNum and reopened two seconds later by waitToReduce, so repeated calls
    /// during one shot remove only one arrow icon.
    /// </summary>
    bool CanReduce = true;                        //剪掉箭的条件限制
    /// <summary>
    /// Overwritten with ArrowList.Count on every enable and raised by FirstEnter for each tutorial
    /// arrow.
    /// </summary>
    private int m_ArrowCount = 5;                     //当前箭的数量
    [HideInInspector]
    public bool CanFastForward;                   //是否可以快放摄像机，解决键速返回主界面时在初始化时摄像机变回透视摄像机的BUG
    /// <summary>
    /// Set true in Init for Common mode and cleared by SlowAddScore the first time the bar passes
    /// each trophy, so each trophy spins and chimes once per match.
    /// </summary>
    bool GoldCanRotate;                           //只让各个奖杯在第一次播放出来的时候旋转，设置这么多变量解决，提高代码冗余
    bool SliverCanRotate;
    bool CopperCanRotate;
    #region 只在对战模式下使用的变量
    public Transform CommonPanel;
    public Transform PvpTimePanel;
    /// <summary>
    /// Seconds the combo slider takes to drain back to zero; computed in PvpTimePatternUiShowReset.
    /// </summary>
    float DoubleResetTime;
    int MaxScore;
    public GameObject TimeUI;
    public Image ClockSlider;
    public Text timeText;
    public Text PlayerPVPScore;
    public Text NpcScore;
    public Text DoubleHitCountText;
    public Text PlayerName;
    public Text NpcName;
    public Slider Slider;
    /// <summary>
    /// Draining tween of the combo slider; killed whenever the player scores so the combo window
    /// restarts.
    /// </summary>
    Tween TimeTween;
    public Image PlayerIcon;
    public Image NpcIcon;
    public Image DoubleHintImage;
    public List<Image> ArrowPool;       //飞箭射到靶子上的箭头UI列表
    public GameObject ArrowPoolCon;                          //飞箭箭袋的物体
    public Image TitleBg;
    public GameObject ComboTips;
    #endregion

    /// <summary>
    /// 新手关卡中每支箭是否已经射出
    /// </summary>
    public bool[] FirstEnterArrow = new bool[3];

    public RectTransform CanvasTran;
    /// <summary>
    /// Round wins needed to end a classic match; ComputeScore ends it when either side reaches
    /// this.
    /// </summary>
    private int totalWin = 2;
    /// <summary>
    /// Denominator of the round banner; set back to 2 after a decided round and raised by one on
    /// each tie.
    /// </summary>
    private int totalRound = 2;
    /// <summary>
    /// Added to RobotCameraController.ArrowCount for the banner numerator; set back to 1 after a
    /// decided round and raised by one per tie.
    /// </summary>
    private int needaddRound = 1; //一方获胜进入下一回合是要增加的回合数

    public bool[] BanPos;        //策划要求限制状态UI移动想应的区域
    public Camera UiCamear;          //UI摄像机
    public GameObject HintPanel;     //是否可刷新整备的面板
    /// <summary>
    /// Instance of the RobotHaveCamera prefab, created for PvpRace and PvpClassic.
    /// </summary>
    GameObject robotHaveCamera;         //天线暂时包含的矩阵

    #region 对战模式下的经典模式
    /// <summary>
    /// Cleared by waitToCompute once the classic match is decided.
    /// </summary>
    private bool CanDotheFunc = true;                 //锁多次调用方法
    public GameObject ClassicPanel;                   //包含经典模式所有UI的面板
    public GameObject StarPool;
    public GameObject NpcStartPool;
    public Image nowCupImage;
    public GameObject YouWinPage;                     //当前获近杯这提示面板
    public GameObject YouLosePage;                    //当前失去杯子所提示面板
    public GameObject FlyCup;
    public GameObject YourRound;
    public GameObject NpcRound;
    public Text YourNumRoundText;
    public Text NpcNumRoundText;

    /// <summary>
    /// Local start point in ClassicPanel that waitObjOpenAndClose resets the flying cup to before
    /// every flight.
    /// </summary>
    Vector3 FlyCupInitPos;
    /// <summary>
    /// False from a decided classic round until the cup lands; waitToShowWind blocks on it.
    /// </summary>
    bool CanShowWind = true;                              //是否显示风力风向间隔属性，如果有很多方法同时调用就换是会方法执行，因此设置一个隔断 
    #endregion

    #region 表情系统
    public Button btn_Emoji;
    public List<Button> EmojiList;  //点击表情后会显示相应的表情
    public GameObject EmojiKuang;                        //表情框
    public GameObject EmojiShowBg;                       //玩家表情显示背景
    public GameObject OppoEmojiShowBg;                   //敌方表情显示背景
    /// <summary>
    /// Closed for two seconds after the player sends an emoji, blocking another send.
    /// </summary>
    private bool CanOpenEmoji = true;
    private Image PlayerEmoji;
    private Image OppoEmoji;
    /// <summary>
    /// Sprites of the picker buttons, gathered by AddEmojiList; the six slots cap the picker at six
    /// children and are also the pool the opponent picks from.
    /// </summary>
    Sprite[] sprites = new Sprite[6];
    #endregion
    public GameObject TitleObj;
    public GameObject CommonObj;
    public CanvasGroup m_windpowerCanvasGroup;
    public GameObject m_windPowerUi;
    public RectTransform m_windPoweImage;
    public Text m_windPoweSize;
    public Text text_windConsume;
    /// <summary>
    /// Value tweened from 0 to 1 over one second purely as a delay before the wind gauge shrinks
    /// away.
    /// </summary>
    float stopTime;
    #endregion

    /// <summary>
    /// Captured in Start and used by ComputePosition as the centre of the hit box.
    /// </summary>
    Vector3 CancelPos;                       //取消按钮的位置
    public Stage nowstage;                   //当前的关卡数据
    bool GameStop;                           //游戏是否停止
    /// <summary>
    /// Consecutive player arrows scoring 8 or more; shown as "X" plus the count.
    /// </summary>
    int DoubleHitCount;
    /// <summary>
    /// Set when a countdown runs out; it silences later score hints and wind gauges.
    /// </summary>
    bool timeGameOver;
    /// <summary>
    /// Set when WaitToJumpBalance loads the Balance scene; a later two-argument AddScore loads it
    /// again.
    /// </summary>
    bool GameOver;
    Tween DoubleHintImageTween;
    Tween slidertween;
    Tweener t1;
    Tweener t2;
    bool CameraMoveComp;                   //摄像机是否预览动作完毕
    public bool IsWait;                    //是否处于摄像机回退的等待状态
    /// <summary>
    /// Sum of scores received since the last hint; waitToShowScore reads it after one second and
    /// clears it, so several hits inside that second show as one total.
    /// </summary>
    float ShowScore;                       //获得的分数
    /// <summary>
    /// True while a score hint coroutine is waiting, so AddScore does not start a second
    /// waitToShowScore.
    /// </summary>
    bool isShowing;
    /// <summary>
    /// Score of the player's latest arrow, set by the two-argument AddScore and consumed and zeroed
    /// by PvpTimePatternUiShowReset.
    /// </summary>
    int PlayerLastScore;
    /// <summary>
    /// False after a player arrow and true after an NPC arrow; RecoverCamera reads it in PvpRace to
    /// decide whether to run the combo handler.
    /// </summary>
    bool isplayer;
    /// <summary>
    /// Score value the bar animation has reached so far; it trails ThisNowScore and carries over
    /// between runs of SlowAddScore.
    /// </summary>
    float AddTime;
    /// <summary>
    /// Held true for three seconds by CloseCamera.
    /// </summary>
    bool IsChange;                         //摄像机是否已经转换的信号量，只能用于死活等待的时候

    /// <summary>
    /// Last score FirstEnter saw; an unchanged score means the last tutorial arrow earned nothing
    /// and the tutorial does not advance.
    /// </summary>
    int FirstTotalScore;

    #region 区域判定思想条件
    /// <summary>
    /// Index of the next cup slot filled on a decided classic round; ComputeScore raises it after
    /// each win or loss.
    /// </summary>
    public int getCupcount = 0;
    /// <summary>
    /// Decided rounds won by each side, compared with totalWin.
    /// </summary>
    int playerWinTime;
    int npcWinTime;
    float playerscore;
    float npcscore;
    /// <summary>
    /// Set once a classic match is decided; stops RecoverCamera and waitToShowWind from showing
    /// further wind or round banners.
    /// </summary>
    public bool CannotGoon;
    /// <summary>
    /// Win or lose banner chosen by ComputeScore for waitObjOpenAndClose.
    /// </summary>
    GameObject ClassicShowTips;
    /// <summary>
    /// Zero until the first round banner is shown; that first banner always announces the player's
    /// turn.
    /// </summary>
    int inshowTurns;
    #endregion

    #region 函数实现
    /// <summary>
    /// Parses a "direction/power" string and shows the wind gauge: it pops in at full size, holds
    /// for one second, then shrinks to 0.7 and glides to windPosVec. Outside the tutorial it is
    /// hidden for direction 0, for Common levels 1 to 10, or when the power rounds to 0.00; in the
    /// tutorial it shows only after the first or second arrow and advances the tutorial. For
    /// example "3/2.456" shows "2.46" with the needle at scale[2], 90 degrees.
    /// </summary>
    public void SetWindPowerShowData(string text)
    {
        if (MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.First)
        {
            // The string must hold at least two parts; data[1] is parsed as a float for both the
            // display and the resistance.
            string[] data = text.Split('/');
            // Pause passes "0/0" here, which always lands in this hiding branch outside the
            // tutorial.
            if (data[0] == "0" ? true : (MonoSingleton<GameManager>.Instance.NowLevel <= 10 && MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common) || float.Parse(data[1]).ToString("f2") == "0.00")
            {
                m_windPowerUi.SetActive(false);
            }
            else
            {
                // Restarting stopTime at 0 lets the one-second delay tween below run its full
                // length even if an earlier gauge left it at 1.
                stopTime = 0;
                m_windPowerUi.SetActive(true);
                // Shows how much of the power the player's ResistWindPower takes off, computed as
                // ResistWindPower / 100 times the power; an empty string when there is no
                // resistance.
                string windPowerResist = MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower <= 0 ? string.Empty : "- " + ((MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower / 100) * float.Parse(data[1])).ToString("f2");
                text_windConsume.text = windPowerResist;
                // Alpha starts at 0 and fades to 1 in 0.1 seconds while the gauge scales to 1 over
                // 0.5 seconds.
                m_windpowerCanvasGroup.alpha = 0;
                // Puts the gauge back near its parent's origin, undoing the earlier glide to
                // windPosVec.
                m_windPowerUi.transform.localPosition = Vector3.one;
                m_windPowerUi.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                DOTween.To(() => { return m_windpowerCanvasGroup.alpha; }, (x) => { m_windpowerCanvasGroup.alpha = x; }, 1, 0.1f);
                m_windPoweSize.text = float.Parse(data[1]).ToString("f2");
                // The rotation is zeroed and then set from the table; direction n must be 1 to 4,
                // since scale has four entries.
                m_windPoweImage.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                m_windPoweImage.localRotation = Quaternion.Euler(new Vector3(0f, 0f, scale[int.Parse(data[0]) - 1]));
                m_windPoweImage.transform.localPosition = Vector3.zero;
                // This tween only changes stopTime; its completion after one second starts the
                // shrink and the glide back to the spot marked by windPosObj.
                DOTween.To(() => { return stopTime; }, x => { stopTime = x; }, 1, 1.0f).OnComplete(() =>
                {
                    m_windPowerUi.transform.DOScale(new Vector3(0.7f, 0.7f, 0), 0.5f);
                    DOTween.To(() => { return m_windPowerUi.transform.localPosition; }, x => { m_windPowerUi.transform.localPosition = x; }, windPosVec, 0.5f);
                });
            }
        }
        else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First)
        {
            //特殊情况需要特殊考虑，在新手教学地图中
            if ((FirstEnterArrow[0] && !FirstEnterArrow[1] && !FirstEnterArrow[2]) || (FirstEnterArrow[0] && FirstEnterArrow[1] && !FirstEnterArrow[2]))
            {
                // Reached only when exactly the first, or the first two, tutorial arrows are
                // marked in FirstEnterArrow.
                string[] data = text.Split('/');
                m_windPowerUi.SetActive(true);
                string windPowerResist = MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower <= 0 ? string.Empty : "- " + ((MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower / 100) * float.Parse(data[1])).ToString("f2");
                text_windConsume.text = windPowerResist;
                m_windpowerCanvasGroup.alpha = 0;
                m_windPowerUi.transform.localPosition = Vector3.one;
                // SetUpdate(true) makes these two DOTween tweens run on unscaled time, so they
                // still play when Time.timeScale is reduced or zero.
                m_windPowerUi.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetUpdate(true);
                DOTween.To(() => { return m_windpowerCanvasGroup.alpha; }, (x) => { m_windpowerCanvasGroup.alpha = x; }, 1, 0.1f).SetUpdate(true);
                m_windPoweSize.text = float.Parse(data[1]).ToString("f2");
                m_windPoweImage.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                m_windPoweImage.localRotation = Quaternion.Euler(new Vector3(0f, 0f, scale[int.Parse(data[0]) - 1]));
                m_windPoweImage.transform.localPosition = Vector3.zero;
                DOTween.To(() => { return stopTime; }, x => { stopTime = x; }, 1, 1.0f).OnComplete(() =>
                {
                    m_windPowerUi.transform.DOScale(new Vector3(0.7f, 0.7f, 0), 0.5f);
                    DOTween.To(() => { return m_windPowerUi.transform.localPosition; }, x => { m_windPowerUi.transform.localPosition = x; }, windPosVec, 0.5f);
                });

                // After one arrow the tutorial goes to step 3, after two to step 5.
                if (FirstEnterArrow[0] && !FirstEnterArrow[1])
                {
                    MonoSingleton<UIManager>.Instance.GetUI<UITutorialView>().SetStep(3);
                }
                else
                {
                    MonoSingleton<UIManager>.Instance.GetUI<UITutorialView>().SetStep(5);
                }
            }
        }
    }

    /// <summary>
    /// 用于保存看广告后的箭数量
    /// </summary>
    private void OnEnable()
    {
        // Runs on every enable, before Start on the first one, so the count restarts from the
        // number of arrow icons.
        m_ArrowCount = ArrowList.Count;
    }

    /// <summary>
    /// 开始函数
    /// </summary>
    private void Start()
    {
        // The order of Start matters: slider widths are read before Init places the trophies,
        // InitCamera is chosen before InitCameraMove tweens it, and windPosVec is captured before
        // the first gauge ends its one-second hold.
        MonoSingleton<UIManager>.Instance.StickTran(transform.GetChild(0));
        //播放背景音乐接近
        Scene scene = SceneManager.GetActiveScene();
        // Clears the PvP scores left from a previous match before any panel reads them.
        PvpMananger.Get().ResetScore();

        // Picks the looping background track by active scene name; unlisted scenes use Bgm1.
        switch (scene.name)
        {
            case "工地晴天":
                MonoSingleton<AudioManager>.Instance.ChangeBgm(AudioType.Bgm1, true);
                break;
            case "室内外夕阳":
                MonoSingleton<AudioManager>.Instance.ChangeBgm(AudioType.环境夜晚, true);
                break;
            case "靶场1":
                MonoSingleton<AudioManager>.Instance.ChangeBgm(AudioType.Bgm1, true);
                break;
            case "厂房夕阳":
                MonoSingleton<AudioManager>.Instance.ChangeBgm(AudioType.环境夜晚, true);
                break;
            default:
                MonoSingleton<AudioManager>.Instance.ChangeBgm(AudioType.Bgm1, true);
                break;
        }


        MaxScore = SaveData.Instance.PvpMaxScore;

        // Integer Random.Range excludes its upper bound, so index is 0 or 1.
        int index = Random.Range(0, 2);
        InitCamera = InitCameraPool[index];
        InitCamera.SetActive(true);

        //按钮功能初始化
        btn_Pause.onClick.AddListener(Pause);
        btn_Back.onClick.AddListener(Back);
        // Back also re-shows the wind gauge that the Pause handler below hid with "0/0".
        btn_Back.onClick.AddListener(SetWindPowerUi);
        btn_SelectPage.onClick.AddListener(SelectPage);
        btn_SelectPage.onClick.AddListener(() => { WaveMananger.GetWaveMananger().CloseScene(); });
        // Pause passes "0/0" so the gauge hides behind the pause menu outside the tutorial.
        btn_Pause.onClick.AddListener(() => SetWindPowerShowData("0/0"));
        btn_Cancel.onClick.AddListener(Cancel);
        btn_AdsButton.onClick.AddListener(WatchAds);
        btn_CancelAds.onClick.AddListener(CancelAds);
        btn_Music.onClick.AddListener(ChangeMusic);
        btn_Sound.onClick.AddListener(ChangeSound);
        btn_Emoji.onClick.AddListener(Emoji);
        SetInitMusicIcon();
        AddEmojiList();

        SliderLength = slider_Score.transform.GetComponent<RectTransform>().sizeDelta.x;              //获得当前状态UI上进度条的长度
        RealSliderLength = SliderLength - 10;                                                        //减去了多少得自己去那编辑器里设置吧。。
        CancelPos = btn_Cancel.transform.localPosition;                                              //保证在正式战斗前不会看见取消按钮
        FlyCupInitPos = FlyCup.transform.localPosition;                                              //飞奔杯的原始位置
        HasOpenAds = false;
        MonoSingleton<GameManager>.Instance.HideBannerAd();
        //调用初始化方法
        Init();
        //动效初始化
        InitAnimation();
        InitCameraMove();
        ButtonEventAdd();
        PanelToLoad();
        // Only the position at this moment is kept as the gauge's resting place.
        windPosVec = windPosObj.transform.localPosition;
        WeaponMananger.PlayerAddDataSetUpReset();   //每局游戏开始，武器的属性加成显示为0；

        //进入第一关记录区域
        if (SaveData.Instance.NowLevel == 1 && SaveData.Instance.ClickEnterFirstLevel)
        {
            // Logged once: ClickEnterFirstLevel is cleared right after both loggers run, so a
            // reload of level 1 does not log again unless the flag is set anew.
            MonoSingleton<GameManager>.Instance.LogEnterFirstLevel();
            //进入第一关行为记录服务器
            MonoSingleton<LogServerManager>.Instance.LogEnterFirstLevel();
            SaveData.Instance.ClickEnterFirstLevel = false;
        }
    }
    #region 按钮添加事件
    public void ButtonEventAdd()
    {
    }
    #endregion

    /// <summary>
    /// pvp模式下相应UI的开启
    /// </summary>
    public void PanelToLoad()
    {
        // Common opens the arrow ruler panel and its wave-type extras, Pvp only the emoji button,
        // First the tutorial view, PvpRace the quiver with full icons and the robot camera rig,
        // PvpClassic the cup panel and the rig.
        switch (MonoSingleton<GameManager>.Instance.GamePattern)
        {
            case GamEnum.GamePattern.Common:               //如果是正常模式就开启箭头尺
                CommonPanel.gameObject.SetActive(true);
                SetCommonTypePanel();
                break;
            case GamEnum.GamePattern.Pvp:                  //如果是pvp模式
                btn_Emoji.gameObject.SetActive(true);

                break;
            case GamEnum.GamePattern.First:                //如果是第一关新手教学
                MonoSingleton<UIManager>.Instance.ShowUI("TutorialView", transform.parent);
                break;
            case GamEnum.GamePattern.PvpRace:              //pvp竞速模式
                ArrowPoolCon.gameObject.SetActive(true);
                Countonnwan.gameObject.SetActive(false);
                for (int i = 0; i < ArrowPool.Count; i++)
                {
                    ArrowPool[i].sprite = HaveSprite;
                }
                // Loads the prefab from Resources at Prefabs/Item/RobotHaveCamera, so it must sit
                // in a Resources folder.
                robotHaveCamera = Instantiate(Resources.Load<GameObject>("Prefabs/Item/RobotHaveCamera"));
                btn_Emoji.gameObject.SetActive(true);
                break;
            case GamEnum.GamePattern.PvpClassic:
                Countonnwan.gameObject.SetActive(false);
                TitleBg.gameObject.SetActive(false);
                ClassicPanel.SetActive(true);
                robotHaveCamera = Instantiate(Resources.Load<GameObject>("Prefabs/Item/RobotHaveCamera"));
                btn_Emoji.gameObject.SetActive(true);
                break;
            default:
                break;
        }
        // Every pattern other than Common and First gets the name and icon header and the timer
        // and combo panel.
        if (MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.Common && MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.First)
        {
            CommonalityUiShow();
            PvpTimePanelInfo();
        }
    }
    /// <summary>
    /// 初始化出现动画
    /// </summary>
    void InitAnimation()
    {
        //如果是第一关
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First)
            return;
        // Slides each bar down by half its own height over 0.8 seconds.
        TitleObj.transform.DOLocalMoveY(-TitleObj.GetComponent<RectTransform>().sizeDelta.y / 2, 0.8f);
        CommonObj.transform.DOLocalMoveY(-CommonObj.GetComponent<RectTransform>().sizeDelta.y / 2, 0.8f);
    }
    /// <summary>
    /// 常规模式下具体关卡类型
    /// </summary>
    public void SetCommonTypePanel()
    {
        // Only the Time wave type needs extra setup; Common waves use the arrow icons already
        // shown.
        switch (MonoSingleton<GameManager>.Instance.WaveType)
        {
            case GamEnum.WaveType.Common:
                break;
            case GamEnum.WaveType.Time:
                OpenCommon_Time_Timing();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 常规模式下倒计时模式的开启
    /// </summary>
    public void OpenCommon_Time_Timing()
    {
        //把常规的箭关掉
        ArrowList[0].transform.parent.gameObject.SetActive(false);
        //把倒计时UI摘出来后开启
        TimeUI.gameObject.SetActive(true);
        //开启倒计时协程,一开始开启了就会走，最好让摄像头走完再走
        StartCoroutine(waitToOpenReduceTime(GameDefines.COMMON_TIME_TIME));
    }
    /// <summary>
    /// 开始倒计时协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator waitToOpenReduceTime(float time)
    {
        // Shows the full time at once, then holds until the intro camera finishes (CameraMoveComp)
        // so the countdown does not run during the fly-in.
        timeText.text = time.ToString("f0");
        yield return new WaitUntil(() => CameraMoveComp);
        MonoSingleton<AudioManager>.Instance.ChangeBgm(AudioType.timecount, true);
        // The local time is tweened linearly to 0 over the same number of seconds, so it drops by
        // one per second; 60 counts down to 0 in 60 seconds.
        Tween tween =

        DOTween.To(() => time, f => time = f, 0, time).SetEase(Ease.Linear).SetAutoKill(true).OnComplete(() =>
        {
            // When time runs out the same game-over sequence as in PvP is used.
            timeText.text = "0";
            StartCoroutine(waittoGoOnPvpGameOver());
        });
        tween.OnUpdate(() =>
        {
            // The clock fill is the fraction left, so 15 of 60 seconds gives 0.25.
            ClockSlider.fillAmount = time / GameDefines.COMMON_TIME_TIME;
            timeText.text = time.ToString("f0");
        });
    }
    /// <summary>
    /// pvp模式下的UI显示方法
    /// </summary>
    public void PvpUIShow(GamEnum.ArrowType arrowType)
    {
        // All three PvP patterns share the same reset; other patterns ignore the call.
        switch (MonoSingleton<GameManager>.Instance.GamePattern)
        {
            case GamEnum.GamePattern.Pvp:         //当前为对战模式的显示
                PvpTimePatternUiShowReset(arrowType);
                break;
            case GamEnum.GamePattern.PvpRace:     //当前为竞速模式的显示
                PvpTimePatternUiShowReset(arrowType);
                break;
            case GamEnum.GamePattern.PvpClassic:  //当前为经典模式的显示
                PvpTimePatternUiShowReset(arrowType);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// pvp对战模式下游戏结束弹出方法
    /// </summary>
    void PvpGameOver()
    {
        StartCoroutine(WaitToJumpBalance());
    }
    /// <summary>
    /// 等待当前所有人射完箭再弹出器游戏结束面板的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator waittoGoOnPvpGameOver()
    {
        // timeGameOver silences later MISS and score hints and stops new wind gauges; shooting is
        // disabled at once, then after one second the balance step waits for any arrow in flight.
        timeGameOver = true;
        UIHintMananger._instance.SetShowData("TIME OUT");
        MonoSingleton<AudioManager>.Instance.ChangeBgm(AudioType.end, false);
        MonoSingleton<GameManager>.Instance.CanShot = false;
        MonoSingleton<GameManager>.Instance.isDown = false;
        yield return new WaitForSeconds(1);
        PvpGameOver();

    }
    /// <summary>
    /// 当游戏在1s之后等待当前箭射完在跳转的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitToJumpBalance()
    {
        // Waits until no arrow is in flight so the last shot's result counts before the scene
        // changes.
        yield return new WaitUntil(() => !MonoSingleton<GameManager>.Instance.IsShooting);
        // GameOver makes a later two-argument AddScore, if one still arrives, head straight for
        // Balance.
        GameOver = true;
        // Clears the colour buffer to black, leaving depth untouched, before the result scene
        // loads.
        GL.Clear(false, true, Color.black);
        MonoSingleton<GameManager>.Instance.LoadScene("Balance");
    }

    /// <summary>
    /// 设置pvp模式下相应UI面板的各个函数
    /// </summary>
    public void PvpTimePanelInfo()
    {
        PvpTimePanel.gameObject.SetActive(true);
        PlayerPVPScore.text = "0";
        NpcScore.text = "0";
        // DoubleHitCount is 0 at match start, so this shows "X0".
        DoubleHitCountText.text = "X" + DoubleHitCount;
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Pvp)
        {
            //对战模式下面才开启时间限制
            PvPTime = GameDefines.PvpTime;
            Countonnwan.text = PvPTime + "";
            // The display coroutine is started by name so that StopCoroutine with the same name
            // can end it when the clock runs out.
            StartCoroutine("PvpTimeResetShow");
            // PvPTime is tweened linearly to 0 over PvPTime seconds; its completion starts the
            // time-out sequence.
            DOTween.To(() => PvPTime, x => PvPTime = x, 0, PvPTime).SetEase(Ease.Linear).OnComplete(() =>
            {
                StartCoroutine(waittoGoOnPvpGameOver());
                StopCoroutine("PvpTimeResetShow");
            });
        }

        // The opponent's random emoji loop runs in every PvP pattern, not only in timed Pvp.
        StartCoroutine(waitToOpenOppoEmoji());

    }
    /// <summary>
    /// pvp模式下 UI的重置显示方法
    /// </summary>
    public void PvpTimePatternUiShowReset(GamEnum.ArrowType arrowType)
    {
        // Scores are refreshed for both sides, but the combo logic below only reacts to player
        // arrows.
        PlayerPVPScore.text = PvpMananger.Get().PlayerPvpShotScore + "";
        NpcScore.text = PvpMananger.Get().NpcShotScore + "";
        int sliderTarget = 0;
        if (arrowType == GamEnum.ArrowType.Npc)     //当前射的是Npc就不进行更改就行了
            return;
        // Killing the draining tween restarts the combo window from this shot.
        if (TimeTween != null)                //t如果计时条在走就给他停了，每射一次都得重置
        {
            TimeTween.Kill();
        }
        // A player arrow of 8 or more raises the combo and fills the slider; anything lower drops
        // the combo to 0 and empties it. Scores 9, 10, 7 give X1, X2, then X0.
        if (PlayerLastScore >= 8)    //如果当前射的箭获得分数为8或以上
        {
            sliderTarget = 1;
            DoubleHitCount++;      //就显示X N以增加倍数
            DoubleHitCountText.text = "X" + DoubleHitCount;
            // Pulses the multiplier text to 1.5 times its size and back over 0.6 seconds.
            DoubleHitCountText.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f).OnComplete(() =>
            {
                DoubleHitCountText.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            });

        }
        else
        {
            DoubleHitCount = 0;    //如果小于则倍数清零
            sliderTarget = 0;
        }
        if (slidertween != null)
        {
            slidertween.Kill();
        }
        // The slider moves to its target in 0.5 seconds; only then does the drain start, so the
        // combo window is measured from that point.
        slidertween = DOTween.To(() => Slider.value, (x) => { Slider.value = x; }, sliderTarget, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
        {
            // Parsed as DoubleHitCount == 0 ? 0.1 : (t < 15 ? 15 : t) with t = doubleHitTime * (8
            // - PvpStage.Num) / 8, so an empty combo drains almost at once and a live one lasts at
            // least 15 seconds; t = 20 stays 20, t = 10 becomes 15.
            DoubleResetTime = DoubleHitCount == 0 ? 0.1f : GameDefines.doubleHitTime * ((8 - PvpMananger.Get().PvpStage.Num) / 8f) < 15 ? 15 : GameDefines.doubleHitTime * ((8 - PvpMananger.Get().PvpStage.Num) / 8f);
            // When the drain ends the combo is lost: the multiplier returns to X0 and the combo
            // handlers registered below are dropped.
            TimeTween = DOTween.To(() => Slider.value, (x) => { Slider.value = x; }, 0, DoubleResetTime).OnComplete(() =>
            {
                StopDoubleHit();            //当前滑动条的动画效果停止，所有的倍数清零这些操作就在停止里实现了！！
                DoubleHitCount = 0;
                DoubleHitCountText.text = "X" + DoubleHitCount;
                MessageCentre.RemoveMessage("TimeSlider");
                MessageCentre.RemoveMessage("DoubleHitCopuntShow");
                DoubleHintImageTween = null;
            });
        });

        // Zeroed so a later call without a new player score does not count the same arrow twice.
        PlayerLastScore = 0;
        // Reaching exactly three consecutive hits registers the handlers that RecoverCamera looks
        // up through MessageCentre.
        if (DoubleHitCount == 3)     //当当前倍数等于最大倍数时增加停止特效的方法
        {
            MessageCentre.AddMessage("DoubleHitCopuntShow", () => DoubleHitCountShow());
            MessageCentre.AddMessage("StopDoubleHit", () => StopDoubleHit());
            MessageCentre.AddMessage("TimeSlider", () => ArrangeSliderValue());
        }
    }
    /// <summary>
    /// Shows the combo tip for three seconds, then hides it.
    /// </summary>
    private IEnumerator ShowComboTips()
    {
        ComboTips.SetActive(true);
        yield return new WaitForSeconds(3f);
        ComboTips.SetActive(false);
    }
    /// <summary>
    /// 如果没有命中当前倍数计数的物品就重置为1倍
    /// </summary>
    public bool DoubleHitCountShow()
    {
        if (DoubleHitCount >= 3)
        {
        }
        return false;
    }
    /// <summary>
    /// 当进度条走完的时候重置为1倍
    /// </summary>
    public bool StopDoubleHit()
    {
        // Stops the pulse on the hint image and leaves it fully transparent; the method returns
        // true in every case.
        if (DoubleHintImageTween != null)
        {
            DoubleHintImageTween.Kill();
            DoubleHintImage.color = new Color(1, 1, 1, 0f);
        }
        return true;
    }
    /// <summary>
    /// 当吃到重置进度条或当没有命中则放大进度条
    /// </summary>
    /// <returns></returns>
    public bool ArrangeSliderValue()
    {
        return true;
    }
    /// <summary>
    /// 销毁组件的时候销毁各个监听的事件
    /// </summary>
    private void OnDestroy()
    {
        // Removes the handlers registered in PvpTimePatternUiShowReset, since they point back at
        // this component.
        MessageCentre.RemoveMessage("TimeSlider");
        MessageCentre.RemoveMessage("StopDoubleHit");
        MessageCentre.RemoveMessage("DoubleHitCopuntShow");
    }
    /// <summary>
    /// 对战模式下Npc的每一局出箭的分数的管理类，为了增加游戏的趣味性，Npc的每支箭的得分主要是体现在自动加分这块
    /// </summary>
    public void RobotShotMananger()
    {
        // The NPC gains a random int and Random.Range excludes its upper bound. Leading by d it
        // gains 0 to d - 1; otherwise the gap is capped at 10, so trailing by 5 gains 0 to 4,
        // trailing by 30 gains 0 to 9, and a tie gains nothing.
        if (PvpMananger.Get().NpcShotScore > PvpMananger.Get().PlayerPvpShotScore)
            PvpMananger.Get().NpcShotScore += Random.Range(0, PvpMananger.Get().NpcShotScore - PvpMananger.Get().PlayerPvpShotScore);
        else
            PvpMananger.Get().NpcShotScore += Random.Range(0, (PvpMananger.Get().PlayerPvpShotScore - PvpMananger.Get().NpcShotScore) >= 10 ? 10 : PvpMananger.Get().PlayerPvpShotScore - PvpMananger.Get().NpcShotScore);


    }
    /// <summary>
    /// 对战模式下PvP每局游戏显示的时间改变的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator PvpTimeResetShow()
    {
        // Waits a frame, prints the clock to one decimal, then restarts itself by name so
        // StopCoroutine("PvpTimeResetShow") can end the chain.
        yield return null;
        Countonnwan.text = PvPTime.ToString("F1") + "";
        StartCoroutine("PvpTimeResetShow");
    }
    /// <summary>
    /// 公共UI面板的一些显示部分
    /// </summary>
    public void CommonalityUiShow()
    {
        // Icons are loaded from Resources under UiIcon/ by their stored names; a missing asset
        // leaves a null sprite.
        PlayerIcon.sprite = Resources.Load<Sprite>("UiIcon/" + SaveData.Instance.PlayerIcon);
        NpcIcon.sprite = Resources.Load<Sprite>("UiIcon/" + PvpMananger.Get().NpcData.NpcIcon);

        PlayerName.text = SaveData.Instance.PlayerName;
        NpcName.text = PvpMananger.Get().NpcData.Name;
    }

    /// <summary>
    /// 暂停按钮事件
    /// </summary>
    void Pause()
    {
        // The button wrappers below only invoke the matching OrderCallback fields.
        OnClickPause();
    }

    /// <summary>
    /// 继续按钮事件
    /// </summary>
    void Back()
    {
        OnClickBack();
    }

    /// <summary>
    /// 选择关卡按钮事件
    /// </summary>
    void SelectPage()
    {
        OnClickSelect();
    }

    /// <summary>
    /// 取消按钮事件
    /// </summary>
    void Cancel()
    {
        OnClickCancel();
    }

    /// <summary>
    /// 看广告按钮事件
    /// </summary>
    void WatchAds()
    {
        OnClickWatchAds();
    }

    /// <summary>
    /// 不看广告按钮事件
    /// </summary>
    void CancelAds()
    {
        OnClickCancelAds();
    }

    /// <summary>
    /// 背景音乐设置
    /// </summary>
    void ChangeMusic()
    {
        OnClickMusic();
    }

    /// <summary>
    /// 音效设置
    /// </summary>
    void ChangeSound()
    {
        OnClickSound();
    }
    /// <summary>
    /// 打开Emoji
    /// </summary>
    void Emoji()
    {
        OnClickEmoji();
    }
    /// <summary>
    /// 初始化方法
    /// </summary>
    void Init()
    {
        // Resets GameManager's shooting and score flags so nothing from a previous scene carries
        // over.
        MonoSingleton<GameManager>.Instance.CanShot = false;
        MonoSingleton<GameManager>.Instance.IsCameraChange = false;
        MonoSingleton<GameManager>.Instance.ThisNowScore = 0;
        MonoSingleton<GameManager>.Instance.PvpNowScore = 0;

        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common)
        {
            // NowLevel is 1-based, so level 1 reads ReadStageList[0].
            nowstage = MonoSingleton<GameManager>.Instance.ReadStageList[MonoSingleton<GameManager>.Instance.NowLevel - 1];             //获得当前的游戏关卡数据

            GoldScore = nowstage.Gold;
            SliverScore = nowstage.Sliver;
            CopperScore = nowstage.Copper;                                                                                    //给出相应的分数

            slider_Score.value = 0;
            slider_ScoreBg.value = 0;

            GoldCanRotate = true;
            SliverCanRotate = true;
            CopperCanRotate = true;

            // Markers sit at their share of the gold score across the span, centred on the slider:
            // with gold 100, copper 40 and a span of 300, copper lands at (0.4 - 0.5) * 300 = -30
            // and gold at 150.
            image_Copper.transform.localPosition = new Vector3((CopperScore / GoldScore - 0.5f) * RealSliderLength, image_Copper.transform.localPosition.y);
            image_Sliver.transform.localPosition = new Vector3((SliverScore / GoldScore - 0.5f) * RealSliderLength, image_Sliver.transform.localPosition.y);
            image_Gold.transform.localPosition = new Vector3(RealSliderLength / 2, image_Gold.transform.localPosition.y);

            text_LowPoint.text = CopperScore.ToString();                                                                                   //递进点的分数

            for (int i = 0; i < lightImage.Length; i++)
            {
                // One glow clone per trophy, moved to sibling index 5 and placed over copper,
                // silver, then gold.
                lightImage[i] = Instantiate(image_Light, image_Light.transform.parent);
                lightImage[i].transform.SetSiblingIndex(5);
                lightImage[i].transform.localScale = image_Light.transform.localScale;
                lightImage[i].transform.localPosition = i == 0 ? image_Copper.transform.localPosition : i == 1 ? image_Sliver.transform.localPosition : i == 2 ? image_Gold.transform.localPosition : Vector3.zero;
            }
        }



        text_NowScore.text = MonoSingleton<GameManager>.Instance.ThisNowScore.ToString();                                                  //当前分数

        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common)
        {
            text_TargetScore.text = GoldScore.ToString();
            text_Stage.text = MonoSingleton<GameManager>.Instance.NowLevel.ToString();                                                     //当前关卡数 
        }
        else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First)
        {
            // The tutorial gets a fixed gold target of 100.
            GoldScore = 100;
        }
        else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
        {
            // Binds the three cup slots per side to the first three children of each star pool, in
            // order.
            for (int i = 0; i < StarImagePool.Length; i++)
            {
                StarImagePool[i] = StarPool.transform.GetChild(i).GetComponent<Image>();
                NpcStarImagePool[i] = NpcStartPool.transform.GetChild(i).GetComponent<Image>();
            }
        }

        MonoSingleton<GameManager>.Instance.IsShooting = false;

        // Every arrow icon starts full.
        for (int i = 0; i < ArrowList.Count; i++)
        {
            ArrowList[i].GetComponent<Image>().sprite = HaveSprite;
        }

        MonoSingleton<GameManager>.Instance.CanBalance = false;
    }
    /// <summary>
    /// 初始化摄像机移动
    /// </summary>
    void InitCameraMove()
    {
        CanFastForward = true;   // 让快放镜头的方法先不要起地，在第一视角摄像机走完时再执行！
        // Two four-second OutQuad tweens fly the intro camera to the shooting camera's local pose.
        // The move's completion swaps cameras and starts the tutorial; the rotation's completion
        // shows the wind and round banner and lets racing start. Both set CameraMoveComp, which
        // the timed countdown waits on.
        t1 = InitCamera.transform.DOLocalMove(CharactorCamera.transform.localPosition, 4.0f).SetUpdate(false).SetEase(Ease.OutQuad).OnComplete(() =>
        {                                                                                                                     //执行程序显示枪的镜头
            CharactorCamera.GetComponent<Camera>().enabled = true;
            InitCamera.SetActive(false);
            CanFastForward = false;   //摄像机走完下一步就不能进行快放了！
            if (MonoSingleton<UIManager>.Instance.GetUI<UITutorialView>())
            {
                MonoSingleton<UIManager>.Instance.GetUI<UITutorialView>().SetStep(1);
            }
            CameraMoveComp = true;
        });
        t2 = InitCamera.transform.DOLocalRotate(CharactorCamera.transform.localEulerAngles, 4.0f).SetUpdate(false).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            SetWindPowerShowData(ArrowController.Instance.GetDirectionData());
            if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
            {
                StartCoroutine(waitToShowTurns());
            }
            if (!ArrowController.Instance.RaceCanShot)   //第一箭射出就可以可以走了
            {
                ArrowController.Instance.RaceCanShot = true;   //给种子选手的胜利判定就这点最好判定。。。

            }

            CameraMoveComp = true;
        });
    }

    /// <summary>
    /// 设置风力风向尺的显示布尔状态
    /// </summary>
    public void SetWindPowerUi()
    {
        // Only re-activates the gauge; its animation and text are not re-run.
        if (ArrowController.Instance.GetDirectionData().Split('/')[0] != "0")
        {
            m_windPowerUi.SetActive(true);
        }
    }

    /// <summary>
    /// 立即完成摄像机移动动作
    /// </summary>
    public void ImmediateCameraMove()
    {
        // DOTween's Kill does not fire OnComplete callbacks, so this repeats the work of both
        // completions itself; once CanFastForward is false a second call does nothing.
        if (CanFastForward)
        {
            t1.Kill();
            t2.Kill();
            CharactorCamera.GetComponent<Camera>().enabled = true;
            InitCamera.SetActive(false);
            CanFastForward = false;
            SetWindPowerShowData(ArrowController.Instance.GetDirectionData());//为了达到第一次进入时摄像机能够正常动作问题，不得不在此处调用显示风力风向尺的方法
            if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
            {
                StartCoroutine(waitToShowTurns());
            }
            if (!ArrowController.Instance.RaceCanShot)   //第一箭射出就可以可以走了
            {
                ArrowController.Instance.RaceCanShot = true;   //给种子选手的胜利判定就这点最好判定。。。
            }
            CameraMoveComp = true;
        }
    }

    /// <summary>
    /// 根据击中目标的种类切换摄像机视角
    /// 机率是相同的，可在此定义不同目标的机率
    /// </summary>
    public Transform ChangeCamera()
    {
        // Without HaveTarget the shot depends on the name of the hit object; with it, JustMove
        // arrows get the fixed CameraPool[1] shot and other curves a random follow camera.
        if (!MonoSingleton<GameManager>.Instance.HaveTarget)
        {
            // Integer Random.Range excludes 4, so one of FollowCamera1 to FollowCamera3 on the
            // arrow is chosen.
            int index = Random.Range(1, 4);

            if (!(MonoSingleton<GameManager>.Instance.NowTargetName == "XiGua" || MonoSingleton<GameManager>.Instance.NowTargetName == "Broken" || MonoSingleton<GameManager>.Instance.NowTargetName == "XiGuaAdd" || MonoSingleton<GameManager>.Instance.NowTargetName == "Daiup"))
            {
                // Dish, Bottle and BadPerson ride along on the arrow's own Camera child, reset to
                // sit 0.6 units behind and 0.06 above.
                if (MonoSingleton<GameManager>.Instance.NowTargetName == "Dish" || MonoSingleton<GameManager>.Instance.NowTargetName == "Bottle" || MonoSingleton<GameManager>.Instance.NowTargetName == "BadPerson")
                {
                    nowCamera = ArrowController.Instance.NewArrow.transform.Find("Camera").GetComponent<Camera>();
                    nowCamera.transform.localEulerAngles = Vector3.zero;
                    nowCamera.transform.localPosition = new Vector3(0, 0.06f, -0.6f);
                    Debug.LogError(nowCamera.transform.localPosition + " " + nowCamera.transform.position);
                }
                else if (MonoSingleton<GameManager>.Instance.NowTargetName == "Floor" || MonoSingleton<GameManager>.Instance.NowTargetName == "Far" || MonoSingleton<GameManager>.Instance.NowTargetName == "Wall" || MonoSingleton<GameManager>.Instance.NowTargetName == "Mask")
                {
                    // Floor, Far, Wall and Mask hits use the static camera and, after one second
                    // in WaitToChangeCamera, count as a zero-score shot.
                    MonoSingleton<GameManager>.Instance.HaveToChange = true;
                    nowCamera = CameraPool[0];
                    StartCoroutine(WaitToChangeCamera());
                }
                else if (MonoSingleton<GameManager>.Instance.NowTargetName == "Tie")
                {
                    nowCamera = ArrowController.Instance.NewArrow.transform.Find("FollowCamera" + index).GetComponent<Camera>();
                }
                else if (MonoSingleton<GameManager>.Instance.NowTargetName == "Tu")
                {
                    nowCamera = ArrowController.Instance.NewArrow.transform.Find("FollowCamera1").GetComponent<Camera>();
                }
                else
                {
                    nowCamera = CameraPool[0];
                }
            }
            else
            {
                nowCamera = ArrowController.Instance.NewArrow.transform.Find("FollowCamera" + index).GetComponent<Camera>();
            }
            nowCamera.gameObject.SetActive(true);
        }
        else
        {
            if (ArrowController.Instance.m_MoveCurveType == GamEnum.MoveCurveType.JustMove)
            {
                // For BrokenAdd and XiGuaAdd nowCamera keeps the camera from the previous shot and
                // reactivates it.
                if (MonoSingleton<GameManager>.Instance.NowTargetName != "BrokenAdd" && MonoSingleton<GameManager>.Instance.NowTargetName != "XiGuaAdd")
                {
                    nowCamera = CameraPool[1];
                    nowCamera.transform.localPosition = new Vector3(-115.7f, -140.7f, -137.7f);
                    nowCamera.transform.localEulerAngles = new Vector3(-3.185f, 14.378f, -0.456f);
                }
            }
            else
            {
                int index = Random.Range(1, 4);
                nowCamera = ArrowController.Instance.NewArrow.transform.Find("FollowCamera" + index).GetComponent<Camera>();
            }
            nowCamera.gameObject.SetActive(true);
        }
        // The shooting camera is turned off; RecoverCamera turns it back on.
        CharactorCamera.GetComponent<Camera>().enabled = false;
        return nowCamera.transform;
    }

    /// <summary>
    /// 决定摄像机的旋转车只为侧边摄像机捕捉游戏对象运动的调用
    /// </summary>
    public void FlankCamear()
    {
        // Hands the arrow and its camera to CamearMananger with SetTimeLocal as the time-scale
        // callback; the timing values are passed straight through.
        CamearMananger.GetCamearMananger().CamearDataSet(ArrowController.Instance.GetCamear, ArrowController.Instance.NewArrow.transform, new Vector3(114, 59, 310), SetTimeLocal).SetOpenTime(0.3f, 3f, GamEnum.CamearOpneType.DelayToOpen);
    }

    /// <summary>
    /// 设置时间缩放
    /// </summary>
    /// <param name="time"></param>
    public void SetTimeLocal(float time)
    {
        // Changes the global time scale; RecoverCamera sets it back to 1.
        Time.timeScale = time;
    }

    /// <summary>
    /// 等待1.5s摄像机转化视角
    /// 在改变摄像机回到镜头的过程
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitToChangeCamera()
    {
        // IsWait marks the pause before a miss is scored; RecoverCamera clears it.
        IsWait = true;
        yield return new WaitForSeconds(1.0f);
        // A score of 0 shows MISS through waitToShowScore and starts the camera recovery.
        AddScore(0);
    }

    /// <summary>
    /// 击中飞箭转换视角的判断
    /// </summary>
    public void OutSideGetChange()
    {
        // Same one-second delay and zero-score path as a miss on scenery.
        StartCoroutine(WaitToChangeCamera());
    }

    /// <summary>
    /// 设置得分增加
    /// </summary>
    /// <param name="score"></param>
    public void AddScore(int score)
    {
        // Negative scores skip task stats and the running total but still add to ShowScore; a net
        // -1 hides the hint in waitToShowScore.
        if (score >= 0)
        {
            TaskStatistics(score);

            initScore = MonoSingleton<GameManager>.Instance.ThisNowScore;
            MonoSingleton<GameManager>.Instance.ThisNowScore += score;

        }

        ShowScore += score;

        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common)
        {


            // Restarted by name so a hit arriving mid-animation replaces the running bar animation
            // instead of adding a second one; a full bar is not animated again.
            if (slider_Score.value < 1)
            {
                StopCoroutine("SlowAddScore");
                StartCoroutine("SlowAddScore");
            }


            text_NowScore.text = MonoSingleton<GameManager>.Instance.ThisNowScore.ToString();
            // Only one hint coroutine waits at a time; further hits within its second are summed
            // into ShowScore.
            if (!isShowing)
            {
                StartCoroutine(waitToShowScore());
            }
            // Each call schedules its own RecoverCamera, so two calls mean two recoveries.
            StartCoroutine(RecoverCamera());
        }
        else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Pvp)
        {
            if (!isShowing)
            {
                StartCoroutine(waitToShowScore());
            }
            StartCoroutine(RecoverCamera());
        }
        else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First)
        {
            if (!isShowing)
            {
                StartCoroutine(waitToShowScore());
            }
            StartCoroutine(RecoverCamera());
        }
        else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
        {

        }
    }
    /// <summary>
    /// 做中任务统计
    /// </summary>
    public void TaskStatistics(int score, GamEnum.ArrowType arrowType = GamEnum.ArrowType.Player)
    {
        // Only player arrows feed mission progress.
        if (arrowType == GamEnum.ArrowType.Player)
        {
            TaskMananger.SpecificMissions(score);
        }
    }

    /// <summary>
    /// （Pvp模式下）增加新箭的接口,一个给玩家加分一个给Npc加分
    /// </summary>
    public void AddScore(int score, GamEnum.ArrowType arrowType)
    {
        TaskStatistics(score, arrowType);
        // Once the match is over, a late score sends the game straight to Balance.
        if (GameOver)
        {
            GL.Clear(false, true, Color.black);
            MonoSingleton<GameManager>.Instance.LoadScene("Balance");
        }
        if (arrowType == GamEnum.ArrowType.Player)
        {
            // isplayer records the opposite of who shot and PvpRaceIsRob whether the NPC shot;
            // RecoverCamera uses both to choose combo handling and how the robot camera moves.
            isplayer = false;
            PvpMananger.Get().PlayerPvpShotScore += score;
            PlayerLastScore = score;
            MonoSingleton<GameManager>.Instance.PvpRaceIsRob = false;
            // A player arrow worth 10 or more vibrates the handset.
            if (score >= 10)
            {
                Handheld.Vibrate();
            }

        }
        else if (arrowType == GamEnum.ArrowType.Npc)
        {
            isplayer = true;
            PvpMananger.Get().NpcShotScore += score;
            MonoSingleton<GameManager>.Instance.PvpRaceIsRob = true;
        }
        PvpUIShow(arrowType);

        // Every arrow plays the goal sound after a second.
        StartCoroutine(waitToShowPVPRaceScore(score));
        // In Pvp only player arrows return the camera; race and classic return it for both sides
        // and also show the score hint.
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Pvp && arrowType == GamEnum.ArrowType.Player)
        {
            StartCoroutine(RecoverCamera());
        }
        else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpRace || MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
        {
            StartCoroutine(RecoverCamera());
            StartCoroutine(waitToShowPvpScore(score));
        }
    }
    /// <summary>
    /// 播放音效的协程
    /// </summary>
    /// <returns></returns>
    private IEnumerator waitToPlayAudio()
    {
        // Plays the goal sound one second after being started.
        yield return new WaitForSeconds(1);
        MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Goal, null);
    }
    /// <summary>
    /// 摄像机回到枪的视角的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator RecoverCamera()
    {
        // WaitForSeconds follows Time.timeScale, so slow motion set through SetTimeLocal stretches
        // this wait until the scale is reset below.
        yield return new WaitForSeconds(RecoverCameraTime * MonoSingleton<GameManager>.Instance.CameraSpeed);                     //摄像机等待1.5的时候就跳转回来
        MonoSingleton<GameManager>.Instance.HaveToChange = false;
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First)
        {
            // In the tutorial each camera return may advance the arrow sequence before the wind is
            // chosen below.
            FirstEnter();
        }
        TweenMananger.PlayTween();
        MonoSingleton<GameManager>.Instance.IsCameraChange = false;
        Time.timeScale = 1.0f;

        // The match ends when the arrows are spent (CanBalance) or, in Common, when the gold score
        // is reached. Below copper the player is offered one ad refill, otherwise Balance loads;
        // copper 40, score 25 and no ad yet pauses and opens AdsPage.
        if (MonoSingleton<GameManager>.Instance.CanBalance || (MonoSingleton<GameManager>.Instance.ThisNowScore >= GoldScore && MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common))
        {
            if (MonoSingleton<GameManager>.Instance.ThisNowScore < CopperScore)
            {
                if (!HasOpenAds)
                {
                    GL.Clear(false, true, Color.black);
                    MonoSingleton<GameManager>.Instance.PauseGame();
                    AdsPage.SetActive(true);
                }
                else
                {
                    GL.Clear(false, true, Color.black);
                    MonoSingleton<GameManager>.Instance.LoadScene("Balance");
                }
            }
            else
            {
                GL.Clear(false, true, Color.black);
                MonoSingleton<GameManager>.Instance.LoadScene("Balance");
            }
        }
        else
        {
            if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Pvp)
            {
                // Invokes the combo handler registered at three hits, if one is registered.
                if (MessageCentre.GetMessage("DoubleHitCopuntShow") != null)
                {
                    MessageCentre.GetMessage("DoubleHitCopuntShow")();
                }
            }
            else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpRace && isplayer)
            {
                if (MessageCentre.GetMessage("DoubleHitCopuntShow") != null)
                {
                    MessageCentre.GetMessage("DoubleHitCopuntShow")();
                }
            }
            // Patterns other than race and classic switch back to the shooting camera; those two
            // instead call MoveBetweenCamera with whether the NPC shot last.
            if (MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.PvpRace && MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.PvpClassic)
            {
                CharactorCamera.GetComponent<Camera>().enabled = true;
            }
            else if (MonoSingleton<GameManager>.Instance.PvpRaceIsRob)
            {
                RobotCameraController.Instance.MoveBetweenCamera(true);
            }
            else
            {
                RobotCameraController.Instance.MoveBetweenCamera(false);
            }


            // First-person cameras stay on; every other shot camera is hidden.
            if (!nowCamera.name.Contains("FirstPerson"))
            {
                nowCamera.gameObject.SetActive(false);
            }                                                       //当前摄像机不为第一视角摄像机

            if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First)
            {
                // Tutorial winds are scripted: (1.5, 2) after the first arrow, (3, 3) after the
                // second, and (0, 0) otherwise.
                if (FirstEnterArrow[0] && !FirstEnterArrow[1])
                {
                    ArrowController.Instance.SetGameWindDirection(1.5f, 2);
                    SetWindPowerShowData(ArrowController.Instance.GetDirectionData(1.5f, 2));
                }
                else if (FirstEnterArrow[0] && FirstEnterArrow[1])
                {
                    ArrowController.Instance.SetGameWindDirection(3, 3);
                    SetWindPowerShowData(ArrowController.Instance.GetDirectionData(3, 3));
                }
                else
                {
                    ArrowController.Instance.SetGameWindDirection(0, 0);
                    SetWindPowerShowData(ArrowController.Instance.GetDirectionData(0, 0));
                }
            }
            else
            {
                // Outside the tutorial the next gauge waits in waitToShowWind until any cup
                // animation finishes.
                if (!CannotGoon)
                {
                    StartCoroutine(waitToShowWind());
                }

            }

        }
        // Ends the miss wait started by WaitToChangeCamera.
        if (IsWait)
        {
            IsWait = false;
        }

    }
    /// <summary>
    /// 慢慢增加分数的协程方法
    /// 协程中方法的执行与Update一样，都只会在没执行一次检查后的下一帧执行一次
    /// </summary>
    /// <returns></returns>
    IEnumerator SlowAddScore()
    {
        // The step is fixed from the gap at start: each frame adds fixedDeltaTime times that gap,
        // so with the default 0.02 the bar catches up in about 50 frames whatever the gap.
        float add = MonoSingleton<GameManager>.Instance.ThisNowScore - AddTime;
        // The background bar jumps straight to the new value while the front bar catches up.
        slider_ScoreBg.value = MonoSingleton<GameManager>.Instance.ThisNowScore / GoldScore;   //赋值最终的值

        while (true)
        {
            if (AddTime < MonoSingleton<GameManager>.Instance.ThisNowScore)
            {
                AddTime += Time.fixedDeltaTime * add;
                slider_Score.value = AddTime / GoldScore;     //给过度的值赋值
                // Each trophy chimes, glows and spins three full turns the first time the animated
                // value reaches its score; the flags keep that to once per match.
                if (AddTime >= CopperScore && CopperCanRotate)
                {
                    MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.新关卡点);
                    setLightImageShow(0);
                    DOTween.To(() => image_Copper.transform.localEulerAngles, (e) => { image_Copper.transform.localEulerAngles = e; }, new Vector3(0, 1080, 0), 1).SetEase(Ease.OutQuad);
                    CopperCanRotate = false;
                }
                if (AddTime >= SliverScore && SliverCanRotate)
                {
                    MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.新关卡点);
                    setLightImageShow(1);
                    DOTween.To(() => image_Sliver.transform.localEulerAngles, (e) => { image_Sliver.transform.localEulerAngles = e; }, new Vector3(0, 1080, 0), 1).SetEase(Ease.OutQuad);
                    SliverCanRotate = false;
                }
                if (AddTime >= GoldScore && GoldCanRotate)
                {
                    MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.新关卡点);
                    setLightImageShow(2);
                    DOTween.To(() => image_Gold.transform.localEulerAngles, (e) => { image_Gold.transform.localEulerAngles = e; }, new Vector3(0, 1080, 0), 1).SetEase(Ease.OutQuad);
                    GoldCanRotate = false;
                }
            }
            else
            {
                slider_Score.value = AddTime / GoldScore;
                // Once the animated value has caught up the coroutine stops itself by name.
                StopCoroutine("SlowAddScore");
            }
            yield return null;
        }
    }
    /// <summary>
    /// 当进度条走到哪个程度的时候，让指定的奖杯发生变化
    /// </summary>
    /// <param name="index"></param>
    private void setLightImageShow(int index)
    {
        // The glow fades in and scales to 1 over 0.5 seconds, then shrinks and fades out over
        // another 0.5 and hides.
        lightImage[index].gameObject.SetActive(true);
        lightImage[index].DOFade(1, 0.5f);
        lightImage[index].transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
        {
            lightImage[index].transform.DOScale(Vector3.zero, 0.5f);
            lightImage[index].DOFade(0, 0.5f).OnComplete(() => { lightImage[index].gameObject.SetActive(false); });

        });
    }
    /// <summary>
    /// 等待显示得分
    /// </summary>
    /// <returns></returns>
    IEnumerator waitToShowScore()
    {
        // Waits a second so hits landing together are summed in ShowScore; only Common mode shows
        // the hint, but every mode clears the sum.
        isShowing = true;
        yield return new WaitForSeconds(1);
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common)
        {
            // ShowScore 0 means a miss, -1 is skipped, any other value is shown and voiced through
            // PlaySoundByNum; after a time-out nothing is shown.
            if (ShowScore == 0)
            {
                if (!timeGameOver)
                {
                    UIHintMananger._instance.SetShowData("MISS");
                    MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Miss);
                }
            }
            else if (ShowScore != -1)
            {
                if (!timeGameOver)
                {
                    UIHintMananger._instance.SetShowData(ShowScore.ToString());
                    MonoSingleton<AudioManager>.Instance.PlaySound(MonoSingleton<AudioManager>.Instance.PlaySoundByNum((int)ShowScore));
                }

            }
        }

        ShowScore = 0;
        isShowing = false;
    }
    /// <summary>
    /// 在对战模式下提示分数
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    IEnumerator waitToShowPvpScore(int score)
    {
        // Race and classic hint: 0 shows MISS, any other value its number and matching sound.
        isShowing = true;
        yield return new WaitForSeconds(1);
        if (score == 0)
        {
            UIHintMananger._instance.SetShowData("MISS");
            MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Miss);
        }
        else
        {
            UIHintMananger._instance.SetShowData(score.ToString());
            MonoSingleton<AudioManager>.Instance.PlaySound(MonoSingleton<AudioManager>.Instance.PlaySoundByNum(score));
        }

        isShowing = false;
    }
    /// <summary>
    /// 竞速模式下提示得分
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    IEnumerator waitToShowPVPRaceScore(int score)
    {
        // Plays the goal sound after a second; the hint text is set only in Common mode.
        isShowing = true;
        yield return new WaitForSeconds(1);
        MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Goal);
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common)
        {
            if (score == 0)
            {
                UIHintMananger._instance.SetShowData("MISS");
            }
            else
            {
                UIHintMananger._instance.SetShowData(score.ToString());
            }
        }
        isShowing = false;
    }
    /// <summary>
    /// 启动减箭等待的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator waitToReduce()
    {
        // Two seconds pass before ReduceArrowNum may remove another icon.
        yield return new WaitForSeconds(2.0f);
        CanReduce = true;   //设置flase就不让发射箭了，
    }
    #endregion

    /// <summary>
    /// 箭数量的参数的接口
    /// </summary>
    public int ArrowCount
    {
        get
        {
            return m_ArrowCount;
        }
        set
        {
            m_ArrowCount = value;
        }
    }
    public void ReduceArrowNum()
    {
        // Timed Common waves have no arrow limit, so nothing is removed.
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common && MonoSingleton<GameManager>.Instance.WaveType == GamEnum.WaveType.Time)
        {
            return;
        }

        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Common && CanReduce)
        {
            CanReduce = false;
            StartCoroutine(waitToReduce());

            // Empties the first full icon; emptying the last one lets the next RecoverCamera end
            // the match. With five icons, the fifth removal sets CanBalance.
            for (int i = 0; i < ArrowList.Count; i++)
            {
                if (ArrowList[i].GetComponent<Image>().sprite == HaveSprite)
                {
                    ArrowList[i].GetComponent<Image>().sprite = NoSprite;
                    if (i == ArrowList.Count - 1)
                    {
                        MonoSingleton<GameManager>.Instance.CanBalance = true;
                    }
                    break;
                }
            }
        }
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpRace && CanReduce)
        {
            CanReduce = false;
            StartCoroutine(waitToReduce());

            // Race mode empties the quiver icons instead and sets no balance flag here.
            for (int i = 0; i < ArrowPool.Count; i++)
            {
                if (ArrowPool[i].sprite == HaveSprite)
                {
                    ArrowPool[i].sprite = NoSprite;
                    break;
                }
            }
        }
    }


    /// <summary>
    /// 让摄像机固定的碰撞物体
    /// </summary>
    /// <param name="parent"></param>
    public void SetCameraParent(Transform parent)
    {
        // Parents the current shot camera to the hit object so it moves with it.
        nowCamera.transform.SetParent(parent);
    }

    /// <summary>
    /// 管理加箭打的摄像机转换功能，如果不进行管控最短的指定摄像机将会被随机生成的最长时间管控
    /// </summary>
    /// <param name="OtherCamera"></param>
    public void CloseCamera(GameObject OtherCamera)
    {
        // While a switch is active, further requests are ignored for its three seconds.
        if (IsChange)
        {
            return;
        }

        OtherCamera.gameObject.SetActive(true);
        if (!nowCamera.name.Contains("FirstPerson"))
        {
            nowCamera.gameObject.SetActive(false);
        }//当前摄像机不为第一视角摄像机
        IsChange = true;

        StartCoroutine(WaitToCloseOtherCamera(OtherCamera));
    }
    IEnumerator WaitToCloseOtherCamera(GameObject obj)
    {
        // After three seconds the extra camera is turned off and new switches are allowed; the
        // previous nowCamera is not turned back on here.
        yield return new WaitForSeconds(3f);
        IsChange = false;
        obj.SetActive(false);
        Debug.LogError("waittocloseothercamera 执行了");
    }


    public void SetCancelButton(bool SureOrFalse)
    {
        // Unity's implicit bool check skips the call when the button object has been destroyed.
        if (btn_Cancel.gameObject)
            btn_Cancel.gameObject.SetActive(SureOrFalse);
    }
    /// <summary>
    /// 判定鼠标点击的位置是否与取消按钮重合，如果重合返回True
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool ComputePosition(Vector3 pos)
    {
        // The box spans a full width and a full height on each side of CancelPos: a 100x50 button
        // at (200, -300) accepts x from 100 to 300 and y from -350 to -250. pos must be in the
        // same local space as CancelPos.
        float Length = btn_Cancel.transform.GetComponent<RectTransform>().sizeDelta.x;
        float Width = btn_Cancel.transform.GetComponent<RectTransform>().sizeDelta.y;
        if (pos.x >= CancelPos.x - Length && pos.x <= CancelPos.x + Length)
        {
            if (pos.y >= CancelPos.y - Width && pos.y <= CancelPos.y + Width)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 确认看完广告后恢复游戏状态,添加箭与摄像头让视角回归正轨
    /// </summary>
    public void RecoverGame()
    {
        // Resumes the game after the ad, marks the ad as used so a second shortfall goes straight
        // to Balance, and clears CanBalance.
        MonoSingleton<GameManager>.Instance.StartGame();
        HasOpenAds = true;
        MonoSingleton<GameManager>.Instance.CanBalance = false;
        AdsPage.SetActive(false);
        // Refills icons 4, 3 and 2, giving three more arrows; ArrowList needs at least five
        // entries.
        for (int i = 4; i > 1; i--)
        {
            ArrowList[i].GetComponent<Image>().sprite = HaveSprite;
        }
        CharactorCamera.GetComponent<Camera>().enabled = true;
        if (!nowCamera.name.Contains("FirstPerson"))
        {
            nowCamera.gameObject.SetActive(false);
        }                                                   //当前摄像机不为第一视角摄像机
        SetWindPowerShowData(ArrowController.Instance.GetDirectionData());
    }
    /// <summary>
    /// 第一关的专用方法，第一关中通过此方法做出相应的提示效果！
    /// </summary>
    /// <returns></returns>
    public void FirstEnter()
    {
        // Progress happens only when the score changed since the last call, so a scoreless
        // tutorial arrow does not count; going from 0 to 10 marks arrow 0, staying at 10 marks
        // nothing.
        if (MonoSingleton<GameManager>.Instance.ThisNowScore != FirstTotalScore)
        {
            FirstTotalScore = MonoSingleton<GameManager>.Instance.ThisNowScore;
        }
        else
        {
            return;
        }
        // Marks the first unmarked arrow, adds one to the arrow count and returns; marking the
        // third moves the tutorial to step 7.
        for (int i = 0; i < FirstEnterArrow.Length; i++)
        {
            if (!FirstEnterArrow[i])
            {
                m_ArrowCount++;
                FirstEnterArrow[i] = true;
                if (i == 2)
                {
                    MonoSingleton<UIManager>.Instance.GetUI<UITutorialView>().SetStep(7);
                }
                return;
            }
        }
        // Reached only when all three arrows are already marked.
        DebugHelp.DebugLog(m_ArrowCount + "     看广告添加的箭数========>", this);
        DebugHelp.DebugLog(FirstEnterArrow[0] + " ============>", this);
    }

    #region 区域判定思想


    /// <summary>
    /// 判定谁胜利了
    /// </summary>
    /// <returns>大于零的话就是正常射击状态，反之就为最后一局了</returns>
    public bool ComputeScore()
    {
        // Compares the round's PvP totals: the leader gets the cup slot at getCupcount and the
        // matching banner. A tie raises both the banner numerator offset and the denominator and
        // returns false with no cup awarded.
        playerscore = PvpMananger.Get().PlayerPvpShotScore;
        npcscore = PvpMananger.Get().NpcShotScore;
        if (playerscore > npcscore)
        {
            nowCupImage = StarImagePool[getCupcount];
            ClassicShowTips = YouWinPage;
            Debug.LogError("玩家获胜");
            playerWinTime++;
            needaddRound = 1;
            totalRound = 2;
        }
        else if (npcscore > playerscore)
        {
            nowCupImage = NpcStarImagePool[getCupcount];
            ClassicShowTips = YouLosePage;
            Debug.LogError("npc获胜");
            npcWinTime++;
            needaddRound = 1;
            totalRound = 2;
        }
        else
        {
            Debug.LogError("平局");
            needaddRound++;
            totalRound++;
            return false;
        }
        playerscore = 0;
        npcscore = 0;
        // Wind display waits until the cup has flown into place.
        CanShowWind = false;
        StartCoroutine(waitObjOpenAndClose());
        // getCupcount advances after each decided round while it is 2 or less.
        if (getCupcount <= 2)
        {
            getCupcount++;
        }
        else
        {

        }
        // With totalWin at 2, a 2-1 or 2-0 record ends the match: further wind and banners stop
        // and Balance loads after one second.
        if (playerWinTime >= totalWin || npcWinTime >= totalWin)
        {
            CannotGoon = true;
            StartCoroutine(waitToCompute());
        }
        return true;
    }
    /// <summary>
    ///等待一秒开启进行最后的结算
    /// </summary>
    /// <returns></returns>
    IEnumerator waitToCompute()
    {
        // Clears CanDotheFunc, then loads Balance after one second.
        CanDotheFunc = false;
        yield return new WaitForSeconds(1f);
        GL.Clear(false, true, Color.black);
        MonoSingleton<GameManager>.Instance.LoadScene("Balance");
        Debug.LogError("这里等待着最后结算 ---------------------");
    }
    /// <summary>
    /// 一个协同去控制面板和杯子打开
    /// </summary>
    /// <returns></returns>
    IEnumerator waitObjOpenAndClose()
    {
        // Banner and cup pop from zero scale at the cup's start point and hold for half a second.
        // The banner then shrinks away while the cup moves under the target slot's parent, so the
        // target's localPosition is valid for the flight.
        ClassicShowTips.transform.localScale = Vector3.zero;
        FlyCup.transform.localScale = Vector3.zero;
        FlyCup.transform.SetParent(ClassicPanel.transform);
        FlyCup.transform.localPosition = FlyCupInitPos;
        ClassicShowTips.SetActive(true);
        FlyCup.SetActive(true);
        ClassicShowTips.transform.DOScale(Vector3.one, 0.3f);
        FlyCup.transform.DOScale(Vector3.one, 0.3f);
        yield return new WaitForSeconds(0.5f);
        ClassicShowTips.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
        {
            ClassicShowTips.SetActive(false);
        });
        FlyCup.transform.SetParent(nowCupImage.transform.parent);
        FlyCup.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.3f);
        // On landing the cup hides, the slot turns white and CanShowWind releases waitToShowWind.
        FlyCup.transform.DOLocalMove(nowCupImage.transform.localPosition, 0.3f).OnComplete(() =>
        {
            FlyCup.SetActive(false);
            nowCupImage.DOColor(Color.white, 0.3f);
            CanShowWind = true;
        });
    }
    /// <summary>
    /// 显示风力风向间隔属性的方法
    /// </summary>
    /// <returns></returns>
    IEnumerator waitToShowWind()
    {
        // Waits for any cup flight to finish, then shows the next wind unless a time-out ended
        // play, plus the round banner in classic mode.
        yield return new WaitUntil(() => CanShowWind);
        if (!CannotGoon)
        {
            if (!timeGameOver)
            {
                SetWindPowerShowData(ArrowController.Instance.GetDirectionData());
            }
            if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
            {
                StartCoroutine(waitToShowTurns());
            }
        }
    }
    #endregion

    private void SetInitMusicIcon()
    {
        btn_Music.GetComponent<Image>().sprite = SaveData.Instance.MuteBgm ? MusicClose : MusicOpenIcon;
        btn_Sound.GetComponent<Image>().sprite = SaveData.Instance.MuteEffect ? SoundClose : SoundOpen;
    }

    /// <summary>
    /// 当前显示回合等待回归正常的协程
    /// </summary>
    /// <returns></returns>
    IEnumerator waitToShowTurns()
    {
        // After 1.6 seconds one round banner shows for one second. The first call shows the
        // player's banner; later, the NPC's follows a player arrow and the player's follows an NPC
        // arrow. The numerator is RobotCameraController.ArrowCount plus needaddRound, over
        // totalRound.
        yield return new WaitForSeconds(1.6f);
        {
            GameObject needShow;
            if (inshowTurns == 0)
            {
                needShow = YourRound;
                YourNumRoundText.text = (RobotCameraController.Instance.ArrowCount + needaddRound).ToString() + "/" + totalRound;
                inshowTurns++;
            }
            else if (!MonoSingleton<GameManager>.Instance.PvpRaceIsRob)
            {
                needShow = NpcRound;
                NpcNumRoundText.text = (RobotCameraController.Instance.ArrowCount + needaddRound).ToString() + "/" + totalRound;

            }
            else
            {
                needShow = YourRound;
                YourNumRoundText.text = (RobotCameraController.Instance.ArrowCount + needaddRound).ToString() + "/" + totalRound;

            }
            needShow.SetActive(true);
            yield return new WaitForSeconds(1f);
            needShow.SetActive(false);
        }
    }
    private void AddEmojiList()
    {
        // Every picker child must carry a Button and an Image; all share ChangeEmoji, which reads
        // the clicked sprite from the event system's selected object.
        for (int i = 0; i < EmojiKuang.transform.childCount; i++)
        {
            EmojiList.Add(EmojiKuang.transform.GetChild(i).GetComponent<Button>());
            EmojiList[i].onClick.AddListener(() => { ChangeEmoji(); });
            sprites[i] = EmojiList[i].GetComponent<Image>().sprite;
        }
        // The first child of each speech background is the image the chosen emoji is copied into.
        PlayerEmoji = EmojiShowBg.transform.GetChild(0).GetComponent<Image>();
        OppoEmoji = OppoEmojiShowBg.transform.GetChild(0).GetComponent<Image>();
    }
    private void ChangeEmoji()
    {
        if (CanOpenEmoji)
        {
            // Relies on the clicked button being the EventSystem's current selection when the
            // listener runs.
            Sprite sprite = EventSystem.current.currentSelectedGameObject.GetComponent<Image>().sprite;
            PlayerEmoji.sprite = sprite;
            EmojiShowBg.SetActive(true);
            // The player's emoji shows for two seconds; the picker closes and further sends are
            // blocked for that time.
            StartCoroutine(waitToCloseEmoji(EmojiShowBg));
            CanOpenEmoji = false;
            EmojiKuang.SetActive(false);
        }
    }
    private IEnumerator waitToCloseEmoji(GameObject emoji)
    {
        yield return new WaitForSeconds(2f);
        emoji.SetActive(false);
        CanOpenEmoji = true;
    }

    private IEnumerator waitToOpenOppoEmoji()
    {
        // Every 10 to 20 seconds there is an even chance the opponent shows a random emoji for two
        // seconds; the next wait starts before that display, so the loop keeps running.
        yield return new WaitForSeconds(UnityEngine.Random.Range(10f, 20f));
        if (UnityEngine.Random.value >= 0.5f)
        {
            OppoEmoji.sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
            OppoEmojiShowBg.SetActive(true);
            StartCoroutine(waitToOpenOppoEmoji());
            yield return new WaitForSeconds(2f);
            OppoEmojiShowBg.SetActive(false);
        }
        else
        {
            StartCoroutine(waitToOpenOppoEmoji());
        }
    }
    /// <summary>
    /// 当前状态ui的闪光专属方法
    /// </summary>
    /// <param name="obj"></param>
    public void ShowFlashImage(GameObject obj)
    {
        // The flash takes obj's local position, so obj should share the flash's parent space; it
        // grows to full size in 0.1 seconds, then fades and shrinks over 0.2 and hides.
        FlashPage.transform.localScale = Vector3.zero;
        FlashPage.transform.localPosition = obj.transform.localPosition;
        FlashPage.color = Color.white;
        FlashPage.gameObject.SetActive(true);
        FlashPage.transform.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            FlashPage.DOFade(0, 0.2f).SetEase(Ease.Linear);
            FlashPage.transform.DOScale(0, 0.2f).SetEase(Ease.InQuad).OnComplete(() => { FlashPage.gameObject.SetActive(false); });
        });

    }
}
