/*
 * Holds one shared instance that attaches the follow settings to a camera object and returns its
 * CamearData.
 */
using System;
using UnityEngine;

/// <summary>
/// 侧边镜头的管理
/// </summary>
public class CamearMananger
{
    private static readonly CamearMananger instance = new CamearMananger();

    public static CamearMananger GetCamearMananger()
    {
        return instance;
    }

    /// <summary>
    /// 让镜头camear从offset处看着target，打开时用setTime放慢时间
    /// </summary>
    public CamearData CamearDataSet(Transform camear, Transform target, Vector3 offset, Action<float> setTime)
    {
        CamearData data = camear.GetComponent<CamearData>();
        // Reuses an existing CamearData, so repeated calls reconfigure the same component instead
        // of stacking new ones.
        if (!data)
        {
            data = camear.gameObject.AddComponent<CamearData>();
        }
        data.Target = target;
        data.Offset = offset;
        // Replaces any callback set by an earlier call.
        data.SetTime = setTime;
        return data;
    }
}
