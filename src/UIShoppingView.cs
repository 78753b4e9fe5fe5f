/// <summary>
/// 装备界面
/// </summary>
public class UIShoppingView : UIBase
{
}
