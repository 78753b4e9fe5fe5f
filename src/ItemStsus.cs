/*
 * Shows a versus stage's entry fee, reward and unlock score as plain numbers in three text labels.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 对战关卡项：入场费、奖励、解锁分数
/// </summary>
public class ItemStsus : MonoBehaviour
{
    public Text text_Infee;
    public Text text_Reward;
    public Text text_Unlock;

    public void ResetTextShow(PvpStage pvpStage, GamEnum.PvpType pvpType)
    {
        text_Infee.text = pvpStage.Infee.ToString();
        text_Reward.text = pvpStage.Reward.ToString();
        text_Unlock.text = pvpStage.Unlock.ToString();
    }
}
