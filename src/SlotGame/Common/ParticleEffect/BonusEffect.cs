/*
 * Shows a spark that runs around the edge of this rect in a one second loop, placed at a column
 * given by the caller. Start builds the corner path, Show positions the rect and starts the loop,
 * and hiding kills the tween. IsShow reports whether the spark is visible.
 */
using DG.Tweening;
using UnityEngine;

public class BonusEffect : EasyMonoBehaviour
{
    RectTransform rtf;
    RectTransform bonusSpark;
    Tweener t;
    /// <summary>
    /// Four corners plus a copy of the first, so the path closes back on its start.
    /// </summary>
    Vector3[] path = new Vector3[5];
    void Start()
    {
        rtf = GetRectTransform();
        // The spark must be the first child and must have a RectTransform.
        bonusSpark = transform.GetChild(0) as RectTransform;

        path[0] = new Vector3();
        path[1] = new Vector3(rtf.rect.width, 0);
        path[2] = new Vector3(rtf.rect.width, rtf.rect.height);
        path[3] = new Vector3(0, rtf.rect.height);
        path[4] = path[0];
    }
    /// <summary>
    /// 判断是否有特效 就是能不能抢奖励 
    /// </summary>
    public bool IsShow()
    {
        return bonusSpark.gameObject.activeSelf;
    }
    public void HideEffect()
    {
        if (bonusSpark.gameObject.activeSelf)
        {
            bonusSpark.gameObject.SetActive(false);
        }
    }
    public void Show(int x, bool show)
    {
        if (bonusSpark.gameObject.activeSelf != show)
        {
            bonusSpark.gameObject.SetActive(show);
        }
        if (!show)
        {
            if (t != null)
                t.Kill();
            return;
        }

        // x counts in widths of this rect; with x=2 and width 100, the bottom-left corner moves to
        // (200, 0).
        rtf.SetLeftBottomPosition(new Vector2(x * rtf.rect.width, 0));

        bonusSpark.localPosition = path[0];
        // A loop that is already playing is kept, so repeated Show calls do not restart it.
        if (t == null || !t.IsPlaying())
            t = bonusSpark.DOLocalPath(path, 1 ).SetLoops(-1).SetEase(Ease.Linear);
    }

}
