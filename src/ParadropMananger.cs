/*
 * Drops an airdrop crate 10 units over 8 seconds each time it is enabled. The tween is registered
 * with TweenMananger so level-wide pause and kill reach it.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 空投箱：激活时开始下落，跟随镜头时与关卡其他动画一起暂停
/// </summary>
public class ParadropMananger : MonoBehaviour
{
    private Tween tween;

    /// <summary>
    /// 激活时开始下落：8秒落下10
    /// </summary>
    void OnEnable()
    {
        // Starts from the current height, so re-enabling after a partial drop falls a further 10.
        tween = transform.DOLocalMoveY(transform.localPosition.y - 10f, 8f).SetEase(Ease.Linear);
        TweenMananger.AddTween(tween);
    }

    /// <summary>
    /// 停止下落
    /// </summary>
    public void StopMove()
    {
        // The tween stays in TweenMananger's list until KillTween clears it.
        tween?.Kill();
    }
}
