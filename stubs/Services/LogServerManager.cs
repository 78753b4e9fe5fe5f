// Stand-in for the log server: there is no server here, so each record is logged.
using UnityEngine;

/// <summary>
/// 行为记录服务器（替身）：只打日志
/// </summary>
public class LogServerManager : MonoSingleton<LogServerManager>
{
    public void LogEnterSelect()
    {
        Debug.Log("LogServer: EnterSelect");
    }

    public void LogEnterFirstLevel()
    {
        Debug.Log("LogServer: EnterFirstLevel");
    }
}
