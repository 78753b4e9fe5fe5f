/*
 * Keeps a shared list of level tweens so they can all be paused, resumed or killed together.
 * Tweens stay listed until KillTween, and pausing or playing a killed tween only flips its flag.
 */
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 关卡中的动画（移动的靶、空投箱）：跟随一箭时暂停，之后继续
/// </summary>
public static class TweenMananger
{
    private static readonly List<Tween> tweens = new List<Tween>();

    public static void AddTween(Tween tween)
    {
        // Duplicates are not checked.
        tweens.Add(tween);
    }

    public static void StopTween()
    {
        tweens.ForEach(e => e.Pause());
    }

    public static void PlayTween()
    {
        tweens.ForEach(e => e.Play());
    }

    /// <summary>
    /// 结束并清空
    /// </summary>
    public static void KillTween()
    {
        tweens.ForEach(e => e.Kill());
        tweens.Clear();
    }
}
