/// <summary>
/// 每日奖励界面
/// </summary>
public class UIDailyView : UIBase
{
}
