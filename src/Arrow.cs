/*
 * Moves a fired arrow in a straight line to a point and reports its score to the status view once
 * it lands. Fire works out the score before the flight, from where the point sits on a Target's
 * box collider. StraightShot always passes 0. Both hand the point and score to the Fly coroutine.
 * For player arrows, Fly sets GameManager.IsShooting for the whole flight and calls
 * ReduceArrowNum. On landing it clears the flag, then either adds no score or picks the
 * single-player or per-shooter AddScore.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 射出的箭：飞向目标点，落下后把得分报给状态界面
/// </summary>
public class Arrow : MonoBehaviour
{
    /// <summary>
    /// 谁的箭
    /// </summary>
    public GamEnum.ArrowType GetArrow;
    /// <summary>
    /// 飞行速度（单位/秒），飞行时间限制在0.2到1秒（落地要早于镜头切换的计分）
    /// </summary>
    private const float Speed = 60f;

    /// <summary>
    /// 飞向目标点，落下后按靶心距离计分：靶心10分，靶边1分，不在靶上0分
    /// </summary>
    public void Fire(Vector3 point)
    {
        // Stays 0 when the ray below finds no Target, so a miss still flies but adds nothing.
        int score = 0;
        Vector3 dir = (point - transform.position).normalized;
        // The ray starts 0.1 units before the point and reaches 0.9 units past it along the flight
        // direction, so it only catches a collider lying at the point. Its first hit must carry
        // the Target tag.
        if (Physics.Raycast(new Ray(point - dir * 0.1f, dir), out RaycastHit hit, 1f) && hit.transform.tag == "Target")
        {
            // The Target's collider must be a BoxCollider, or this cast throws.
            BoxCollider box = (BoxCollider)hit.collider;
            Vector3 off = hit.transform.InverseTransformPoint(point) - box.center;
            // Takes the offset from the box centre in local x and y, divides it by half the box
            // width, multiplies by 10 and truncates. That value is taken from 10 and floored at 1.
            // Example: width 2 and offset 0.35 give 3.5, truncated to 3, so the score is 7. An
            // offset at or past the edge gives 0 or less, which is raised to 1.
            score = Mathf.Max(1, 10 - (int)(new Vector2(off.x, off.y).magnitude / (box.size.x / 2) * 10));
        }
        StartCoroutine(Fly(point, score));
    }

    /// <summary>
    /// 直线飞向目标点，未中靶
    /// </summary>
    public void StraightShot(Vector3 point, Vector3 dir, int kind)
    {
        StartCoroutine(Fly(point, 0));
    }

    /// <summary>
    /// 稍后才显示拖尾
    /// </summary>
    public void IeWaitToStartTrail()
    {
        StartCoroutine(WaitToStartTrail());
    }

    private IEnumerator WaitToStartTrail()
    {
        // Needs a child named Trail. It is hidden for 0.1 s of scaled time, then shown again.
        GameObject trail = transform.Find("Trail").gameObject;
        trail.SetActive(false);
        yield return new WaitForSeconds(0.1f);
        trail.SetActive(true);
    }

    private IEnumerator Fly(Vector3 point, int score)
    {
        bool player = GetArrow == GamEnum.ArrowType.Player;
        UIStatusView view = MonoSingleton<UIManager>.Instance.GetUI<UIStatusView>();
        if (player)
        {
            MonoSingleton<GameManager>.Instance.IsShooting = true;
            view.ReduceArrowNum();
        }
        GetComponent<BoxCollider>().enabled = false;
        transform.LookAt(point);
        Vector3 start = transform.position;
        // Example: 30 units take 0.5 s. 6 units would take 0.1 s and are raised to 0.2 s. 120
        // units would take 2 s and are cut to 1 s.
        float time = Mathf.Clamp(Vector3.Distance(start, point) / Speed, 0.2f, 1f);
        // Steps on Time.deltaTime, so the flight stands still while the time scale is 0. The line
        // after the loop snaps the arrow exactly onto the point.
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start, point, t / time);
            yield return null;
        }
        transform.position = point;
        GamEnum.GamePattern pattern = MonoSingleton<GameManager>.Instance.GamePattern;
        if (player)
        {
            MonoSingleton<GameManager>.Instance.IsShooting = false;
            // Outside the two PvP patterns, a set HaveToChange ends the player's arrow here with
            // no score added.
            if (MonoSingleton<GameManager>.Instance.HaveToChange && pattern != GamEnum.GamePattern.PvpRace && pattern != GamEnum.GamePattern.PvpClassic)
            {
                yield break;
            }
        }
        if (pattern == GamEnum.GamePattern.Common || pattern == GamEnum.GamePattern.First)
        {
            view.AddScore(score);
        }
        else
        {
            view.AddScore(score, GetArrow);
        }
    }
}
