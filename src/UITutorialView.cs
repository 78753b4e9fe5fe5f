/*
 * Steps through tutorial pages named Step1, Step2 and so on. SetStep shows one page and waits for
 * a click, and the click replaces it with the next page.
 */
using UnityEngine;

/// <summary>
/// 新手教学：子物体StepN是第N步，SetStep显示的步骤等玩家点一下，点后显示下一步（若有）
/// </summary>
public class UITutorialView : UIBase
{
    /// <summary>
    /// 当前步骤在等点击，此时不能拉弓
    /// </summary>
    public bool NeedToPause;
    /// <summary>
    /// Starts at 0, and no Step0 child exists, so the first Show(false) does nothing.
    /// </summary>
    private int step;

    public void SetStep(int n)
    {
        Show(false);
        step = n;
        Show(true);
        NeedToPause = true;
    }

    void LateUpdate()
    {
        if (NeedToPause && Input.GetMouseButtonDown(0))
        {
            NeedToPause = false;
            Show(false);
            step++;
            // NeedToPause stays false, so the next page shows without waiting and clicks are
            // ignored until SetStep is called again.
            Show(true);
        }
    }

    void Show(bool show)
    {
        Transform t = transform.Find("Step" + step);
        // A missing StepN is skipped, so advancing past the last page just hides the current one.
        if (t)
        {
            t.gameObject.SetActive(show);
        }
    }
}
