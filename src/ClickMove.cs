using UnityEngine;

/// <summary>
/// 对战界面上点击移动的按钮（只作类型用）
/// </summary>
public class ClickMove : MonoBehaviour
{
}
