/*
 * Shows a message in the middle of the screen that scales in and fades out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 屏幕中间弹出又淡出的提示文字
/// </summary>
public class UIHintMananger : MonoBehaviour
{
    public static UIHintMananger _instance;
    public Text Hint;
    private Tween scaleTween;
    private Tween fadeTween;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 显示提示text（并写进日志）
    /// </summary>
    public void SetShowData(string text)
    {
        Debug.Log(text);
        // Killing both tweens stops an earlier fade's OnComplete from hiding this new hint.
        scaleTween?.Kill();
        fadeTween?.Kill();
        Hint.text = text;
        Color color = Hint.color;
        // Alpha is reset because an earlier fade may have left it at 0.
        color.a = 1;
        Hint.color = color;
        Hint.gameObject.SetActive(true);
        Hint.transform.localScale = Vector3.zero;
        // SetUpdate(true) runs on unscaled time, so the hint animates normally while time is
        // slowed.
        scaleTween = Hint.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutQuad).SetUpdate(true);
        // The fade starts after 1 second and ends at 1.5 seconds, then the text hides.
        fadeTween = Hint.DOFade(0, 0.5f).SetDelay(1f).SetUpdate(true).OnComplete(() => Hint.gameObject.SetActive(false));
    }
}
