/*
 * Holds the aim points a bot can shoot at and picks one at random, narrowing the choice as the
 * score gap grows.
 */
using UnityEngine;

/// <summary>
/// 关卡：机器人瞄准的靶上的点
/// </summary>
public class LevelManangr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the level loaded most recently is returned.
    /// </summary>
    private static LevelManangr instance;
    /// <summary>
    /// 高分点，从最好的排起
    /// </summary>
    public Transform[] HighMarkDots;
    /// <summary>
    /// 低分点，从最差的排起
    /// </summary>
    public Transform[] LowGradeDots;

    public static LevelManangr _instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 随机取一个高分或低分点，分差越大越从靠前的点里取；没有点时为null
    /// </summary>
    public Transform GetShotDot(int diff, GamEnum.ScoreType type)
    {
        Transform[] dots = type == GamEnum.ScoreType.HighMark ? HighMarkDots : LowGradeDots;
        if (dots.Length == 0)
        {
            return null;
        }
        // Random.Range excludes its int maximum. With 10 dots and diff 12, 12 / 5 = 2, so the pick
        // is among the first 8. With diff 50, only dots[0] is left.
        return dots[Random.Range(0, Mathf.Max(1, dots.Length - diff / 5))];
    }
}
