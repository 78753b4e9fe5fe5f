/*
 * Shows either the buy page or the claim page and closes by deactivating itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 订阅（VIP）界面：未订阅时是购买页，订阅者是每日领取页
/// </summary>
public class UISubscriptionView : UIBase
{
    public GameObject BuyPage;
    public GameObject ClaimPage;
    public Button btn_Close;

    void Start()
    {
        btn_Close.onClick.AddListener(() => gameObject.SetActive(false));
        // Start runs after Awake's registration with UIManager. A buyer sees the claim page,
        // anyone else the buy page.
        OutlookToSure(!SaveData.Instance.HasBuySubscrip);
    }

    /// <summary>
    /// 显示界面：buy为true是购买页，false是领取页
    /// </summary>
    public void OutlookToSure(bool buy)
    {
        // Activates the view, so callers can open it with this call alone.
        gameObject.SetActive(true);
        BuyPage.SetActive(buy);
        ClaimPage.SetActive(!buy);
    }
}
