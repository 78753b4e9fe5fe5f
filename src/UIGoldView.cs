/*
 * Pops a gold or diamond badge showing +count. It scales up over 0.3 seconds, holds for 1 second,
 * shrinks over 0.3 seconds and hides.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得金币或钻石的特效
/// </summary>
public class UIGoldView : UIBase
{
    public Image Icon;
    public Text text_Count;
    public Sprite GoldSprite;
    public Sprite DiamondSprite;
    private Tween tween;

    /// <summary>
    /// 弹出+count，type为1时是钻石
    /// </summary>
    public void StartEffect(int count, int type = 0)
    {
        gameObject.SetActive(true);
        // Any type other than 1 shows gold.
        Icon.sprite = type == 1 ? DiamondSprite : GoldSprite;
        text_Count.text = "+" + count;
        // Kills the running pop or shrink, so a new call restarts cleanly and an old OnComplete
        // cannot hide the new badge.
        tween?.Kill();
        transform.localScale = Vector3.zero;
        tween = transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            // Storing the shrink tween lets the next call kill it too.
            tween = transform.DOScale(Vector3.zero, 0.3f).SetDelay(1f).OnComplete(() => gameObject.SetActive(false));
        });
    }
}
