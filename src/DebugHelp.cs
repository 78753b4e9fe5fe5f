/*
 * Forwards messages to Unity's console log.
 */
using UnityEngine;

/// <summary>
/// 调试输出
/// </summary>
public static class DebugHelp
{
    /// <summary>
    /// The context argument is not passed on.
    /// </summary>
    public static void DebugLog(object message, Object context)
    {
        Debug.Log(message);
    }

    public static void DebugLogError(object message, Object context)
    {
        Debug.LogError(message);
    }
}
