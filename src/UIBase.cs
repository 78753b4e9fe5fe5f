/*
 * Registers each view with the UIManager singleton in Awake. A subclass declaring its own Awake
 * hides this one and skips registration.
 */
using UnityEngine;

/// <summary>
/// 界面的基类：醒来时登记到UIManager，GetUI能找到它
/// </summary>
public class UIBase : MonoBehaviour
{
    protected void Awake()
    {
        MonoSingleton<UIManager>.Instance.Register(this);
    }
}
