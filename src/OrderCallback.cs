/// <summary>
/// 界面按钮的回调
/// </summary>
public delegate void OrderCallback();
