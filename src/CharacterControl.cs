/*
 * Drives the first-person character's Animator through a Draw bool and Cancel and Next triggers.
 * The instance that woke most recently is reachable through Instance.
 */
using UnityEngine;

/// <summary>
/// 第一视角人物：拉弓、放下、换箭，都是其Animator的状态
/// </summary>
public class CharacterControl : MonoBehaviour
{
    public static CharacterControl Instance { get; private set; }
    private Animator animator;

    void Awake()
    {
        // Each Awake overwrites this, so with several instances the last one to wake wins.
        Instance = this;
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// 拉弓并保持
    /// </summary>
    public void LaGongDengDai()
    {
        animator.SetBool("Draw", true);
    }

    /// <summary>
    /// 取消：放下弓
    /// </summary>
    public void CancelBack()
    {
        // Draw is cleared before the trigger fires, so the animator does not stay in the held
        // pose.
        animator.SetBool("Draw", false);
        animator.SetTrigger("Cancel");
    }

    /// <summary>
    /// 射出后换下一支箭
    /// </summary>
    public void NextStep()
    {
        animator.SetBool("Draw", false);
        animator.SetTrigger("Next");
    }
}
