/*
 * Wires the select screen's button callbacks in Awake and runs them with a click sound first. Tab
 * switches the page through IconSet: 1 equip, 2 change page, 3 shop, which diamond add also opens.
 * Open shows a view by its prefab name. SelectStage stores the chosen level and fills the confirm
 * page from the stage and reward tables. It hides that page's graphics so StartIenumInitEffect can
 * bring them in. Play later uses the stored level to set the game pattern and load the loading
 * scene. GoldAd marks the ad as the gold reward before showing it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 选关界面的按钮回调（与UISelectView挂在同一物体上）
/// </summary>
public class UISelectViewController : MonoBehaviour
{
    private UISelectView view;
    private int stage;

    private GameManager Game
    {
        get { return MonoSingleton<GameManager>.Instance; }
    }

    void Awake()
    {
        view = GetComponent<UISelectView>();
        view.OnClickEquip = () => Tab(1);
        view.OnClickChangePage = () => Tab(2);
        view.OnClickShop = () => Tab(3);
        view.OnClickDiamondAdd = () => Tab(3);
        view.OnClickSetting = () => Open("SettingView");
        view.OnClickChart = () => Open("ChartView");
        view.OnClickMission = () => Open("MissionView");
        view.OnClickDaily = () => Open("DailyView");
        view.OnClickVip = () => Open("SubscriptionView");
        view.OnClickSelectStage = SelectStage;
        view.OnClickCloseSure = () =>
        {
            Click();
            view.SurePage.SetActive(false);
        };
        view.OnClickPlay = Play;
        view.OnClickGoldAd = GoldAd;
    }

    void Click()
    {
        MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Click);
    }

    void Tab(int index)
    {
        Click();
        view.IconSet(index);
    }

    void Open(string name)
    {
        Click();
        MonoSingleton<UIManager>.Instance.ShowUI(name);
    }

    /// <summary>
    /// 点了第几个关卡按钮就是第几关；已解锁的关打开确认页并播放出现动画
    /// </summary>
    void SelectStage()
    {
        Click();
        // Works out the level from the clicked button's position in the pool. Example: the third
        // button gives IndexOf 2, so level 3.
        int n = view.ButtonPool.IndexOf(EventSystem.current.currentSelectedGameObject.GetComponent<Button>()) + 1;
        // Levels above the saved progress level leave the page closed.
        if (n > SaveData.Instance.NowLevel)
        {
            return;
        }
        stage = n;
        // Both tables are 0-based, so level n reads row n-1.
        Stage row = Game.ReadStageList[n - 1];
        StageReward reward = Game.ReadStageRewardList[n - 1];
        view.text_Stage.text = n.ToString();
        view.text_GoldScore.text = row.Gold.ToString();
        view.text_SliverScore.text = row.Sliver.ToString();
        view.text_CopperScore.text = row.Copper.ToString();
        view.text_GoldAward.text = reward.Gold.ToString();
        view.text_SliverAward.text = reward.Sliver.ToString();
        view.text_CopperAward.text = reward.Copper.ToString();
        // Example: Skill 2 is shown as +2.
        view.text_AddPoint.text = "+" + reward.Skill;
        // Sets alpha to 0 on every listed graphic. Scale 0 on the three medal images and the
        // disabled play button complete the hidden start state the effect animates from.
        foreach (Graphic graphic in new Graphic[] { view.GoldLight, view.SliverLight, view.CopperLight, view.GoldImage, view.SliverImage, view.CopperImage, view.GoldBgImage, view.SliverBgImage, view.CopperBgImage, view.AwardPage[0], view.AwardPage[1], view.AwardPage[2], view.AwardPageCoin[0], view.AwardPageCoin[1], view.AwardPageCoin[2], view.btn_Play.GetComponent<Image>(), view.text_GoldScore, view.text_SliverScore, view.text_CopperScore, view.text_Score1, view.text_Score2, view.text_Score3, view.text_GoldAward, view.text_SliverAward, view.text_CopperAward, view.text_Point, view.text_AddPoint, view.TipsText })
        {
            Color color = graphic.color;
            color.a = 0;
            graphic.color = color;
        }
        view.GoldImage.transform.localScale = view.SliverImage.transform.localScale = view.CopperImage.transform.localScale = Vector3.zero;
        view.btn_Play.interactable = false;
        view.SurePage.SetActive(true);
        view.StartIenumInitEffect();
    }

    /// <summary>
    /// 进入选中的关：第一关是新手教学
    /// </summary>
    void Play()
    {
        Click();
        Game.NowLevel = stage;
        // Level 1 runs as the First pattern and every other level as Common. That choice decides
        // which AddScore overload Arrow.Fly calls.
        Game.GamePattern = stage == 1 ? GamEnum.GamePattern.First : GamEnum.GamePattern.Common;
        Game.LoadScene("LoadScene");
    }

    /// <summary>
    /// 看广告得金币：奖励由FreshCoinsShow显示
    /// </summary>
    void GoldAd()
    {
        Click();
        // Value 3 marks this reward ad as the gold one.
        Game.WhichAd = 3;
        UpAdManager.Instance.ShowRewardAd();
    }
}
