using UnityEngine;
using DG.Tweening;

/// <summary>
/// 空投箱：激活时开始下落，跟随镜头时与关卡其他动画一起暂停
/// </summary>
public class ParadropMananger : MonoBehaviour
{
    /// <summary>
    /// 下落距离与时间
    /// </summary>
    public float Distance = 10f;
    public float Duration = 8f;
    private Tween tween;

    void OnEnable()
    {
        tween = transform.DOLocalMoveY(transform.localPosition.y - Distance, Duration).SetEase(Ease.Linear);
        TweenMananger.AddTween(tween);
    }

    /// <summary>
    /// 停止下落
    /// </summary>
    public void StopMove()
    {
        tween?.Kill();
    }
}
