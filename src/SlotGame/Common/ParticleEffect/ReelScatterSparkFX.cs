/*
 * Moves a spark object around the border of one reel cell in an endless linear DOTween loop. Show
 * toggles the spark and, for a shown column, builds a closed five-point rectangle from that child
 * of cellsTf, then starts the loop if none is playing. HideEffect and Show(x, false) deactivate
 * the spark and kill the loop.
 */
using DG.Tweening;
using slotgame.toolkit;
using UnityEngine;

public class ReelScatterSparkFX : ReelFX
{
    public Transform cellsTf;
    public Transform bonusSpark;
    /// <summary>
    /// Current looping path tween; null when no loop is active.
    /// </summary>
    Tweener t;
    void Awake()
    {
        if (bonusSpark == null)
        {
            // Uses the first child when no spark was assigned.
            bonusSpark = transform.GetChild(0);
        }
    }
    /// <summary>
    /// localPosition is treated as the cell centre; the corners run bottom-left, bottom-right,
    /// top-right, top-left and back, e.g. centre (100,0) and size 50x80 give
    /// (75,-40),(125,-40),(125,40),(75,40),(75,-40).
    /// </summary>
    public Vector3[] GetPath(RectTransform rtf)
    {
        Vector3[] path = new Vector3[5];
        Vector3 center = rtf.localPosition;
        var rr = rtf.rect;
        Vector3 ce = new Vector3(center.x, center.y);
        Vector3 size = new Vector3(rr.width/2, rr.height/2);
        path[0] = ce - size;
        path[1] = new Vector3(ce.x + size.x, ce.y - size.y);
        path[2] = ce + size;
        path[3] = new Vector3(ce.x - size.x, ce.y + size.y);
        path[4] = path[0];
        return path;
    }
    public override bool IsShow()
    {
        return bonusSpark.gameObject.activeSelf;
    }
    public override void HideEffect()
    {
        if (bonusSpark.gameObject.activeSelf)
        {
            bonusSpark.gameObject.SetActive(false);
        }
        if (t != null)
        {
            t.Kill();
            t = null;
        }
    }
    public override void Show(int x, bool show)
    {
        if (bonusSpark.gameObject.activeSelf != show)
        {
            bonusSpark.gameObject.SetActive(show);
        }
        if (show == false)
        {
            if (t != null)
            {
                t.Kill();
                t = null;
            }
            return;
        }
        // x indexes the children of cellsTf; a child that is not a RectTransform gives null here.
        var path = GetPath(cellsTf.GetChild(x) as RectTransform);
        bonusSpark.localPosition = path[0];
        // While a tween is still playing, it is kept, so the loop continues on the path it was
        // created with.
        if (t == null || t.IsPlaying() == false)
        {
            // One lap takes 1 second, and SetLoops(-1) repeats it until Kill.
            t = bonusSpark.DOLocalPath(path, 1, PathType.Linear)
            .SetLoops(-1).SetEase(Ease.Linear);
        }
    }
}
