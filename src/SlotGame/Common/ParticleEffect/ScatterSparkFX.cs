/*
 * Runs a spark around one column of its own RectTransform, which is split into xcount equal cells,
 * as an endless linear DOTween loop. Start caches the first child as the spark and computes the
 * cell size. Show rewrites the shared path array for column x through UpdatePath, moves the spark
 * to the start and starts the loop if none is playing. When the component is disabled, Show and
 * HideEffect do nothing.
 */
using DG.Tweening;
using slotgame.toolkit;
using UnityEngine;

public class ScatterSparkFX : ReelFX
{
    /// <summary>
    /// Number of columns; at zero, the float division in Start gives an infinite cell width.
    /// </summary>
    public int xcount;
    Transform bonusSpark;
    Tweener t;
    Vector3[] path = new Vector3[5];
    Vector3 cellSize = new Vector3();

    void Start()
    {
        bonusSpark = transform.GetChild(0);

        for (int i = 0; i < path.Length; i++)
        {
            path[i] = new Vector3();
        }

        RectTransform cellsRect = transform as RectTransform;
        // Equal column widths at full height, e.g. a width of 500 with xcount 5 gives 100-wide
        // cells.
        cellSize.x = cellsRect.rect.width / xcount;
        cellSize.y = cellsRect.rect.height;
    }

    public void UpdatePath(int x)
    {
        // Horizontal offset of column x from the centre: with xcount 5 and width 100, x=0 gives
        // -200, x=2 gives 0 and x=4 gives 200.
        var xx = (x - (xcount - 1) / 2f) * cellSize.x;
        // The cell's corners are first set around the origin, in the order bottom-left,
        // bottom-right, top-right, top-left.
        path[0].x = -cellSize.x / 2;
        path[0].y = -cellSize.y / 2;

        path[1].x = -path[0].x;
        path[1].y = path[0].y;

        path[2].x = -path[0].x;
        path[2].y = -path[0].y;

        path[3].x = path[0].x;
        path[3].y = -path[0].y;

        for (int i = 0; i < path.Length; i++)
        {
            path[i].x += xx;
        }
        // Copied after the shift so the closing point matches the shifted start.
        path[4] = path[0];
    }

    public override bool IsShow()
    {
        return bonusSpark.gameObject.activeSelf;
    }
    public override void HideEffect()
    {
        // A disabled component ignores hide requests, so the spark and tween stay as they are.
        if (!enabled)
            return;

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
        if (!enabled)
            return;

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

        UpdatePath(x);

        bonusSpark.localPosition = path[0];

        // A tween that is still playing is kept and keeps running along its original path.
        if (t == null || t.IsPlaying() == false)
        {
            t = bonusSpark.DOLocalPath(path, 1, PathType.Linear)
            .SetLoops(-1).SetEase(Ease.Linear);
        }
    }
}
