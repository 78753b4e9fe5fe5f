/*
 * Wires the status screen's buttons in Awake. Pause opens the stop page and sets the time scale to
 * 0; back closes it and restores 1. Leave always restores the time scale before loading a scene,
 * so leaving from the pause page does not start the next scene frozen. Music and sound buttons
 * flip the saved mute flags, then SetIcons swaps the button sprites to match. WatchAds revives
 * subscribers at once; anyone else gets a reward ad tagged as a revive.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 状态界面的按钮回调（与UIStatusView挂在同一物体上）
/// </summary>
public class UIStatusViewController : MonoBehaviour
{
    private UIStatusView view;

    private GameManager Game
    {
        get { return MonoSingleton<GameManager>.Instance; }
    }

    void Awake()
    {
        view = GetComponent<UIStatusView>();
        view.OnClickPause = () => Pause(true);
        view.OnClickBack = () => Pause(false);
        view.OnClickSelect = () => Leave("Select");
        view.OnClickCancel = Click;
        view.OnClickWatchAds = WatchAds;
        // Skipping the revive ad goes straight to the Balance scene.
        view.OnClickCancelAds = () => Leave("Balance");
        view.OnClickMusic = () =>
        {
            SaveData.Instance.MuteBgm = !SaveData.Instance.MuteBgm;
            SetIcons();
        };
        view.OnClickSound = () =>
        {
            SaveData.Instance.MuteEffect = !SaveData.Instance.MuteEffect;
            SetIcons();
        };
        view.OnClickEmoji = () =>
        {
            Click();
            view.EmojiKuang.SetActive(!view.EmojiKuang.activeSelf);
        };
    }

    void Click()
    {
        MonoSingleton<AudioManager>.Instance.PlaySound(AudioType.Click);
    }

    /// <summary>
    /// 暂停（开暂停页）或继续
    /// </summary>
    void Pause(bool pause)
    {
        Click();
        view.StopPage.SetActive(pause);
        if (pause)
        {
            Game.PauseGame();
        }
        else
        {
            Game.StartGame();
        }
    }

    /// <summary>
    /// 离开关卡去scene场景
    /// </summary>
    void Leave(string scene)
    {
        Click();
        // Restores the time scale before the scene load.
        Game.StartGame();
        Game.LoadScene(scene);
    }

    /// <summary>
    /// 看广告复活：奖励是RecoverGame（订阅者不用看）
    /// </summary>
    void WatchAds()
    {
        Click();
        if (SaveData.Instance.HasBuySubscrip)
        {
            view.RecoverGame();
            return;
        }
        // Value 1 marks this reward ad as the revive one.
        Game.WhichAd = 1;
        UpAdManager.Instance.ShowRewardAd();
    }

    void SetIcons()
    {
        Click();
        // Reads the flag after it was flipped, so each icon shows the new state.
        view.btn_Music.GetComponent<Image>().sprite = SaveData.Instance.MuteBgm ? view.MusicClose : view.MusicOpenIcon;
        view.btn_Sound.GetComponent<Image>().sprite = SaveData.Instance.MuteEffect ? view.SoundClose : view.SoundOpen;
    }
}
