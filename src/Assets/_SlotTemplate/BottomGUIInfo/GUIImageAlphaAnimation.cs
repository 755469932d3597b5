/*
 * StartAnimation first resets the image to minAlpha, then fades it to maxAlpha and back forever;
 * StopAnimation kills the tween and leaves the image at minAlpha.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 图片的透明度在minAlpha和maxAlpha之间来回闪烁(赢钱框)
public class GUIImageAlphaAnimation : MonoBehaviour
{
    public float minAlpha = 0f;
    public float maxAlpha = 1f;
    public float duration = 0.5f;

    private Image self;
    private Tween alphaTween;

    public void StartAnimation()
    {
        StopAnimation();
        alphaTween = self.DOFade(maxAlpha, duration).SetLoops(-1, LoopType.Yoyo);
    }

    public void StopAnimation()
    {
        // The Image is fetched lazily here, and StartAnimation calls this first, so it always has
        // it.
        if (self == null)
        {
            self = GetComponent<Image>();
        }
        if (alphaTween != null)
        {
            alphaTween.Kill();
            alphaTween = null;
        }
        Color color = self.color;
        color.a = minAlpha;
        self.color = color;
    }
}
