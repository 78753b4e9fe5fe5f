/*
 * Drives the main stage-select screen: it shows the player's currencies and avatar, builds the
 * vertical stage list, and routes every button click to an OrderCallback that other code assigns.
 * Start wires the listeners, fills the scroll list through InfoInit, opens the ranking panel if a
 * reset is pending, and starts a coroutine chain that waits for GameManager's server time before
 * it may open the subscription and daily-reward views. Gold and diamond changes go through
 * FreshCoinsShow and FreshDiamondShow, which clamp at zero, write SaveData, and tween the
 * displayed number. The field index and DOShakeTween are shared by the looping shake of the
 * mission button, which Mission and OnDestroy kill.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UISelectView : UIBase
{
    public Image Avatar;
    public Text PlayerName;
    public Text Gold;
    public Text PlayerTalent;
    public Text PlayerDiamond;
    public GameObject AvatarBg;
    /// <summary>
    /// Overwritten in Start with AvatarBg's local position, so any value set in the inspector is
    /// lost.
    /// </summary>
    public Vector3 AvatarBgVec;


    public Text TipsText;

    private Image avatar;


    public GameObject SurePage;


    public Text text_GoldScore;
    public Text text_SliverScore;
    public Text text_CopperScore;

    public Text text_Score1;
    public Text text_Score2;
    public Text text_Score3;


    public Text text_Stage;

    public GameObject BgScrollView;
    public GameObject Content;
    public List<GameObject> ItemPool;
    public List<Button> ButtonPool;
    /// <summary>
    /// Taken from BgScrollView in InfoInit; it creates the stage items that are then collected into
    /// ItemPool and ButtonPool.
    /// </summary>
    ScrollList scrollList;

    public Button[] BoxButton;
    public Button btn_Setting;
    public Button btn_Setting2;
    public Button btn_Pvp;

    public Button btn_Equip;
    public Button btn_Chart;
    public Button btn_Shop;
    public Button btn_TipsClose;
    public Button btn_SureClose;
    public Button btn_Play;
    public Button btn_Select;
    public Button btn_GoldAd;
    public Button btn_Mission;
    public Button btn_DiamondAdd;
    public Button btn_Daily;
    public Button btn_VIP;

    public Image GoldLight;
    public Image SliverLight;
    public Image CopperLight;

    public Image GoldBgImage;
    public Image SliverBgImage;
    public Image CopperBgImage;
    public Image GoldImage;
    public Image SliverImage;
    public Image CopperImage;


    public Image NowAvatar;

    public CanvasGroup TaskHitRedDot;





    public Image[] AwardPage = new Image[3];

    public Image[] AwardPageCoin = new Image[3];

    /// <summary>
    /// Each of these delegates is invoked directly by a button handler, so it must be assigned
    /// before its button can be clicked; invoking an unassigned delegate throws.
    /// </summary>
    public OrderCallback OnClickPvp;
    public OrderCallback OnClickSetting;
    public OrderCallback OnClickEquip;
    public OrderCallback OnClickChart;
    public OrderCallback OnClickShop;
    public OrderCallback OnClickCloseTips;
    public OrderCallback OnClickSelectStage;
    public OrderCallback OnClickCloseSure;
    public OrderCallback OnClickPlay;
    public OrderCallback OnClickGoldAd;
    public OrderCallback OnClickMission;
    public OrderCallback OnClickChangePage;
    public OrderCallback OnClickDiamondAdd;
    public OrderCallback OnClickDaily;
    public OrderCallback OnClickVip;


    public Sprite BlueTarget;
    public Sprite RedTarget;


    public Button OpenPvP;
    public GameObject PvpPanel;
    MessageCentre.MessUpdate messUpdate;
    /// <summary>
    /// Holds whichever step of the mission-button shake is running, because each step replaces it;
    /// killing it stops the loop at that step.
    /// </summary>
    Tween DOShakeTween;
     /// <summary>
     /// Counts completed left-right swings in DoShakeRotate; the index parameters of IconSet and
     /// TaskHit hide this field inside those methods.
     /// </summary>
     int index;
    /// <summary>
    /// Only a tween target; DoShakeRotate animates it purely to get a five-second delay.
    /// </summary>
    float StopTime;

    Vector2 avatarSize;
    private float aaa = 1686.3f;
    
    Tween GoldAniTween, DimAniTween;
    /// <summary>
    /// Duration of the gold counting tween, set by FreshCoinsShow before each tween starts.
    /// </summary>
    float countTime;

    public GameObject NewTipsPage;
    public Text text_TipsLevel;
    public Text text_TipsGold;
    public Text text_TipsTalent;
    public Button btn_TipsGet;
    /// <summary>
    /// Accumulated by ComputeOldLevel and paid into SaveData by TipsGet.
    /// </summary>
    private int tipsGold = 0, tipsTalent = 0;
    public InputField InputField;
    public Button inputbutton;

    public Text text_GoldAward;
    public Text text_SliverAward;
    public Text text_CopperAward;
    public Text text_Point;
    public Text text_AddPoint;

    public Sprite EquipmentClick;
    public Sprite ChallengeClick;
    public Sprite ShoppingClick;
    public Sprite EquipmentInitSprite;
    public Sprite ChallengeInitSprite;
    public Sprite ShoppingInitSprite;
    public GameObject m_Bottom;

    private TimeSpan last;
    private TimeSpan now;

    void Start()
    {
        InputField.gameObject.SetActive(false);
        btn_VIP.gameObject.SetActive(false);
        TaskMananger.PvpType = GamEnum.PvpType.One;
        MonoSingleton<UIManager>.Instance.AddMainPanel(gameObject);
        MonoSingleton<UIManager>.Instance.StickTran(transform.GetChild(0));
        btn_Setting.onClick.AddListener(SettingFunc);
        btn_Setting2.onClick.AddListener(SettingFunc);
        btn_Pvp.onClick.AddListener(PvpFunc);
        btn_Equip.onClick.AddListener(EquipFunc);
        btn_Chart.onClick.AddListener(ChartFunc);
        btn_Shop.onClick.AddListener(ShopFunc);
        btn_SureClose.onClick.AddListener(CloseSurePage);
        btn_GoldAd.onClick.AddListener(GoldAd);
        btn_Mission.onClick.AddListener(Mission);
        btn_DiamondAdd.onClick.AddListener(diamondAd);
        btn_Daily.onClick.AddListener(Daily);
        btn_VIP.onClick.AddListener(VIP);
        SurePage.GetComponent<Button>().onClick.AddListener(() => CloseSurePage());
        btn_Select.onClick.AddListener(ChangePage);
        btn_Play.onClick.AddListener(PlayGame);
        // Must be found before InfoInit runs, because InfoInit collects the stage items from
        // Content's children.
        Content = BgScrollView.transform.Find("Viewport/Content").gameObject;
        avatarSize = NowAvatar.GetComponent<RectTransform>().sizeDelta;
        stageRewards = MonoSingleton<GameManager>.Instance.ReadStageRewardList;
        // Assigned before InfoInit, since SetAvatar and InfoInit both write to this image.
        avatar = AvatarBg.transform.GetChild(0).GetComponent<Image>();
        AvatarBgVec = AvatarBg.transform.localPosition;
        InfoInit();
        MonoSingleton<AudioManager>.Instance.ChangeBgm(AudioType.new主界面音乐,true);
        // Runs after InfoInit, so PvpFunc's IconSet(2) applies to a list that is already built;
        // IconSet(2) below then selects the challenge tab either way.
        PvpResetPanelOpen();
        MessageRegister();
        IconSet(2);
        TaskHit(1);
        ShowDailyPage();
        // The flag makes these two log calls happen once per save, not once per visit to this
        // screen.
        if (!SaveData.Instance.EnterSelectList)
        {
            MonoSingleton<GameManager>.Instance.LogEnterLevelList();
            MonoSingleton<LogServerManager>.Instance.LogEnterSelect();
            SaveData.Instance.EnterSelectList = true;
        }
    }


    /// <summary>
    /// 是否显示排行榜
    /// </summary>
    public void PvpResetPanelOpen()
    {
        if (PvpMananger.Get().PvpReset)
        {
            PvpFunc();
        }
    }


    /// <summary>
    /// Index 1, 2 and 3 select the equipment, challenge and shop tab sprites. The stage list is
    /// shown only for 2, UIShoppingView only for 1 and UIMoneyView only for 3. Any other value
    /// deselects all three tabs and hides the list and both views.
    /// </summary>
    public void IconSet(int index  )
    {
        
        btn_Equip.GetComponent<Image>().sprite = index == 1 ? EquipmentClick : EquipmentInitSprite;
        btn_Select.GetComponent<Image>().sprite = index == 2 ? ChallengeClick : ChallengeInitSprite;
        btn_Shop.GetComponent<Image>().sprite = index == 3 ? ShoppingClick : ShoppingInitSprite;
        BgScrollView.SetActive(index == 2);

        if (MonoSingleton<UIManager>.Instance.GetUI<UIShoppingView>())
        {
            var panel = MonoSingleton<UIManager>.Instance.GetUI<UIShoppingView>().gameObject;
            MonoSingleton<UIManager>.Instance.GetUI<UIShoppingView>().gameObject.SetActive(index == 1);
            if (index == 1)
            {
                // Moving the shown view to sibling index 3 controls where it draws among the other
                // children of the same parent.
                panel.transform.SetSiblingIndex(3);
            }
        }
        if (MonoSingleton<UIManager>.Instance.GetUI<UIMoneyView>())
        {
            var panel = MonoSingleton<UIManager>.Instance.GetUI<UIMoneyView>().gameObject;
            MonoSingleton<UIManager>.Instance.GetUI<UIMoneyView>().gameObject.SetActive(index == 3);
            if (index == 3)
            {
                panel.transform.SetSiblingIndex(3);
            }
        }
    }
    
    void EnterPVP()
    {
        MonoSingleton<GameManager>.Instance.GamePattern = GamEnum.GamePattern.Pvp;
        OnClickSelectStage();
    }
    
    //开排行榜
    void PvpFunc()
    {
        MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Click);
        PvpPanel.SetActive(true);
        MonoSingleton<UIManager>.Instance.AddMainPanel(PvpPanel);
        IconSet(2);
    }
    
    public void MessageRegister()
    {
        // The delegate built by OpenPvpPanel is stored under this key; OnDestroy removes the key
        // again.
        MessageCentre.AddMessage(GameDefines.PvpResetPanelLoad, OpenPvpPanel());
    }

    public MessageCentre.MessUpdate OpenPvpPanel()
    {
        // The delegate is kept in messUpdate and always returns true after opening the ranking
        // panel.
        messUpdate = delegate
        {
            PvpFunc();
            return true;
        };
        return messUpdate;
    }

    void SettingFunc()
    {
        OnClickSetting();
    }

    void EquipFunc()
    {
        OnClickEquip();
    }

    void ChartFunc()
    {
        OnClickChart();
    }

    void ShopFunc()
    {
        OnClickShop();
    }


    void CloseTips()
    {
        OnClickCloseTips();
    }

    
    void SelectStage()
    {
        OnClickSelectStage();
    }

    void CloseSurePage()
    {
        OnClickCloseSure();
    }

    void PlayGame()
    {
        OnClickPlay();
    }
    
    void GoldAd()
    {
        OnClickGoldAd();
    }

    void ChangePage()
    {
        OnClickChangePage();
    }
    void VIP()
    {
        OnClickVip();
    }
    void Mission()
    {
        // The shake is stopped and the rotation reset before the callback, so the button does not
        // stay tilted at the angle it had when the tween was killed.
        if (DOShakeTween != null)
            DOShakeTween.Kill();
        btn_Mission.transform.localEulerAngles = Vector3.zero;
        OnClickMission();
    }

    void diamondAd()
    {
        OnClickDiamondAdd();
    }
    
    void Daily()
    {
        OnClickDaily();
    }

    void TipsGet()
    {
        // Adds the totals ComputeOldLevel summed into SaveData. FreshCoinsShow is then called with
        // count 0, so it only refreshes the text and plays the non-quiet GoldView effect with 0.
        SaveData.Instance.PlayerGold += tipsGold;
        SaveData.Instance.PlayerSkill += tipsTalent;
        FreshCoinsShow();
        NewTipsPage.SetActive(false);
        // The flag is set after the payout, once the popup has been hidden.
        SaveData.Instance.OldCoinsAdd = 1;
    }

    private List<StageReward> stageRewards;

    void InfoInit()
    {
        Gold.text = SaveData.Instance.PlayerGold.ToString();
        PlayerTalent.text = SaveData.Instance.PlayerSkill.ToString();
        PlayerDiamond.text = SaveData.Instance.PlayerDiamond.ToString();
        // SetAvatar(1) also sets the name. The line after it repeats the icon load that SetAvatar
        // already made.
        SetAvatar(1);
        avatar.sprite = Resources.Load<Sprite>("UiIcon/" + SaveData.Instance.PlayerIcon);
        scrollList = BgScrollView.GetComponent<ScrollList>();
        scrollList.SetArrangement(ScrollList.Arrangement.Vertical);
        scrollList.SetHorizontal(0);
        scrollList.SetVertical(0);
        scrollList.MaxPerLine = 1;

        GameObject itemPrefab = Resources.Load<GameObject>("Prefabs/Item/Item");
        scrollList.Child = itemPrefab;
        scrollList.ViewPort = BgScrollView.GetComponent<RectTransform>().sizeDelta;
        scrollList.setBig = 1920;

        // Stages are grouped 15 per list item, rounded up. For NowLevel 31, 31/15 = 2 with
        // remainder 1, so layer becomes 3 and the list scrolls to item 2 at offset 2 × item height
        // with target 1. For NowLevel 30 the remainder is 0, layer stays 2, and it scrolls to item
        // 1 with target 0.
        int layer = SaveData.Instance.NowLevel / 15;
        int target = SaveData.Instance.NowLevel % 15;
        layer = target == 0 ? layer : layer + 1;
        scrollList.ChildCount = 24;
        scrollList.SetDetalPos(layer - 1,
            new Vector2(0,
                scrollList.Child.transform.GetComponent<RectTransform>().sizeDelta.y * (layer - 1)),target);
        
        
        // ItemPool is indexed by i, so this loop relies on ItemPool holding only the Content
        // children added here. Every button under each item gets the same SelectStage handler.
        for(int i = 0; i < Content.transform.childCount; i++)
        {
            ItemPool.Add(Content.transform.GetChild(i).gameObject);
            for(int j = 0; j < ItemPool[i].transform.childCount; j++)
            {
                ButtonPool.Add(ItemPool[i].transform.GetChild(j).GetComponent<Button>());
            }
        }
        for(int i=0; i<ButtonPool.Count; i++)
        {
            ButtonPool[i].onClick.AddListener(SelectStage);
        }
    }

    /// <summary>
    /// With index 1, a finished task shows the red dot and starts the shake, and an unfinished task
    /// changes nothing. With index 0, the dot only mirrors the finish state, without shaking. Other
    /// values do nothing.
    /// </summary>
    public void TaskHit(int index = 1)
    {
        var isFinish = TaskMananger.GetIsFinish();
        if (isFinish&&index == 1)
        {
            TaskHitRedDot.alpha = 1;
            DoShakeRotate();
        }

        if (index == 0)
        {
            TaskHitRedDot.alpha = isFinish ? 1 : 0;
        }
    }

    /// <summary>
    /// One cycle swings to +20° and then to -20° over 0.5 s each, and increments index. On the
    /// fourth cycle (index 3) the back swing ends at 0° instead. After that index resets to 0, a
    /// five-second dummy tween on StopTime acts as a pause, and the loop starts again.
    /// </summary>
    public void DoShakeRotate()
    {
        DOShakeTween=   btn_Mission.transform.DORotate(new Vector3(0, 0, 20), 0.5f).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                DOShakeTween= btn_Mission.transform.DORotate(new Vector3(0, 0, index == 3 ? 0 : -20), 0.5f).SetEase(Ease.InOutSine).OnComplete(() =>
                {
                    index++;
                    if (index < 4)
                        DoShakeRotate();
                    else
                    {
                        index = 0;
                        // StopTime reaches 5 after the first pause, so later pauses tween from 5
                        // to 5, which still takes five seconds.
                        DOShakeTween= DOTween.To(() => StopTime, x => StopTime = x, 5, 5).SetEase(Ease.Linear).OnComplete(() => {DoShakeRotate();});

                    }
                });
            });
    }
   


    public void SetAvatar( int i)
    {
        NowAvatar.sprite = Resources.Load<Sprite>("UiIcon/" + SaveData.Instance.PlayerIcon);
        // Passing 0 refreshes only the avatar images and leaves the name text alone.
        if (i != 0)
            PlayerName.text = SaveData.Instance.PlayerName + "";
        avatar.sprite = NowAvatar.sprite;
    }

    public void SetName(string name)
    {
        PlayerName.text = name;
    }

    /// <summary>
    /// 更新金币数量
    /// </summary>
    public void FreshCoinsShow(int count = 0 ,bool quiet=false)
    {
        

        // A visible change counts up over 3 seconds, a quiet one over 0.5 seconds.
        if (!quiet)
            countTime = 3;
        else
        {
            countTime = 0.5f;
        }

        if (count!=0)
        {
            if (GoldAniTween != null)
                GoldAniTween.Kill();
            int m_count = SaveData.Instance.PlayerGold;
            // The new total is clamped at zero. With 100 gold and count -150 the saved gold
            // becomes 0, and the tween counts from 100 down to 0.
            SaveData.Instance.PlayerGold =SaveData.Instance.PlayerGold + count <=0?0 : SaveData.Instance.PlayerGold + count;
            GoldAniTween = DOTween.To(() => { return m_count; }, ((x) => { m_count = x; }),
                SaveData.Instance.PlayerGold, countTime).SetAutoKill(true).OnComplete(
                () => { Gold.text  = SaveData.Instance.PlayerGold.ToString(); });
            GoldAniTween.OnUpdate(() => { Gold.text = m_count + string.Empty; });

            
        }

        // The text is set to the final value at once. While a tween runs, its OnUpdate overwrites
        // this with the interim count, and OnComplete restores the final value.
        Gold.text = SaveData.Instance.PlayerGold.ToString();
        
        if(quiet==false)
        {
            // The non-quiet path shows GoldView with the change and pulses the gold text. Unlike
            // the tween, it runs even when count is 0.
            MonoSingleton<UIManager>.Instance.ShowUI("GoldView");
            MonoSingleton<UIManager>.Instance.GetUI<UIGoldView>().StartEffect(count);
            StartCoroutine(SetTextEffect(Gold));
        }
    }

    /// <summary>
    /// 更新钻石数量
    /// </summary>
    public void FreshDiamondShow(int count = 0,bool quiet= false)
    {
        if (count!=0)
        {
            if (DimAniTween != null)
                DimAniTween.Kill();
            
            int m_count = SaveData.Instance.PlayerDiamond;
            SaveData.Instance.PlayerDiamond =SaveData.Instance.PlayerDiamond + count <=0?0 : SaveData.Instance.PlayerDiamond + count;
            DimAniTween = DOTween.To(() => { return m_count; }, ((x) => { m_count = x; }),
                SaveData.Instance.PlayerDiamond, 0.5f).SetAutoKill(true).OnComplete(
                () => { PlayerDiamond.text = SaveData.Instance.PlayerDiamond.ToString(); });
            DimAniTween.OnUpdate(() => { PlayerDiamond.text = m_count + string.Empty; });
        }

        PlayerDiamond.text = SaveData.Instance.PlayerDiamond.ToString();

        if(quiet==false)
        {
            MonoSingleton<UIManager>.Instance.ShowUI("GoldView");
            MonoSingleton<UIManager>.Instance.GetUI<UIGoldView>().StartEffect(count, 1);
            StartCoroutine(SetTextEffect(PlayerDiamond));
        }
    }
    /// <summary>
    /// 显示天赋点数量
    /// </summary>
    public void FreshTalentShow()
    {
        PlayerTalent.text =SaveData.Instance.PlayerSkill.ToString();
        StartCoroutine(SetTextEffect(PlayerTalent)); 
    }

    /// <summary>
    /// After a 1.5 s delay, the text grows to 1.5× and back twice, 0.25 s per step, so the effect
    /// lasts 2.5 s in total.
    /// </summary>
    IEnumerator SetTextEffect(Text text)
    {
        
        yield return new WaitForSeconds(1.5f);
        text.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.25f).OnComplete(() =>
        {
            text.transform.DOScale(Vector3.one, 0.25f).OnComplete(() =>
            {
                text.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.25f).OnComplete(() =>
                {
                    text.transform.DOScale(Vector3.one, 0.25f);
                });
            });
        });
    }


    public void StartIenumInitEffect()
    {
        StartCoroutine(InitEffect());
    }

    /// <summary>
    /// StopAllCoroutines stops every coroutine on this component, including the daily-page wait
    /// chain and any running text pulse, not just InitEffect.
    /// </summary>
    public void StopInitEffect()
    {
        StopAllCoroutines();
    }
    /// <summary>
    /// Fades the medal lights, medal images, backgrounds, scores and awards in with 0.08 s between
    /// steps. SurePage's button stays non-interactable until the last step, so closing the page
    /// mid-sequence is blocked; if the coroutine is stopped early, the button is not re-enabled.
    /// </summary>
    IEnumerator InitEffect()
    {
        SurePage.GetComponent<Button>().interactable = false;
        GoldLight.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        SliverLight.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        CopperLight.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        GoldImage.DOFade(1, 0.4f).SetUpdate(false);
        GoldImage.transform.DOScale(Vector3.one, 0.4f).SetUpdate(false).SetEase(Ease.OutBounce);
        yield return new WaitForSeconds(0.08f);
        SliverImage.DOFade(1, 0.4f).SetUpdate(false);
        SliverImage.transform.DOScale(Vector3.one, 0.4f).SetUpdate(false).SetEase(Ease.OutBounce);
        yield return new WaitForSeconds(0.08f);
        CopperImage.DOFade(1, 0.4f).SetUpdate(false);
        CopperImage.transform.DOScale(Vector3.one, 0.4f).SetUpdate(false).SetEase(Ease.OutBounce);
        yield return new WaitForSeconds(0.08f);
        GoldBgImage.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        SliverBgImage.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        CopperBgImage.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);

        text_GoldScore.DOFade(1, 0.4f).SetUpdate(false);
        text_Score1.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        text_SliverScore.DOFade(1, 0.4f).SetUpdate(false);
        text_Score2.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        text_CopperScore.DOFade(1, 0.4f).SetUpdate(false);
        text_Score3.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);

        AwardPage[0].DOFade(1, 0.4f).SetUpdate(false);
        text_GoldAward.DOFade(1, 0.4f).SetUpdate(false);
        AwardPageCoin[0].DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        AwardPage[1].DOFade(1, 0.4f).SetUpdate(false);
        text_SliverAward.DOFade(1, 0.4f).SetUpdate(false);
        AwardPageCoin[1].DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        AwardPage[2].DOFade(1, 0.4f).SetUpdate(false);
        text_CopperAward.DOFade(1, 0.4f).SetUpdate(false);
        AwardPageCoin[2].DOFade(1, 0.4f).SetUpdate(false);
        text_Point.DOFade(1, 0.4f).SetUpdate(false);
        text_AddPoint.DOFade(1, 0.4f).SetUpdate(false);
        TipsText.DOFade(1, 0.4f).SetUpdate(false);
        yield return new WaitForSeconds(0.08f);
        btn_Play.interactable = true;
        btn_Play.GetComponent<Image>().DOFade(1, 0.4f).SetUpdate(false);
        SurePage.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Loops over the first NowLevel - 1 stages. Medal 1, 2 or 3 adds that stage's Gold, Sliver or
    /// Copper reward, any other medal adds no gold, and every stage adds its Skill. For NowLevel 3
    /// with medals [1, 3], gold = rewards[0].Gold + rewards[1].Copper. The sums add to the existing
    /// field values, and each call adds another TipsGet listener.
    /// </summary>
    void ComputeOldLevel()
    {
        var rewards=MonoSingleton<GameManager>.Instance.ReadStageRewardList;
        for (int i = 0; i < SaveData.Instance.NowLevel-1; i++)
        {
            int medal = SaveData.Instance.LevelMedal[i];
            if (medal == 1)
            {
                tipsGold += rewards[i].Gold;
            }
            else if (medal == 2)
            {
                tipsGold += rewards[i].Sliver;
            }
            else if (medal == 3)
            {
                tipsGold += rewards[i].Copper;
            }

            tipsTalent += rewards[i].Skill;
        }

        text_TipsGold.text = tipsGold.ToString();
        text_TipsLevel.text = (SaveData.Instance.NowLevel - 1).ToString();
        text_TipsTalent.text = tipsTalent.ToString();
        btn_TipsGet.onClick.AddListener(TipsGet);
        NewTipsPage.SetActive(true);
    }
    private void ShowDailyPage()
    {
        MonoSingleton<GameManager>.Instance.GetNowTime();
        // Started by name so that waitToClose and the coroutine itself can stop it by name with
        // StopCoroutine.
        StartCoroutine("waitToOpenDaily");
    }

    IEnumerator waitToOpenDaily()
    {
        // Starts a 15 s timeout. If the server time flags do not arrive in time, waitToClose stops
        // this coroutine and no daily popup is shown.
        StartCoroutine("waitToClose");
        yield return new WaitUntil(() => MonoSingleton<GameManager>.Instance.isGet == true && MonoSingleton<GameManager>.Instance.CanGetTime == true);
        // Both flags are cleared after being read, so a later wait needs GameManager to set them
        // again.
        MonoSingleton<GameManager>.Instance.isGet = false;
        MonoSingleton<GameManager>.Instance.CanGetTime = false;
        StopCoroutine("waitToClose");
        now = new TimeSpan(MonoSingleton<GameManager>.Instance.nowTime.Ticks);
        last = new TimeSpan(SaveData.Instance.DailyGetTime.Ticks);
        // Seconds since the last daily claim, taken from the GameManager time and the saved
        // DailyGetTime.
        var time = (now - last).TotalSeconds;
        

        if(SaveData.Instance.HasBuySubscrip)
        {
            // For subscribers whose SubsGetTime falls on an earlier day of the year, or an earlier
            // year, the subscription view is offered, but only from 12:00 on in the fetched time.
            // An existing view is switched with OutlookToSure(false); otherwise one is created.
            if(SaveData.Instance.SubsGetTime.DayOfYear < MonoSingleton<GameManager>.Instance.nowTime.DayOfYear || SaveData.Instance.SubsGetTime.Year < MonoSingleton<GameManager>.Instance.nowTime.Year)
            {
                if(MonoSingleton<GameManager>.Instance.nowTime.Hour >= 12)
                {
                    if(MonoSingleton<UIManager>.Instance.GetUI<UISubscriptionView>())
                        MonoSingleton<UIManager>.Instance.GetUI<UISubscriptionView>().OutlookToSure(false);
                    else MonoSingleton<UIManager>.Instance.ShowUI("SubscriptionView");
                }
            }
        }

        // 86400 seconds is 24 hours. The daily view waits until no subscription view is active,
        // and is not opened a second time if a UIDailyView already exists.
        if (time >= 86400d)
        {
            yield return new WaitUntil(() => GetSubsTrueOrFalse());
            if (MonoSingleton<UIManager>.Instance.GetUI<UIDailyView>()) StopCoroutine("waitToOpenDaily");
            else
                MonoSingleton<UIManager>.Instance.ShowUI("DailyView");
        }
    }

    /// <summary>
    /// Returns true when no subscription view exists or its GameObject is inactive.
    /// </summary>
    bool GetSubsTrueOrFalse()
    {
        if (!MonoSingleton<UIManager>.Instance.GetUI<UISubscriptionView>()) return true;
        return !MonoSingleton<UIManager>.Instance.GetUI<UISubscriptionView>().gameObject.activeSelf;
    }

    IEnumerator waitToClose()
    {
        yield return new WaitForSeconds(15f);
        StopCoroutine("waitToOpenDaily");
    }

    /// <summary>
    /// Removes both message keys, clears the UIManager main-panel list, and kills any shake step in
    /// progress.
    /// </summary>
    private void OnDestroy()
    {
        MessageCentre.RemoveMessage(GameDefines.PvpResetPanelLoad);
        MessageCentre.RemoveMessage("MAINBUTTON");
        MonoSingleton<UIManager>.Instance.ClearMainPanels();
        DOShakeTween?.Kill();
    }
}
