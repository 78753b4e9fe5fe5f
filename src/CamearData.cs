/*
 * Drives a side camera on a timed schedule. After a delay it turns the camera on and slows time
 * through the SetTime callback. It then waits, restores time to 1 and deactivates the object.
 * While the camera is on, LateUpdate keeps it at Target plus Offset, facing Target.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 侧边镜头：打开时跟着目标并放慢时间，之后恢复
/// </summary>
public class CamearData : MonoBehaviour
{
    /// <summary>
    /// 打开期间的时间缩放
    /// </summary>
    public const float SlowScale = 0.3f;
    public Transform Target;
    public Vector3 Offset;
    /// <summary>
    /// Receives the time scale to apply. SetOpenTime needs it set first, which
    /// CamearMananger.CamearDataSet does.
    /// </summary>
    public Action<float> SetTime;
    private Camera cam;

    /// <summary>
    /// delay秒后打开；打开time秒（实时）后关闭并恢复时间
    /// </summary>
    public void SetOpenTime(float delay, float time, GamEnum.CamearOpneType type)
    {
        // The camera starts disabled, so LateUpdate leaves the object in place during the delay.
        cam = GetComponent<Camera>();
        cam.enabled = false;
        gameObject.SetActive(true);
        StartCoroutine(Open(delay, time));
    }

    private IEnumerator Open(float delay, float time)
    {
        yield return new WaitForSeconds(delay);
        cam.enabled = true;
        SetTime(SlowScale);
        // If SetTime sets Time.timeScale, this scaled wait lasts time real seconds: time 2 waits
        // 0.6 scaled seconds.
        yield return new WaitForSeconds(time * SlowScale);
        SetTime(1f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// LateUpdate runs after this frame's movement, so the camera uses the target's final position.
    /// </summary>
    void LateUpdate()
    {
        if (cam.enabled)
        {
            transform.position = Target.position + Offset;
            transform.LookAt(Target);
        }
    }
}
