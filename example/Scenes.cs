/*
 * Scenes builds the object trees that Host needs for the "Select" scene and for every level scene.
 * Build picks Select or Level, and each creates root objects through Root, which records them in
 * Roots. They nest children through Child and wire component fields either directly or through
 * Filler.Fill and Prefabs, hiding the panels that start switched off. Build then activates the
 * roots. Roots is shared state: Host clears it on every scene load, and Host.Find resolves paths
 * starting from it, so an object is reachable only if it sits below a recorded root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.UI;

/// <summary>
/// The scenes as Unity scene files would hold them, built in code: "Select" and the level scenes.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The root objects of the current scene, for finding objects by path.
    /// </summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();

    /// <summary>
    /// A new object under parent; under a UI object it is a UI object too.
    /// </summary>
    public static GameObject Child(string name, Transform parent, Vector3 position = default)
    {
        // A RectTransform parent gives the child a RectTransform too, so Size and UI code find
        // one; a null or plain parent gives an ordinary Transform.
        GameObject go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // Passing false keeps local values instead of world ones, so the position set next is
        // relative to the parent.
        go.transform.SetParent(parent, false);
        // The position is local: the camera at (0, 1.6, 0) under Player sits 1.6 above it, and the
        // default puts a child at its parent's origin.
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Returns the added component, not the object, so callers reach the object through .gameObject
    /// or .transform.
    /// </summary>
    static T Child<T>(string name, Transform parent, Vector3 position = default) where T : Component
    {
        return Child(name, parent, position).AddComponent<T>();
    }

    /// <summary>
    /// A new root object, inactive until the scene is built (no script wakes half wired).
    /// </summary>
    static GameObject Root(string name, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        // Recording the root makes it a starting point for Host.Find and a target of Build's final
        // activation loop.
        Roots.Add(go);
        return go;
    }

    static void Hide(params Component[] parts)
    {
        foreach (Component c in parts)
        {
            c.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Expects a RectTransform on the object, which Child supplies for children of UI objects and
    /// Root supplies when ui is true.
    /// </summary>
    static void Size(Component c, float x, float y)
    {
        c.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
    }

    /// <summary>
    /// Builds the scene of that name: "Select" or a level scene for the current pattern.
    /// </summary>
    public static void Build(string name)
    {
        // Every name other than "Select" builds a level; Host has already returned early for
        // "LoadScene" and "Balance".
        if (name == "Select")
        {
            Select();
        }
        else
        {
            Level();
        }
        // The loop runs over a copy, so it is unaffected if Roots changes while roots are being
        // activated.
        foreach (GameObject root in Roots.ToArray())
        {
            // Roots become active in the order they were created, and Paradrop stays inactive.
            root.SetActive(root.name != "Paradrop");
        }
    }

    static Transform Canvas()
    {
        Transform canvas = Root("Canvas", true).transform;
        // The canvas is centred on the screen: a 1080x1920 screen puts it at (540, 960), and the
        // integer division floors odd widths.
        canvas.position = new Vector3(Screen.width / 2, Screen.height / 2);
        Size(canvas, Screen.width, Screen.height);
        return canvas;
    }

    static void Common(Transform canvas)
    {
        UIHintMananger hint = Child<UIHintMananger>("UIHintMananger", canvas);
        Filler.Fill(hint);
        // Hint exists only after the Fill call above, so it is hidden here rather than before.
        Hide(hint.Hint);
        Root("EventSystem").AddComponent<EventSystem>();
    }

    /// <summary>
    /// The main menu: the select view with its controller and the PvP lobby inside it.
    /// </summary>
    static void Select()
    {
        Transform canvas = Canvas();
        UISelectView view = Child<UISelectView>("UISelectView", canvas);
        Size(view, Screen.width, Screen.height);
        view.gameObject.AddComponent<UISelectViewController>();
        // Views are passed a parent, so Prefabs.View leaves them active.
        Transform views = Child("Views", view.transform).transform;
        Prefabs.View("ShoppingView", typeof(UIShoppingView), views);
        Prefabs.View("MoneyView", typeof(UIMoneyView), views);
        Transform top = Child("Top", view.transform).transform;
        // Each Fill call with names places only those fields, under the given container. Fill
        // skips fields that are already set, so these calls must run before the plain Fill(view)
        // at the end, which puts any leftover fields directly under the view.
        Filler.Fill(view, top, "PlayerName", "Gold", "PlayerTalent", "PlayerDiamond", "AvatarBg", "NowAvatar", "btn_GoldAd", "btn_DiamondAdd", "btn_Setting");
        // Depends on AvatarBg having been created by the Fill call above.
        Child<Image>("Avatar", view.AvatarBg.transform);
        // SurePage is assigned directly so it already has its Image and Button before it becomes
        // the parent of the page's texts and buttons.
        view.SurePage = Child("SurePage", view.transform);
        view.SurePage.AddComponent<Image>();
        view.SurePage.AddComponent<Button>();
        Hide(view.SurePage.transform);
        Filler.Fill(view, view.SurePage.transform, "TipsText", "text_GoldScore", "text_SliverScore", "text_CopperScore", "text_Score1", "text_Score2", "text_Score3",
            "text_Stage", "btn_SureClose", "btn_Play", "GoldLight", "SliverLight", "CopperLight", "GoldBgImage", "SliverBgImage", "CopperBgImage", "GoldImage", "SliverImage", "CopperImage",
            "AwardPage", "AwardPageCoin", "text_GoldAward", "text_SliverAward", "text_CopperAward", "text_Point", "text_AddPoint");
        view.BgScrollView = Child("BgScrollView", view.transform);
        view.BgScrollView.AddComponent<ScrollList>();
        Size(view.BgScrollView.transform, Screen.width, 1400);
        // Builds the path BgScrollView/Viewport/Content, with an empty Content.
        Child("Content", Child("Viewport", view.BgScrollView.transform).transform);
        view.NewTipsPage = Child("NewTipsPage", view.transform);
        Hide(view.NewTipsPage.transform);
        Filler.Fill(view, view.NewTipsPage.transform, "text_TipsLevel", "text_TipsGold", "text_TipsTalent", "btn_TipsGet");
        view.m_Bottom = Child("m_Bottom", view.transform);
        Filler.Fill(view, view.m_Bottom.transform, "btn_Equip", "btn_Select", "btn_Shop", "btn_Pvp", "btn_Mission", "btn_Chart", "btn_Daily", "btn_VIP");
        // The red dot goes under btn_Mission, so btn_Mission must already exist from the line
        // above. TaskHitRedDot's alpha is set to 0 right after, so it starts invisible.
        Filler.Fill(view, view.btn_Mission.transform, "TaskHitRedDot");
        view.TaskHitRedDot.alpha = 0;
        // Set before the final Fill so that Fill sees it as filled and leaves it alone.
        view.PvpPanel = PvpPanel(view.transform);
        Filler.Fill(view);
        Common(canvas);
    }

    /// <summary>
    /// The PvP lobby (inactive): mode buttons, the level cards and the VS page.
    /// </summary>
    static GameObject PvpPanel(Transform parent)
    {
        PvpSenMessage pvp = Child<PvpSenMessage>("PvpPanel", parent);
        Size(pvp, Screen.width, Screen.height);
        // PvpPanel is a child, not a root, so Build's activation loop leaves it hidden.
        Hide(pvp);
        pvp.ThisCanvasGroup = pvp.gameObject.AddComponent<CanvasGroup>();
        pvp.pvpTypePanel = Child("pvpTypePanel", pvp.transform);
        Transform modes = pvp.pvpTypePanel.transform;
        Filler.Fill(pvp, modes, "TimeLimitPvp", "ClassicPvp", "ShotPvP", "TimepVp", "ClassicpVp", "TimeToggle", "ClassicToggle", "ShotToggle");
        pvp.images = new List<Image>();
        // The order is Time, Shot, Classic, so images[1] belongs to ShotPvP and not to ClassicPvp.
        foreach (GameObject mode in new[] { pvp.TimeLimitPvp, pvp.ShotPvP, pvp.ClassicPvp })
        {
            pvp.images.Add(Child<Image>("Unconnected", mode.transform));
        }
        pvp.LevelselectPanel = Child("LevelselectPanel", pvp.transform);
        Hide(pvp.LevelselectPanel.transform);
        Transform levels = pvp.LevelselectPanel.transform;
        pvp.ScrollRect = Child<ScrollRect>("ScrollRect", levels);
        pvp.Con = Child("Con", pvp.ScrollRect.transform).transform;
        pvp.GridLayoutGroup = pvp.Con.gameObject.AddComponent<GridLayoutGroup>();
        // The 600-wide cell matches the i * 600 x offset given to each card below.
        pvp.GridLayoutGroup.cellSize = new Vector2(600, 900);
        // One card per entry in ReadPvpStageList, named from Level1, while the offsets start at 0;
        // an empty list gives no cards.
        for (int i = 0; i < MonoSingleton<GameManager>.Instance.ReadPvpStageList.Count; i++)
        {
            ItemStsus item = Child<ItemStsus>("Level" + (i + 1), pvp.Con, new Vector3(i * 600, 0));
            Filler.Fill(item);
            Child<Image>("OpenGame", item.transform);
            Child<Image>("Abs", item.transform);
        }
        pvp.G = Child("G", levels);
        pvp.L = Child("L", levels);
        pvp.G.AddComponent<CanvasGroup>();
        pvp.L.AddComponent<CanvasGroup>();
        pvp.VSPanel = Child("VSPanel", pvp.transform);
        Hide(pvp.VSPanel.transform);
        Filler.Fill(pvp, pvp.VSPanel.transform, "PlayerName", "NpcName", "playerIcon", "playerScore", "NpcScore", "PlyerAwared", "NpcAwared", "MaxAwared", "rect", "VSShowClose");
        // rect is used as a parent, so the five 200x200 opponent faces each hold a PIcon image.
        for (int i = 0; i < 5; i++)
        {
            Transform face = Child("Opponent" + i, pvp.rect).transform;
            Size(face, 200, 200);
            Child<Image>("PIcon", face);
        }
        pvp.PvpHintCon = Child("PvpHintCon", pvp.transform).transform;
        Filler.Fill(pvp, pvp.PvpHintCon, "PvpCloseHint", "ClosePanelText");
        // These two exist only after the Fill call above, so they are hidden after it.
        Hide(pvp.PvpCloseHint, pvp.ClosePanelText);
        Filler.Fill(pvp);
        return pvp.gameObject;
    }

    /// <summary>
    /// A level: the player with camera and bow rig, a target and a far wall ahead (+z), the HUD.
    /// </summary>
    static void Level()
    {
        // The GameManager singleton supplies the bows, the arrow data and the pattern that shape
        // this level.
        GameManager game = MonoSingleton<GameManager>.Instance;
        GameObject player = Root("Player");
        player.AddComponent<Animator>();
        player.AddComponent<CharacterControl>();
        Camera camera = Child<Camera>("FirstPersonCamera", player.transform, new Vector3(0, 1.6f, 0));
        GameObject aim = Child("TargetPoint", camera.transform);

        GameObject target = Root("Target");
        target.tag = "Target";
        // With the player at the origin, the target stands 30 ahead and the wall 80 ahead, both at
        // the camera's height of 1.6.
        target.transform.position = new Vector3(0, 1.6f, 30);
        target.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.2f);
        GameObject wall = Root("FarWall");
        wall.tag = "Far";
        wall.transform.position = new Vector3(0, 1.6f, 80);
        wall.AddComponent<BoxCollider>().size = new Vector3(400, 200, 1);
        LevelManangr level = Root("Level").AddComponent<LevelManangr>();
        level.HighMarkDots = Dots(target.transform, "HighMark", 0f, 0.1f, 0.2f);
        level.LowGradeDots = Dots(target.transform, "LowGrade", 0.85f, 0.7f, 0.55f);
        // The chain adds a Camera and a RobotCameraController to one root and then places that
        // root at (4, 2, -3).
        Root("RobotCamera").AddComponent<Camera>().gameObject.AddComponent<RobotCameraController>().transform.position = new Vector3(4, 2, -3);
        // Build's loop keeps this root inactive, so the ParadropMananger added to it below does
        // not start with the scene.
        GameObject paradrop = Root("Paradrop");
        paradrop.transform.position = new Vector3(6, 20, 30);
        Camera uiCamera = Root("UICamera").AddComponent<Camera>();
        Transform canvas = Canvas();

        // The rig hangs under the first-person camera, so it follows the camera's view.
        ArrowController rig = Child<ArrowController>("Bow", camera.transform, new Vector3(0.2f, -0.3f, 0.5f));
        Child("exit", rig.transform, new Vector3(0, 0, -0.3f));
        // Each bow and each arrow model gets a hidden child named after it, in the order the lists
        // hold them.
        foreach (Bow bow in game.bows)
        {
            Hide(Child(bow.BowName, rig.transform).transform);
        }
        rig.arrowAni = Child("arrowAni", rig.transform).transform;
        Transform models = Child("Item", rig.arrowAni).transform;
        foreach (ArrowData arrow in game.arrowDatas)
        {
            Hide(Child(arrow.ArrowName, models).transform);
        }
        // Prefabs.Arrow returns both arrows already inactive.
        rig.Arrow = Prefabs.Arrow("Arrow", rig.transform);
        rig.RobotArrow = Prefabs.Arrow("RobotArrow", rig.transform);
        Child("Item", Child("LocalArrow", rig.RobotArrow.transform).transform);
        rig.NewArrow = rig.Arrow; // replaced by a copy in Start
        rig.CharactorCamera = camera;
        rig.CharactorObj = player;
        rig.TargetPoint = aim;
        rig.UICamera = uiCamera;
        rig.UICanvas = canvas.gameObject;
        rig.StartPosObj = Child("StartPosObj", canvas);
        rig.LastPosObj = Child("LastPosObj", canvas);
        rig.ParadropMananger = paradrop.AddComponent<ParadropMananger>();
        // camear holds a Transform, so the camera object is hidden through that Transform.
        rig.camear = Child<Camera>("SideCamera", rig.transform).transform;
        Hide(rig.camear);
        rig.Startpos = Root("Robot").transform;
        rig.Startpos.position = new Vector3(3, 1.6f, 0);
        // Runs after the direct assignments, so it fills only the rig fields that are still unset.
        Filler.Fill(rig);

        UIStatusView view = Child<UIStatusView>("UIStatusView", canvas);
        Size(view, Screen.width, Screen.height);
        view.gameObject.AddComponent<UIStatusViewController>();
        StatusView(view, camera, player.transform);
        view.UiCamear = uiCamera;
        view.CanvasTran = (RectTransform)canvas;

        RedDotMananger dot = Child<RedDotMananger>("RedDot", canvas);
        Filler.Fill(dot);
        // Only the First pattern gets the tutorial, and it starts active because a parent is
        // given.
        if (game.GamePattern == GamEnum.GamePattern.First)
        {
            Prefabs.View("TutorialView", typeof(UITutorialView), canvas);
        }
        Common(canvas);
    }

    static Transform[] Dots(Transform target, string name, params float[] offsets)
    {
        Transform[] dots = new Transform[offsets.Length];
        for (int i = 0; i < dots.Length; i++)
        {
            // Even-indexed dots sit on the target's centre line, and odd-indexed ones are raised
            // by half their x offset; z = -0.1 puts each dot just in front of the target, toward
            // the player. LowGrade 0.85, 0.7, 0.55 gives (0.85, 0), (0.7, 0.35), (0.55, 0).
            dots[i] = Child(name + i, target, new Vector3(offsets[i], i % 2 == 0 ? 0 : offsets[i] / 2, -0.1f)).transform;
        }
        return dots;
    }

    /// <summary>
    /// The HUD: panels that the view switches on by pattern, holding their own buttons and texts.
    /// </summary>
    static void StatusView(UIStatusView view, Camera camera, Transform player)
    {
        Transform t = view.transform;
        Child("Views", t);
        view.CharactorCamera = camera.gameObject;
        view.nowCamera = camera;
        view.InitCameraPool = new GameObject[2];
        view.CameraPool = new Camera[2];
        // Two pairs of hidden cameras sit under the player: InitCamera0 at (-3, 5, -12) and
        // InitCamera1 at (3, 5, -12), then ViewCamera0 at (8, 3, 20) and ViewCamera1 at (8, 3,
        // 25).
        for (int i = 0; i < 2; i++)
        {
            view.InitCameraPool[i] = Child<Camera>("InitCamera" + i, player, new Vector3(i * 6 - 3, 5, -12)).gameObject;
            view.CameraPool[i] = Child<Camera>("ViewCamera" + i, player, new Vector3(8, 3, 20 + i * 5));
            Hide(view.InitCameraPool[i].transform, view.CameraPool[i]);
        }
        view.TitleObj = Child("TitleObj", t);
        Filler.Fill(view, view.TitleObj.transform, "text_Stage", "text_NowScore", "text_TargetScore", "TitleBg", "Countonnwan", "btn_Pause");
        view.CommonObj = Child("CommonObj", t);
        Filler.Fill(view, view.CommonObj.transform, "CommonPanel");
        // CommonPanel is filled under CommonObj first, then used as the parent for its own
        // sliders, images and text.
        Filler.Fill(view, view.CommonPanel, "slider_Score", "slider_ScoreBg", "image_Gold", "image_Sliver", "image_Copper", "image_Light", "text_LowPoint");
        Size(view.slider_Score, 610, 40);
        Transform arrows = Child("Arrows", view.CommonPanel).transform;
        view.ArrowList = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            view.ArrowList.Add(Child<Image>("Arrow" + i, arrows).gameObject);
        }
        Filler.Fill(view, t, "StopPage", "AdsPage", "TimeUI", "PvpTimePanel", "ClassicPanel", "ArrowPoolCon", "EmojiKuang", "EmojiShowBg", "OppoEmojiShowBg", "m_windPowerUi");
        Filler.Fill(view, view.StopPage.transform, "btn_Back", "btn_SelectPage", "btn_Music", "btn_Sound");
        Filler.Fill(view, view.AdsPage.transform, "btn_AdsButton", "btn_CancelAds");
        Filler.Fill(view, view.TimeUI.transform, "ClockSlider", "timeText");
        // PvpTimePanel, StarPool and NpcStartPool must already exist from the Fill call on t at
        // 775.
        Filler.Fill(view, view.PvpTimePanel, "PlayerPVPScore", "NpcScore", "DoubleHitCountText", "PlayerName", "NpcName", "Slider", "PlayerIcon", "NpcIcon", "DoubleHintImage", "ComboTips");
        Filler.Fill(view, view.ClassicPanel.transform, "StarPool", "NpcStartPool", "YouWinPage", "YouLosePage", "FlyCup", "YourRound", "NpcRound");
        Filler.Fill(view, view.YourRound.transform, "YourNumRoundText");
        Filler.Fill(view, view.NpcRound.transform, "NpcNumRoundText");
        view.ArrowPool = new List<Image>();
        for (int i = 0; i < 5; i++)
        {
            view.ArrowPool.Add(Child<Image>("Quiver" + i, view.ArrowPoolCon.transform));
        }
        for (int i = 0; i < 6; i++)
        {
            // Indices 0 to 2 go into StarPool and 3 to 5 into NpcStartPool, so each pool holds
            // Cup0 to Cup2, all grey.
            Child<Image>("Cup" + i % 3, (i < 3 ? view.StarPool : view.NpcStartPool).transform).color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        for (int i = 0; i < 6; i++)
        {
            ((Button)Filler.Make(typeof(Button), "Emoji" + i, view.EmojiKuang.transform)).GetComponent<Image>().sprite = Resources.Load<Sprite>("Emoji" + i);
        }
        Child<Image>("Emoji", view.EmojiShowBg.transform);
        Child<Image>("Emoji", view.OppoEmojiShowBg.transform);
        view.m_windpowerCanvasGroup = view.m_windPowerUi.AddComponent<CanvasGroup>();
        Filler.Fill(view, view.m_windPowerUi.transform, "m_windPoweImage", "m_windPoweSize", "text_windConsume");
        view.windPosObj = Child("windPosObj", t, new Vector3(-400, 700));
        // Created directly under the name CancelButton, not the field name, and placed at (0,
        // -700), so the final Fill skips it.
        view.btn_Cancel = (Button)Filler.Make(typeof(Button), "CancelButton", t);
        view.btn_Cancel.transform.localPosition = new Vector3(0, -700);
        Size(view.btn_Cancel, 200, 200);
        Filler.Fill(view);
        // This must follow the final Fill: btn_Emoji, FlashPage and HintPanel exist only after
        // that call.
        Hide(view.StopPage.transform, view.AdsPage.transform, view.CommonPanel, view.TimeUI.transform, view.PvpTimePanel, view.ClassicPanel.transform, view.ArrowPoolCon.transform,
            view.EmojiKuang.transform, view.EmojiShowBg.transform, view.OppoEmojiShowBg.transform, view.YouWinPage.transform, view.YouLosePage.transform, view.FlyCup.transform,
            view.YourRound.transform, view.NpcRound.transform, view.ComboTips.transform, view.m_windPowerUi.transform, view.btn_Cancel, view.btn_Emoji, view.FlashPage,
            view.image_Light, view.HintPanel.transform);
    }
}
