/// <summary>
/// 商店界面
/// </summary>
public class UIMoneyView : UIBase
{
}
