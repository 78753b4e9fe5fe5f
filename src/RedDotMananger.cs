/*
 * Shows or hides the aiming dot and can turn it red. Its first color is remembered in Awake and
 * restored each time the dot is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 瞄准点：拉弓时显示，可以射时变红
/// </summary>
public class RedDotMananger : MonoBehaviour
{
    public static RedDotMananger _instance;
    public Image Dot;
    private Color color;

    void Awake()
    {
        _instance = this;
        // Needs Dot assigned before Awake. The color taken here is what hiding restores.
        color = Dot.color;
    }

    /// <summary>
    /// 显示或隐藏瞄准点，隐藏时恢复原色
    /// </summary>
    public void BehaviorManagement(bool show)
    {
        if (!show)
        {
            Dot.color = color;
        }
        Dot.gameObject.SetActive(show);
    }

    public void SetDotRed()
    {
        // Stays red until the next BehaviorManagement(false).
        Dot.color = Color.red;
    }
}
