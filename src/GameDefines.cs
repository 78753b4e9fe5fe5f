/// <summary>
/// 游戏常量（时间单位为秒）
/// </summary>
public static class GameDefines
{
    /// <summary>倒计时关的时长</summary>
    public const float COMMON_TIME_TIME = 30f;
    /// <summary>限时对战的时长</summary>
    public const float PvpTime = 60f;
    /// <summary>机器人两次出箭的间隔</summary>
    public const float RobotPvpTime = 5f;
    /// <summary>连击计时条的时长</summary>
    public const float doubleHitTime = 20f;
    /// <summary>重开对战界面的消息名</summary>
    public const string PvpResetPanelLoad = "PvpResetPaenlLoad";
    /// <summary>
    /// Hint texts kept as fixed English strings: one asks for a rightward drag to close, the other
    /// for a tap.
    /// </summary>
    public const string PvpClosePanelHint = "DRAG RIGHT TO CLOSE";
    public const string PvpCloseLevelPanelHint = "TAP HERE TO CLOSE";
}
