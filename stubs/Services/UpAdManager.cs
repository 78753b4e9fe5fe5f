// Stand-in for the ad network: there are no ads here, so a reward ad counts as watched at once
// and its reward goes to the ad asked for by GameManager.WhichAd.
using UnityEngine;

/// <summary>
/// 广告（替身）：激励广告立刻算看完并发奖励
/// </summary>
public class UpAdManager
{
    public static readonly UpAdManager Instance = new UpAdManager();

    /// <summary>看激励广告：1复活（RecoverGame），2对战入场（PvpAds），3得100金币（FreshCoinsShow）</summary>
    public void ShowRewardAd()
    {
        int ad = MonoSingleton<GameManager>.Instance.WhichAd;
        Debug.Log("Ad: reward ad " + ad + " watched");
        switch (ad)
        {
            case 1:
                MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>().RecoverGame();
                break;
            case 2:
                MonoSingleton<GameManager>.Instance.PvpAds = true;
                break;
            case 3:
                MonoSingleton<UIManager>.Instance.GetUI<UISelectView>().FreshCoinsShow(100);
                break;
        }
    }

    public void HideBannerAd()
    {
        Debug.Log("Ad: banner hidden");
    }
}
