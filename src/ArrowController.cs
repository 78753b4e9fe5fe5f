/*
 * Turns a mouse press, drag and release into a bow shot. Pressing records a start point in canvas
 * space. Holding rotates the first-person camera toward the drag, animates the arrow and bow
 * strings, narrows the field of view and, after a delay, arms the shot. Releasing either fires
 * NewArrow along a wind-bent ray from TargetPoint or cancels and lowers the bow. Wind state
 * (direction, windPowerVector3, windDeflection, windPower) is set by the wind methods and read
 * when the ray is built. In Pvp mode a self-restarting coroutine makes a robot shoot at points
 * chosen from the score gap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections;
using System.Linq;

public class ArrowController : MonoBehaviour
{
    /// <summary>
    /// Drawn-pose rotations for the two string pieces Xian1 and Xian2; MoveArrow tweens them here,
    /// and ResetPos tweens them back to initTargetRot1/initTargetRot2.
    /// </summary>
    private Vector3 targetRot1 = new Vector3(39.342f, 37.909f, 0f);
    private Vector3 targetRot2 = new Vector3(33.116f, 78.78f, 22.678f);

    /// <summary>
    /// Assigned in Awake, so whichever ArrowController wakes last is the one returned by Instance.
    /// </summary>
    private static ArrowController instance;//单例
    public GameObject Arrow;//射出的箭
    public GameObject Gong;//弓
    public GameObject ArrowPool;//箭池
    public Camera CharactorCamera;//第一视角相机
    public GameObject CharactorObj;//第一视角人物
    public GameObject FollowCamera;
    public Transform trailRenderer;//拖尾池
    public Transform trailRendererRobot;//机器人拖尾池
    public Camera UICamera;//UI相机
    public GameObject UICanvas;

    public GameObject StartPosObj;//开始捕捉点
    public GameObject LastPosObj;//结束捕捉点
    public GameObject TargetPoint;//射线管理
    public GameObject Xian1;
    public GameObject Xian2;

    public bool RaceCanShot;//是否可以射击

    /// <summary>
    /// Rest rotations of Xian1 and Xian2, captured in Start before any tween touches them.
    /// </summary>
    private Vector3 initTargetRot1;
    private Vector3 initTargetRot2;

    private Ray ray;
    private RaycastHit hit;
    public GameObject NewArrow; //新箭
    public GameObject RobotArrow;//机器人的箭
    /// <summary>
    /// These four snapshots are taken in Start; RecoverChaRot restores only the two rotations,
    /// never the positions.
    /// </summary>
    private Vector3 InitCaRotation;//初始角度
    private Vector3 InitCaPos;//初始位置
    private Vector3 InitRwRotation;//初始角度
    private Vector3 InitRwPos;//初始位置
    private Vector3 ShotVec;
    private List<Bow> bows;
    private List<ArrowData> arrowDatas;
    /// <summary>
    /// Set to 0 in tutorial levels 1–10 by Start, but Update and the release branch overwrite it
    /// with 1 whenever the wind-halving condition does not hold.
    /// </summary>
    private float m_windPower = 1;

    private GameObject effects;
    private RectTransform rect;//UI尺寸
    /// <summary>
    /// True while the hold may still zoom the camera; cleared once the zoom window passes and set
    /// again after a shot or when the cancel button is hidden.
    /// </summary>
    private bool CanToBig = true;//能否进行置射镜头放大
    /// <summary>
    /// Last drag position at which the drag segment was restarted; compared with LastPos each frame
    /// to detect movement.
    /// </summary>
    private Vector3 now = new Vector3(0, 0, 0);//目前位置储存
    private float PeriodTime = 0.6f;
    //拉弓等待时间
    private float waitTime;
    /// <summary>
    /// Every release branch sets this to Tween.
    /// </summary>
    [HideInInspector]
    public GamEnum.MoveCurveType m_MoveCurveType;

    //CanMove捕捉开始移动标志位
    private bool CanMove;
    //开始位置和结束位置
    private Vector3 StartPos;
    /// <summary>
    /// Current pointer position in canvas-local space, refreshed every frame while the button is
    /// held.
    /// </summary>
    private Vector3 LastPos;
    //点击时间
    private float addTime;
    //移动速度
    private float moveSpeed = 18f;
    /// <summary>
    /// Screen width read once in Awake; ChangeFrameAddtime clamps it to 1080.
    /// </summary>
    private float Width;
    /// <summary>
    /// Fraction of Width used as the drag length at which lerp speed saturates; with Width 1080
    /// this gives about 340, the same divisor used in ChangeFrameAddtime.
    /// </summary>
    private float WidthBi = 0.3148148f;


    /// <summary>
    /// Set on release only while the cancel button is shown; true when the release point falls on
    /// that button, which turns an armed shot into a cancel.
    /// </summary>
    private bool CanCancel;//能否取消射击
    /// <summary>
    /// Mirrors whether UIStatusView's cancel button is visible; shown after 1.7 × CameraSpeed
    /// seconds of holding and hidden again on release.
    /// </summary>
    public bool isCancelButton;//取消按钮是否出现
    public Transform camear;//摄影机位置

    /// <summary>
    /// Read-only access to the camear transform.
    /// </summary>
    public Transform GetCamear { get { return camear; } }
    public ParadropMananger ParadropMananger;


    //拉弓时间
    private float otherAddTime;
    //是否开/
    private bool isopen;
    //左右标记
    private string LeftOrRight;
    //上下标记
    private string UpOrDown;
    //y值旋转
    private float Xrotate;
    //x值旋转
    private float Yrotate;
    //true代表增大
    private bool xIsAdd;
    //true代表增大
    private bool yIsAdd;
    //每帧点击有用时间
    private float FrameAddTime;
    //总距离
    private float TotalDistance;
    //总占用宽度
    private float TotalWidth;

    /// <summary>
    /// Animated arrow on the bow; its rest pose is captured in LoadData and restored by ResetPos.
    /// </summary>
    public Transform arrowAni;

    float moveX;
    private Vector3 speed;
    /// <summary>
    /// Hold time for the draw animation: MoveArrow adds to it until it passes about 0.65, ResetPos
    /// uses it as the return-tween duration and then zeroes it.
    /// </summary>
    private float time;
    /// <summary>
    /// Ensures the robot's arrow model and trail effect are built only on the first run of
    /// TimeRobotShot.
    /// </summary>
    private bool robotSet;
    /// <summary>
    /// Draw tweens started by MoveArrow, kept so ResetPos can pause and drop them.
    /// </summary>
    private List<Tween> tweens;
    /// <summary>
    /// Rest position, exit position and rest rotation of arrowAni, taken in LoadData.
    /// </summary>
    private Vector3 startpos;
    private Vector3 exitpos;
    private Vector3 rotate;
    /// <summary>
    /// Guards MoveArrow so the draw tweens are started once per press; cleared by ResetPos.
    /// </summary>
    private bool ismove;
    /// <summary>
    /// Also selects the sign pattern in GetVector3/SetVector3; 0 leaves windDeflection at zero.
    /// </summary>
    private int direction;//风向标 ：” 0 表示无风，1表示右上，2表示左上 ,3 表左下 ，4表右下：
    /// <summary>
    /// Per-axis wind offset added to the aim direction; only the signs of x and y change, and each
    /// magnitude stays at 0.02.
    /// </summary>
    private Vector3 windPowerVector3 = new Vector3(0.02f, 0.02f, 0);
    /// <summary>
    /// Divisor applied to windDeflection when the final shot ray is built, and the second half of
    /// the "direction/power" string from GetDirectionData.
    /// </summary>
    private float windPower;
    /// <summary>
    /// Wind strength scaling windPowerVector3; zero means the ray is not bent at all.
    /// </summary>
    private float windDeflection;

    public Transform Exitpos;
    /// <summary>
    /// Random index into arrowDatas, picked in Start, choosing the robot's arrow model and trail
    /// effect.
    /// </summary>
    private int RobotArrowNum; //机器人的Arrow序号
    public Transform Startpos;
    /// <summary>
    /// Robot aim offset per axis and its strength, filled by GetWindFactor and used in
    /// SetRobotArrow.
    /// </summary>
    private float m_x, m_y, m_z, m_deflection;
    /// <summary>
    /// Seconds the robot waits before its next shot, drawn in TimeRobotShot.
    /// </summary>
    private float StopTime;

    /// <summary>
    /// Registers the singleton and caches the screen width before any Start runs.
    /// </summary>
    void Awake()
    {
        instance = this;
        Width = Screen.width;
    }

    public static ArrowController Instance { get { return instance; } }

    /// <summary>
    /// Order matters here: wind is rolled, camera, body and string poses are captured before any
    /// drag alters them, the first arrow is created, then the equipped bow and arrow models are
    /// shown and LoadData prepares the draw animation that Update uses.
    /// </summary>
    void Start()
    {
        // Random.Range(0, 5) returns 0–4, so outside the two named conditions the paradrop is
        // enabled on roughly one start in five in First mode.
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First && UnityEngine.Random.Range(0, 5) >= 4 && MonoSingleton<GameManager>.Instance.GetCondition() != "室内" && MonoSingleton<GameManager>.Instance.GetCondition() != "室内外夕阳")
        {
            ParadropManangerSatusMananger(true);
        }
        SetArrowEffects();
        // Tutorial levels 1–10 of First mode start windless; every other case listed sets full
        // wind power.
        if (MonoSingleton<GameManager>.Instance.NowLevel <= 10 && (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First))
        {
            m_windPower = 0;
        }
        else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Pvp
            || MonoSingleton<GameManager>.Instance.NowLevel > 10
            || MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First
            || MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpRace
            || MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
        {
            m_windPower = 1;
        }
        StartGameRandomWinDirection();
        // Captured before any drag rotates the camera, so RecoverChaRot has true rest rotations.
        InitCaPos = CharactorCamera.transform.localPosition;
        InitCaRotation = CharactorCamera.transform.localEulerAngles;
        InitRwPos = CharactorObj.transform.localPosition;
        InitRwRotation = CharactorObj.transform.localEulerAngles;

        initTargetRot1 = Xian1.transform.localEulerAngles;
        initTargetRot2 = Xian2.transform.localEulerAngles;

        rect = UICanvas.GetComponent<RectTransform>();
        ShotVec = new Vector3(0, 0, 1);
        // Puts the template arrow on the "Arrow" layer before CreateNewArrow clones it, so each
        // clone starts on that layer too.
        Arrow.gameObject.layer = LayerMask.NameToLayer("Arrow");
        CreateNewArrow();

        bows = MonoSingleton<GameManager>.Instance.bows;
        arrowDatas = MonoSingleton<GameManager>.Instance.arrowDatas;
        // Looks up the equipped bow and arrow by saved IDs; their names must match child objects
        // under this transform and under arrowAni's "Item", or Find returns null and SetActive
        // fails.
        string BowName = bows.Find(e => e.WeaponID == SaveData.Instance.BowId).BowName;
        string ArrowName = arrowDatas.Find(e => e.ArrowID == SaveData.Instance.ArrrowId).ArrowName;
        transform.Find(BowName).gameObject.SetActive(true);
        arrowAni.transform.Find("Item/" + ArrowName).gameObject.SetActive(true);
        RedDotMananger._instance.BehaviorManagement(false);
        // The integer Range excludes its upper bound, so this is a valid index whenever arrowDatas
        // is not empty.
        RobotArrowNum = UnityEngine.Random.Range(0, arrowDatas.Count);

        LoadData();

        // Only plain Pvp starts the robot loop; the coroutine is started by name so
        // StopCoroutine("TimeRobotShot") can stop it.
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Pvp)
        {
            StartCoroutine("TimeRobotShot");
        }

    }


    /// <summary>
    /// Gate order: paused or camera-switching frames, then frames while a shot is in flight, then
    /// frames where a UI element other than the cancel button holds selection are all ignored.
    /// </summary>
    void Update()
    {
        if (MonoSingleton<GameManager>.Instance.isPause || MonoSingleton<GameManager>.Instance.IsCameraChange)
        {
            return;
        }

        if (MonoSingleton<GameManager>.Instance.IsShooting)
        {
            return;
        }
        // Keeps clicks on other UI from starting a draw, while still letting a release over the
        // cancel button reach the release logic.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            if (EventSystem.current.currentSelectedGameObject.name != "CancelButton")
            {
                return;
            }
        }



        // Press: starts a draw and resets all per-draw state.
        if (Input.GetMouseButtonDown(0))
        {
            if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First && MonoSingleton<UIManager>.Instance.GetUI<UITutorialView>().NeedToPause)
            {
                return;
            }
            // Ends any running camera move so the draw starts from the player view.
            MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().ImmediateCameraMove();
            // In race and classic PvP a press does nothing until RaceCanShot has been granted;
            // each shot clears it.
            if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpRace || MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.PvpClassic)
            {
                if (!RaceCanShot)
                {
                    return;
                }
            }
            CharacterControl.Instance.LaGongDengDai();//拉弓
            waitTime = 0;
            Vector2 localPoint;
            // Converts the mouse into canvas-local coordinates so StartPos and LastPos share one
            // space with the UI.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, Input.mousePosition, UICamera, out localPoint);
            StartPosObj.transform.localPosition = localPoint;
            StartPos = StartPosObj.transform.localPosition;
            addTime = 0;
            FrameAddTime = 0;
            // isDown drives the hold/release block below and is cleared by every release branch.
            MonoSingleton<GameManager>.Instance.isDown = true;
            CanCancel = false;
            LeftOrRight = "none";
            UpOrDown = "none";
            Xrotate = 0;
            Yrotate = 0;
        }

        // Hold and release handling; it runs only while a draw started by this controller is
        // active.
        if (MonoSingleton<GameManager>.Instance.isDown)
        {
            if (Input.GetMouseButton(0))
            {
                // Unbent aim ray from TargetPoint, drawn in the editor only.
                Ray aimRay = new Ray(TargetPoint.transform.position, TargetPoint.transform.forward);
                if (Physics.Raycast(aimRay, out RaycastHit aimHit, Mathf.Infinity))
                {
                    Debug.DrawLine(aimRay.origin, aimHit.point, Color.black);
                }

                // _wind divides the deflection: 2 halves the wind when the TimeSlider message
                // returns true and wind is present, otherwise 1 leaves it whole.
                float _wind = 0;
                if (MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.First && MessageCentre.GetMessage("TimeSlider") != null && MessageCentre.GetMessage("TimeSlider").Invoke()
                    && windDeflection > 0 && direction != 0)
                {
                    _wind = 2;
                }
                else
                {
                    m_windPower = _wind = 1;
                }
                // Tutorial levels 1–10 force a straight aim regardless of the rolled wind.
                if (MonoSingleton<GameManager>.Instance.NowLevel <= 10 && (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First))
                {
                    windDeflection = 0;
                }
                // Aim direction is forward plus windPowerVector3 × windDeflection / _wind × (1 −
                // ResistWindPower/100); e.g. deflection 0.5, divisor 1, resist 0 and direction 1
                // add (0.01, 0.01, 0).
                ray = new Ray(TargetPoint.transform.position, TargetPoint.transform.forward + windPowerVector3 * ((windDeflection / _wind * (1 - MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower / 100))));
                if (Physics.Raycast(ray, out hit, -3f))
                {
                    Debug.DrawLine(ray.origin, hit.point, Color.red);
                }
                // Lets the red-dot indicator react while the bow is held.
                RedDotMananger._instance.BehaviorManagement(true);
                // Advances the bow-draw animation by this frame's hold time.
                MoveArrow();

                //捕捉当前鼠标位置
                Vector2 localPoint;
                // Current pointer position, converted the same way as the press point.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, Input.mousePosition, UICamera, out localPoint);

                LastPosObj.transform.localPosition = localPoint;
                LastPos = LastPosObj.transform.localPosition;

                // While the pointer keeps moving, the drag segment restarts every 0.1 s from the
                // lerped StartPosObj position, so aim follows recent motion rather than the press
                // point.
                if (now != LastPos)
                {
                    otherAddTime += Time.deltaTime;
                    if (otherAddTime >= 0.1f)
                    {
                        otherAddTime = 0;
                        now = LastPos;
                        StartPos = StartPosObj.transform.localPosition;
                        addTime = 0;
                    }
                }
                // addTime is the lerp factor for ChangeVector; it grows by a distance-dependent
                // step each frame.
                addTime += ChangeFrameAddtime();

                // Turns the current drag segment into camera pitch and yaw.
                ChangeVector();

                // Thresholds scale with CameraSpeed; e.g. at CameraSpeed 1 the shot arms after 1 s
                // and the cancel button appears after 1.7 s.
                waitTime += Time.deltaTime;
                if (waitTime >= 1 * MonoSingleton<GameManager>.Instance.CameraSpeed)
                {
                    if (MonoSingleton<GameManager>.Instance.CanShot != true)
                    {
                        // CanShot guards this block so the ready sound, flash and red dot fire
                        // once per draw.
                        MonoSingleton<GameManager>.Instance.CanShot = true;
                        MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Ready);
                        MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().ShowFlashImage(LastPosObj);
                        RedDotMananger._instance.SetDotRed();
                    }
                    if (waitTime >= 1.7f * MonoSingleton<GameManager>.Instance.CameraSpeed && isCancelButton == false)
                    {
                        MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().SetCancelButton(true);

                        isCancelButton = true;
                    }
                }
                // Zooms only during the first 1.5 × CameraSpeed seconds, then stops zooming for
                // the rest of the hold.
                if (CanToBig)
                {
                    if (waitTime <= 1.5f * MonoSingleton<GameManager>.Instance.CameraSpeed)
                        ChangeCameraDistance(waitTime * 1.8f);
                    else CanToBig = false;
                }


            }
            // Release: the arrow animation is returned first, then the draw is resolved as fire,
            // cancel or premature release.
            if (Input.GetMouseButtonUp(0))
            {
                isopen = true;
                ResetPos();
                RedDotMananger._instance.BehaviorManagement(false);

                // Only when the cancel button is showing does the UI decide whether the release
                // point lies on it.
                if (MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>() && isCancelButton)
                {
                    CanCancel = MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().ComputePosition(LastPos);
                }

                // Releasing before the shot is armed always falls through to lowering the bow.
                if (MonoSingleton<GameManager>.Instance.CanShot)
                {
                    if (!CanCancel)//确认射击并取消按钮没有激活
                    {
                        // An arrow is spent only on a confirmed shot.
                        MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().ArrowCount--;
                        TweenMananger.StopTween();
                        // Update ignores input while IsCameraChange is true, so no new draw can
                        // start during the shot camera.
                        MonoSingleton<GameManager>.Instance.IsCameraChange = true;
                        // Same halving rule as during the hold, but stored in windPower and
                        // without the First-mode exclusion.
                        if (MessageCentre.GetMessage("TimeSlider") != null && MessageCentre.GetMessage("TimeSlider").Invoke()
                            && windDeflection > 0 && direction != 0)
                        {
                            windPower = 2;
                        }
                        else
                        {
                            windPower = m_windPower = 1;
                        }
                        if (MonoSingleton<GameManager>.Instance.NowLevel <= 10 && (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First))
                        {
                            windDeflection = 0;
                        }
                        // Debug logs of each factor of the wind offset.
                        DebugHelp.DebugLogError(windDeflection + "     num的和", this);
                        DebugHelp.DebugLogError((1 - MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower / 100) + "      WeaponResis", this);
                        DebugHelp.DebugLogError((windDeflection / windPower * (1 - MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower / 100)) + "                ResistWindPower", this);
                        DebugHelp.DebugLogError((windPowerVector3 * ((windDeflection / windPower * (1 - MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower / 100)))) + "                windPowerVector3", this);

                        // Final shot ray, built like the hold ray but cast with unlimited
                        // distance; its hit decides the arrow's flight.
                        ray = new Ray(TargetPoint.transform.position, TargetPoint.transform.forward + windPowerVector3 * ((windDeflection / windPower * (1 - MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower / 100))));
                        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                        {
                            Debug.DrawLine(ray.origin, hit.point, Color.red);
                        }
                        MonoSingleton<GameManager>.Instance.CanShot = false;
                        waitTime = 0;
                        MonoSingleton<GameManager>.Instance.isDown = false;
                        // Outside First mode each shot rerolls the wind for the next one; First
                        // mode keeps its wind.
                        if (MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.First)
                        {
                            StartGameRandomWinDirection();
                        }
                        m_MoveCurveType = GamEnum.MoveCurveType.Tween;
                        // Tags in this list count as targets: the arrow flies to hit.point with
                        // Fire and the hit object's tag and name are recorded on GameManager.
                        if (hit.transform.tag == "Target" || hit.transform.tag == "Wooden" || hit.transform.tag == "Doll"
                            || hit.transform.tag == "Chicken" || hit.transform.tag == "Duck" || hit.transform.tag == "Craft" || hit.transform.tag == "HumanTarget" || hit.transform.tag == "Bomb")
                        {
                            m_MoveCurveType = GamEnum.MoveCurveType.Tween;
                            MonoSingleton<GameManager>.Instance.NowTargetName = hit.transform.tag;
                            MonoSingleton<GameManager>.Instance.HaveTarget = true;
                            MonoSingleton<GameManager>.Instance.NowItemName = hit.transform.name;
                            // Fire the arrow, advance the character animation, then restore the
                            // camera rotation.
                            Shot(hit.point);
                            CharacterControl.Instance.NextStep();
                            RecoverChaRot();
                        }
                        else
                        {
                            MonoSingleton<GameManager>.Instance.HaveTarget = false;
                            MonoSingleton<GameManager>.Instance.NowTargetName = hit.transform.tag;
                            // Non-target hits pick the StraightShot mode: "Far" uses 0, "Tie" and
                            // "Tu" use 2, anything else uses the default 1.
                            if (hit.transform.tag == "Far")
                            {
                                ShotNoTarget(hit.point, 0);
                                m_MoveCurveType = GamEnum.MoveCurveType.Tween;
                            }
                            else if (hit.transform.tag == "Tie" || hit.transform.tag == "Tu")
                            {
                                m_MoveCurveType = GamEnum.MoveCurveType.Tween;
                                ShotNoTarget(hit.point, 2);
                            }
                            else
                            {
                                ShotNoTarget(hit.point);
                            }

                            CharacterControl.Instance.NextStep();
                            RecoverChaRot();
                        }
                    }
                    else//否则，不发射，恢复摄像机，执行放下弓等动作
                    {
                        // Cancel over the button: disarms, lowers the bow, restores the field of
                        // view and rotation without spending an arrow.
                        MonoSingleton<GameManager>.Instance.CanShot = false;
                        waitTime = 0;
                        CharacterControl.Instance.CancelBack();
                        if (CharactorCamera.fieldOfView != 70)
                        {
                            CharactorCamera.fieldOfView = 70;
                        }
                        MonoSingleton<GameManager>.Instance.isDown = false;
                        RecoverChaRot();
                    }
                }
                else  //不能发射，执行放下弓等动作
                {
                    // Premature release: lowers the bow without touching CanShot or waitTime.
                    CharacterControl.Instance.CancelBack();
                    if (CharactorCamera.fieldOfView != 70)
                    {
                        CharactorCamera.fieldOfView = 70;
                    }
                    MonoSingleton<GameManager>.Instance.isDown = false;
                    RecoverChaRot();
                }

                // Hides the cancel button and re-enables zoom for the next draw.
                if (isCancelButton)
                {
                    MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().SetCancelButton(false);
                    isCancelButton = false;
                    CanToBig = true;
                }
            }
        }
    }
    /// <summary>
    /// 设置弓背箭特效
    /// </summary>

    private void SetArrowEffects()
    {
        string textureName = MonoSingleton<GameManager>.Instance.GetTextureName();
        DebugHelp.DebugLogError(textureName + "  TextureName", this);
        effects = ResourcesCache.Get().GetEffects<GameObject>(textureName);
        ResourcesCache.Get().EffectsRecycling(effects, trailRenderer);
        effects.transform.SetAsFirstSibling();
    }
    /// <summary>
    /// Same as SetArrowEffects but for the robot, picking the effect entry whose ID matches the
    /// robot arrow's ID and using trailRendererRobot.
    /// </summary>
    private void SetRobotEffects(int effectID)
    {
        string EffectName = MonoSingleton<GameManager>.Instance.arrowEffects.Find(e => e.ID == effectID).EffectsID;
        GameObject effects = ResourcesCache.Get().GetEffects<GameObject>(EffectName);
        ResourcesCache.Get().EffectsRecycling(effects, trailRendererRobot);
        effects.transform.SetAsFirstSibling();
    }

    /// <summary>
    /// 射击道具
    /// </summary>
    /// 
    /// <param name="hitpoint">目标点</param>
    private void Shot(Vector3 hitpoint)
    {
        // Ends any running double-hit sequence before the new shot.
        if (MessageCentre.GetMessage("StopDoubleHit") != null)
        {
            MessageCentre.GetMessage("StopDoubleHit").Invoke();
        }
        NewArrow.SetActive(true);
        NewArrow.GetComponent<Arrow>().Fire(hitpoint);
        MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Shot2);

        // Registers the fired arrow on GameManager's ArrowList.
        MonoSingleton<GameManager>.Instance.ArrowList.Add(NewArrow);
        // Leaves this transform so the flying arrow no longer follows the bow.
        NewArrow.transform.SetParent(ArrowPool.transform);
        // A new hidden NewArrow is created 0.5 s later; until then NewArrow still refers to the
        // fired one.
        StartCoroutine(WaitToCreate());

        CharactorCamera.fieldOfView = 70;
        CanToBig = true;

        // One shot per RaceCanShot grant in race modes.
        if (RaceCanShot)
        {
            RaceCanShot = false;
        }

        // Switches to the shot camera and points it at the hit point.
        Transform cameraTra = MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().ChangeCamera();
        cameraTra.transform.LookAt(hitpoint);
    }
    /// <summary>
    /// Clears IsCameraChange 1.5 s after being started, letting Update accept input again.
    /// </summary>
    IEnumerator waitToRecoverCameraChange()
    {
        yield return new WaitForSeconds(1.5f);
        MonoSingleton<GameManager>.Instance.IsCameraChange = false;
    }
    /// <summary>
    /// 射击无目标
    /// </summary>
    /// <param name="hitpoint"></param>
    private void ShotNoTarget(Vector3 hitpoint, int i = 1)
    {
        NewArrow.SetActive(true);
        NewArrow.transform.LookAt(hitpoint);
        // Direction is the normalized vector from the arrow to the hit point, taken after LookAt.
        NewArrow.GetComponent<Arrow>().StraightShot(hitpoint, (hitpoint - NewArrow.transform.position).normalized, i);
        MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Shot);
        MonoSingleton<GameManager>.Instance.ArrowList.Add(NewArrow);
        // Replaces the LookAt rotation with the aim rig's world rotation.
        NewArrow.transform.eulerAngles = TargetPoint.transform.parent.eulerAngles;//使角度正确
        // Makes the collider solid for a non-target shot.
        NewArrow.GetComponent<BoxCollider>().isTrigger = false;
        NewArrow.transform.SetParent(ArrowPool.transform);

        // Starts the arrow's trail through its own routine.
        NewArrow.GetComponent<Arrow>().IeWaitToStartTrail();
        StartCoroutine(WaitToCreate());

        CharactorCamera.fieldOfView = 70;
        CanToBig = true;

        if (RaceCanShot)
        {
            RaceCanShot = false;
        }

        Transform cameraTra = MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().ChangeCamera();
        cameraTra.transform.LookAt(hitpoint);
    }



    /// <summary>
    /// 重新创建一支新的箭
    /// </summary>
    private void CreateNewArrow()
    {
        NewArrow = Instantiate(Arrow);
        NewArrow.transform.SetParent(this.transform);
        NewArrow.transform.localScale = Arrow.transform.localScale;
        NewArrow.transform.localPosition = Arrow.transform.localPosition;
        NewArrow.transform.localEulerAngles = arrowAni.transform.localEulerAngles;
        NewArrow.GetComponent<Arrow>().GetArrow = GamEnum.ArrowType.Player;
        NewArrow.SetActive(false);
    }
    /// <summary>
    /// Delay keeps the replacement from appearing in the bow while the fired arrow is leaving.
    /// </summary>
    private IEnumerator WaitToCreate()
    {
        yield return new WaitForSeconds(0.5f);
        CreateNewArrow();
    }

    /// <summary>
    /// 放大镜头
    /// </summary>
    private void ChangeCameraDistance(float waitTime)
    {
        float fieldOfView = Mathf.Lerp(70, 47.5f, waitTime * 1.2f);
        if (CharactorCamera.fieldOfView != fieldOfView)
            CharactorCamera.fieldOfView = fieldOfView;
    }

    /// <summary>
    /// Puts body and camera back to the rotations captured in Start.
    /// </summary>
    public void RecoverChaRot()
    {
        CharactorObj.transform.localEulerAngles = InitRwRotation;
        CharactorCamera.transform.localEulerAngles = InitCaRotation;
    }

    /// <summary>
    /// Converts the drag into camera rotation; StartPos is lerped toward LastPos by addTime and
    /// written into StartPosObj, and when addTime reaches 1 the segment collapses to LastPos.
    /// </summary>
    private void ChangeVector()
    {
        if (StartPos.x >= LastPos.x)
        {
            //设置向左
            if (LeftOrRight != "Left")
            {
                LeftOrRight = "Left";
            }
        }
        else
        {
            //设置向右
            if (LeftOrRight != "Right")
            {
                LeftOrRight = "Right";
            }
        }

        if (StartPos.y > LastPos.y)
        {
            //设置向下
            if (UpOrDown != "Down")
            {
                UpOrDown = "Down";
            }
        }
        else
        {
            //设置向上
            if (UpOrDown != "Up")
            {
                UpOrDown = "Up";
            }
        }

        Vector3 pos = Vector3.Lerp(StartPos, LastPos, addTime);
        StartPosObj.transform.localPosition = pos;

        if (addTime >= 1f)
        {
            StartPos = LastPos;
            addTime = 0;
        }
        // Turning is faster (24) once the shot is armed, 18 before.
        if (MonoSingleton<GameManager>.Instance.CanShot)
        {
            if (moveSpeed != 24)
            {
                moveSpeed = 24;
            }
        }
        else
        {
            if (moveSpeed != 18)
            {
                moveSpeed = 18;
            }
        }

        // Each frame the angle changes by 0.02 × |delta| / 440 (vertical) or / 340 (horizontal) ×
        // moveSpeed; e.g. a 220-unit upward drag at speed 18 adds 0.18° of pitch. Steps are taken
        // only while under 16 in magnitude, so the angle can slightly pass ±16.
        if (StartPos != LastPos)
        {
            if ((LastPos.y - StartPos.y) > 0)
            {
                if (Xrotate < 16)
                {
                    Xrotate += 0.02f * Mathf.Abs(((LastPos.y - StartPos.y) / 440)) * moveSpeed;
                    if (xIsAdd == false)
                    {
                        xIsAdd = true;
                    }
                }
            }
            else
            {
                if (Xrotate > -16)
                {
                    Xrotate -= 0.02f * Mathf.Abs(((LastPos.y - StartPos.y) / 440)) * moveSpeed;
                    if (xIsAdd == true)
                    {
                        xIsAdd = false;
                    }
                }
            }
            if ((LastPos.x - StartPos.x) > 0)
            {
                if (Yrotate < 16)
                {
                    Yrotate += 0.02f * Mathf.Abs(((LastPos.x - StartPos.x) / 340)) * moveSpeed;
                    if (yIsAdd == false)
                    {
                        yIsAdd = true;
                    }
                }
            }
            else
            {
                if (Yrotate > -16)
                {
                    Yrotate -= 0.02f * Mathf.Abs(((LastPos.x - StartPos.x) / 340)) * moveSpeed;
                    if (yIsAdd == true)
                    {
                        yIsAdd = false;
                    }
                }
            }
        }
        else
        {
            // With no drag the camera keeps drifting 0.01° per frame in the last direction moved,
            // up to the same ±16 limit.
            if (xIsAdd == true)
            {
                if (Xrotate < 16)
                {
                    Xrotate += 0.01f;
                }
            }
            else
            {
                if (Xrotate > -16)
                {
                    Xrotate -= 0.01f;
                }
            }
            if (yIsAdd == true)
            {
                if (Yrotate < 16)
                {
                    Yrotate += 0.01f;
                }
            }
            else
            {
                if (Yrotate > -16)
                {
                    Yrotate -= 0.01f;
                }
            }
        }
        // Pitch is negated so dragging up raises the view; rotation is set absolutely, not added.
        CharactorCamera.transform.localEulerAngles = new Vector3(-Xrotate * 1f, Yrotate * 1f, 0);
    }


    /// <summary>
    /// Lerp step per frame: segments longer than Width × WidthBi (about 340 at width 1080) get
    /// 0.01, shorter ones 0.01 × distance / 340; e.g. 170 units gives 0.005, and a zero distance
    /// counts as 1.
    /// </summary>
    private float ChangeFrameAddtime()
    {
        if (Width > 1080)
        {
            Width = 1080;
        }
        TotalWidth = Width * WidthBi;
        TotalDistance = Vector3.Distance(StartPos, LastPos);
        if (TotalDistance <= 0)
        {
            TotalDistance = 1;
        }
        if (TotalDistance > TotalWidth)
        {
            FrameAddTime = 0.01f;
        }
        else
        {
            FrameAddTime = 0.01f * (TotalDistance / 340);
        }
        return FrameAddTime;
    }

    #region 箭动画效果
    /// <summary>
    /// 编辑模式初始化
    /// </summary>
    public void LoadData()
    {
        tweens = new List<Tween>();
        startpos = arrowAni.transform.localPosition;
        exitpos = this.transform.Find("exit").localPosition;
        rotate = arrowAni.transform.localEulerAngles;
        arrowAni.gameObject.SetActive(true);
    }
    /// <summary>
    /// 状态重置 还原
    /// </summary>
    public void ResetPos()
    {
        foreach (Tween a in tweens)
        {
            a.Pause();
        }
        tweens.Clear();
        DOTween.To(() => arrowAni.transform.localPosition, (x) => arrowAni.transform.localPosition = x, startpos, time - 0.4f).SetUpdate(false);
        DOTween.To(() => arrowAni.transform.localEulerAngles, (x) => arrowAni.transform.localEulerAngles = x, rotate, time - 0.4f).SetUpdate(false);

        DOTween.To(() => Xian1.transform.localEulerAngles, (x) => Xian1.transform.localEulerAngles = x, initTargetRot1, time - 0.4f).SetUpdate(false);
        DOTween.To(() => Xian2.transform.localEulerAngles, (x) => Xian2.transform.localEulerAngles = x, initTargetRot2, time - 0.4f).SetUpdate(false);

        time = 0;
        ismove = false;
    }
    /// <summary>
    /// 箭 摄影机运动
    /// </summary>
    public void MoveArrow()
    {
       
        if (time <= 0.65)
        {
            time += Time.deltaTime;
        }

        if (time >= 0.44f)
        {
            if (ismove == true)
            {
                return;
            }
            // Target is relative to the current rotation at the moment the tween starts: 0.5° less
            // pitch.
            tweens.Add(
                DOTween.To(() => arrowAni.transform.localEulerAngles, (x) => arrowAni.transform.localEulerAngles = x, arrowAni.transform.localEulerAngles + new Vector3(-0.5f, 0, 0),
                0.8f * (2 - MonoSingleton<GameManager>.Instance.LaGongSpeed)).SetDelay(0.05f).SetUpdate(false));

            tweens.Add(
               DOTween.To(() => arrowAni.transform.localPosition, (x) => arrowAni.transform.localPosition = x, exitpos, 0.8f * (2 - MonoSingleton<GameManager>.Instance.LaGongSpeed)).SetUpdate(false));

            tweens.Add(DOTween.To(() => Xian1.transform.localEulerAngles, (x) => Xian1.transform.localEulerAngles = x, targetRot1, 0.65f * (2 - MonoSingleton<GameManager>.Instance.LaGongSpeed)).SetEase(Ease.OutQuart).SetDelay(0.12f * (2 - MonoSingleton<GameManager>.Instance.LaGongSpeed)).SetUpdate(false));
            tweens.Add(DOTween.To(() => Xian2.transform.localEulerAngles, (x) => Xian2.transform.localEulerAngles = x, targetRot2, 0.65f * (2 - MonoSingleton<GameManager>.Instance.LaGongSpeed)).SetEase(Ease.OutQuart).SetDelay(0.12f * (2 - MonoSingleton<GameManager>.Instance.LaGongSpeed)).SetUpdate(false));

            ismove = true;
        }
    }

    #endregion

    //跟随摄影机移动
    private void FollowCameraMove(GameObject go, Vector3 pos)
    {
        go.transform.DOLocalMove(pos - new Vector3(0, 0, 20), 1.8f).SetEase(Ease.InQuad);
    }

    /// <summary>
    /// 开始游戏初始化
    /// </summary>
    public void StartGameRandomWinDirection()
    {
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First && MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().ArrowCount <= 0)
        {
            return;
        }
        if (MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.First)
        {
            windDeflection = 0;
            float _wind = 0;
            string str = string.Empty;
            if (MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.First)
            {

                if (MonoSingleton<GameManager>.Instance.GetLevel() == false || MonoSingleton<GameManager>.Instance.GamePattern != GamEnum.GamePattern.First)
                {
                    windPower = _wind = UnityEngine.Random.Range(0f, 3f) / 2f;
                    windDeflection = _wind == 2 ? _wind / 4f : _wind / 3f;
                    GetVector3();
                }
                else if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First && MonoSingleton<GameManager>.Instance.GetLevel() == true)
                {
                    WindPowerData windPowerData = MonoSingleton<GameManager>.Instance.GetLevelData();
                    switch (MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().ArrowCount)
                    {
                        case 1: str = windPowerData.Arrow1; break;
                        case 2: str = windPowerData.Arrow2; break;
                        case 3: str = windPowerData.Arrow3; break;
                        case 4: str = windPowerData.Arrow4; break;
                        case 5: str = windPowerData.Arrow5; break;
                    }
                    windPower = _wind = float.Parse(str.Split('/')[1]) / 2;
                    windDeflection = _wind == 2 ? _wind / 4f : _wind / 3f;
                    GetVector3(int.Parse(str.Split('/')[0]));
                }
            }
        }

        // Tutorial levels 1–10 of First mode always end windless with direction 0.
        if (MonoSingleton<GameManager>.Instance.NowLevel <= 10 && (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First))
        {
            windDeflection = 0;
            direction = 0;
        }
    }
    /// <summary>
    /// Applies wind received from elsewhere: deflection is wind / 4 when wind is exactly 2,
    /// otherwise wind / 3; e.g. 2 and 1.5 both give 0.5.
    /// </summary>
    public void SetGameWindDirection(float wind, int direction)
    {
        float _wind = windPower = wind;
        windDeflection = _wind == 2 ? _wind / 4f : _wind / 3f;
        SetVector3(direction);
    }
    /// <summary>
    /// Encodes the current wind as "direction/power"; First mode always reports "0/0".
    /// </summary>
    public string GetDirectionData()
    {
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.First)
        {
            return "0/0";
        }
        else
        {
            return direction + "/" + windPower;
        }
    }
    //设置风向、风速
    public void GetVector3(int index = 0)
    {
        windPowerVector3 = new Vector3(0.02f, 0.02f, 0);
        direction = index == 0 ? UnityEngine.Random.Range(0, 5) : index;
        switch (direction)
        {
            case 2: windPowerVector3.x *= -1; break;
            case 3:
                {
                    windPowerVector3.x *= -1;
                    windPowerVector3.y *= -1;
                }
                break;
            case 4: windPowerVector3.y *= -1; break;
        }
        if (direction <= 0)
        {
            windDeflection = 0;
        }
    }
    /// <summary>
    /// Formats given values as "direction/wind", except in plain Pvp, which always reports "0/0".
    /// </summary>
    public string GetDirectionData(float wind, int direc)
    {
        if (MonoSingleton<GameManager>.Instance.GamePattern == GamEnum.GamePattern.Pvp)
        {
            return "0/0";
        }
        return direc + "/" + wind;
    }
    /// <summary>
    /// Same sign table as GetVector3 but with the direction supplied by the caller; 0 zeroes the
    /// deflection.
    /// </summary>
    public void SetVector3(int ShootingDirection)
    {
        windPowerVector3 = new Vector3(0.02f, 0.02f, 0);
        direction = ShootingDirection;
        switch (ShootingDirection)
        {
            case 2: windPowerVector3.x *= -1; break;
            case 3:
                {
                    windPowerVector3.x *= -1;
                    windPowerVector3.y *= -1;
                }
                break;
            case 4: windPowerVector3.y *= -1; break;
        }
        if (direction == 0)
        {
            windDeflection = 0;
        }
    }
    private void OnDrawGizmos()
    {
    }



    /// <summary>
    /// Hands the trail effect from SetArrowEffects back to the cache.
    /// </summary>
    private void OnDestroy()
    {
        ResourcesCache.Get().AddEffects(effects);
    }




    /// <summary>
    /// Robot shot loop: draws a wait, builds the robot's arrow model on the first run, waits,
    /// shoots, then restarts itself by name.
    /// </summary>
    private IEnumerator TimeRobotShot()
    {
        if (PvpMananger.Get().PlayerPvpShotScore > PvpMananger.Get().NpcShotScore)
        {
            // When the player leads, the wait falls somewhere below RobotPvpTime, shortened
            // further by stage number and saved victories; otherwise it lies between RobotPvpTime
            // and up to 2 × stage / 4 seconds beyond it.
            StopTime = UnityEngine.Random.Range(GameDefines.RobotPvpTime - UnityEngine.Random.Range(0f, 2f) * (PvpMananger.Get().PvpStage.Num / 4 + SaveData.SaveVictoryData / 5), GameDefines.RobotPvpTime);
        }
        else if (PvpMananger.Get().PlayerPvpShotScore <= PvpMananger.Get().NpcShotScore)
        {
            StopTime = UnityEngine.Random.Range(GameDefines.RobotPvpTime, GameDefines.RobotPvpTime + UnityEngine.Random.Range(0f, 2f) * PvpMananger.Get().PvpStage.Num / 4f);
        }
        if (!robotSet)
        {
            // Robot arrow model loaded from Resources by name and placed at the Item slot's
            // origin.
            GameObject robotArrow = Instantiate(Resources.Load<GameObject>("Prefabs/Arrow/" + arrowDatas[RobotArrowNum].ArrowName), RobotArrow.transform.Find("LocalArrow/Item"));
            robotArrow.transform.localPosition = Vector3.zero;
            robotArrow.transform.localEulerAngles = Vector3.zero;
            robotArrow.transform.localScale = Vector3.one;
            robotArrow.SetActive(true);
            SetRobotEffects(arrowDatas[RobotArrowNum].ArrowID);
            robotSet = true;
        }
        yield return new WaitForSeconds(StopTime);
        SetRobotArrow();
        StartCoroutine("TimeRobotShot");

    }

    /// <summary>
    /// Asks the level for a shot point from the score gap, HighMark when the player leads and
    /// LowGrade otherwise, adds a random wind offset and fires a new robot arrow along the ray's
    /// hit.
    /// </summary>
    public void SetRobotArrow()
    {

        Transform shotDot = null;
        if (PvpMananger.Get().PlayerPvpShotScore > PvpMananger.Get().NpcShotScore)
        {
            shotDot = LevelManangr._instance().GetShotDot(PvpMananger.Get().PlayerPvpShotScore - PvpMananger.Get().NpcShotScore, GamEnum.ScoreType.HighMark);
        }
        else if (PvpMananger.Get().PlayerPvpShotScore <= PvpMananger.Get().NpcShotScore)
        {
            shotDot = LevelManangr._instance().GetShotDot(PvpMananger.Get().NpcShotScore - PvpMananger.Get().PlayerPvpShotScore, GamEnum.ScoreType.LowGrade);
        }
        if (shotDot != null)
        {
            GetWindFactor();

            // A player lead of 15 or more removes the robot's deflection; otherwise a random share
            // of it is kept.
            if (PvpMananger.Get().PlayerPvpShotScore - PvpMananger.Get().NpcShotScore >= 15)
            {

                m_deflection = 0;
            }
            else
            {
                m_deflection = UnityEngine.Random.Range(0, m_deflection);
            }
            // Robot aim is the unit vector to the shot point plus (m_x, m_y, m_z) × m_deflection.
            Ray ray = new Ray(Startpos.position, ((shotDot.transform.position - Startpos.transform.position).normalized + new Vector3(m_x, m_y, m_z) * m_deflection) * 1000);
            Physics.Raycast(ray, out RaycastHit hit);
            // Fires only when the ray hits a collider; otherwise it just logs.
            if (hit.collider != null)
            {
                TweenMananger.StopTween();
                GameObject NewRobotArrow = InstantiateRobotArrow();
                NewRobotArrow.transform.DOLookAt(shotDot.transform.position, 0.1f);
                NewRobotArrow.SetActive(true);
                NewRobotArrow.GetComponent<Arrow>().GetArrow = GamEnum.ArrowType.Npc;
                NewRobotArrow.GetComponent<Arrow>().Fire(hit.point);
                MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Shot2);
                MonoSingleton<GameManager>.Instance.ArrowList.Add(NewRobotArrow);
                NewRobotArrow.transform.SetParent(ArrowPool.transform);
            }
            else
            {
                Debug.LogError("未看到点");
            }
        }
        else
        {
            // With no shot point, the robot loop is stopped and a one-second tween calls
            // SetRobotArrow again on completion.
            StopTime = 1f;
            StopCoroutine("TimeRobotShot");
            DOTween.To(() => StopTime, (x) => StopTime = x, 0, StopTime).SetEase(Ease.Linear).OnComplete(() => SetRobotArrow());
        }
    }


    /// <summary>
    /// Clones the RobotArrow template under this transform in its local pose, hidden and marked as
    /// an NPC arrow.
    /// </summary>
    public GameObject InstantiateRobotArrow()
    {
        GameObject NewRobotArrow = Instantiate(RobotArrow);
        NewRobotArrow.transform.SetParent(transform);
        NewRobotArrow.transform.localScale = RobotArrow.transform.localScale;
        NewRobotArrow.transform.localPosition = RobotArrow.transform.localPosition;
        NewRobotArrow.transform.localEulerAngles = RobotArrow.transform.localEulerAngles;
        NewRobotArrow.GetComponent<Arrow>().GetArrow = GamEnum.ArrowType.Npc;
        NewRobotArrow.SetActive(false);
        return NewRobotArrow;
    }
    /// <summary>
    /// Picks one of five offsets: none, or ±0.02 on x and y with z 0.02. Strength is 2.3–4 when the
    /// robot trails, otherwise 0–1, then divided by 3 (or 4 if exactly 2) and scaled by 1 −
    /// weaponAddition; e.g. 3 gives 1 × (1 − weaponAddition).
    /// </summary>
    public void GetWindFactor()
    {

        switch (UnityEngine.Random.Range(0, 5))
        {
            case 0:
                {
                    m_x = m_y = m_z = 0;
                }
                break;
            case 1:
                {
                    m_x = m_y = m_z = 0.02f;
                }
                break;
            case 2:
                {
                    m_x = -0.02f;
                    m_y = 0.02f;
                    m_z = 0.02f;
                }
                break;
            case 3:
                {
                    m_x = -0.02f;
                    m_y = -0.02f;
                    m_z = 0.02f;
                }
                break;
            case 4:
                {
                    m_x = 0.02f;
                    m_y = -0.02f;
                    m_z = 0.02f;
                }
                break;


        }
        float _wind = PvpMananger.Get().PlayerPvpShotScore < PvpMananger.Get().NpcShotScore ? UnityEngine.Random.Range(2.3f, 4f) : UnityEngine.Random.Range(0f, 1f);
        m_deflection = _wind == 2 ? _wind / 4f * (1 - MonoSingleton<GameManager>.Instance.weaponAddition) : _wind / 3f * (1 - MonoSingleton<GameManager>.Instance.weaponAddition);
    }

    /// <summary>
    /// true shows the paradrop object; false tells it to stop moving without hiding it.
    /// </summary>
    public void ParadropManangerSatusMananger(bool trueOrFalse)
    {
        if (trueOrFalse)
        {
            ParadropMananger.gameObject.SetActive(true);
        }
        else
        {
            ParadropMananger.StopMove();
        }
    }
}
