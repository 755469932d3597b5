/*
 * Places pooled cells on an xCount by yCount grid centered in this RectTransform, creating them on
 * demand. The grids list runs parallel to the child order, so entry i is the coordinate of child
 * i, and lookups by coordinate go through that index. Start must run before any cell is shown,
 * since it fills cellSize and offset.
 */
using slotgame.toolkit;
using System.Collections.Generic;
using UnityEngine;

public class CheapGridCellLayout : MonoBehaviour
{
    public int xCount;
    public int yCount;

    public BaseObjectPoolSimple pool;
    Vector2 cellSize;
    Vector3 offset;

    List<CellCoordinate> grids = new List<CellCoordinate>();

    public void Start()
    {
        var rectTransformCache = transform as RectTransform;
        cellSize = new Vector2(rectTransformCache.rect.width / xCount, rectTransformCache.rect.height / yCount);
        // Example: a 300-wide rect with xCount 3 gives cells 100 wide, and offset.x of -100 puts
        // column 0 at -100 and column 2 at 100, centered on the pivot.
        offset = new Vector3(-cellSize.x * (xCount - 1) / 2, -cellSize.y * (yCount - 1) / 2, 0);
    }

    public Transform GetChild(int x, int y)
    {
        var cell = new CellCoordinate(x, y);
        if (grids.Contains(cell))
        {
            return transform.GetChild(grids.IndexOf(cell));
        }
        return null;
    }

    public CellCoordinate GetGridCoordinate(int i)
    {
        return grids[i];
    }

    public Transform ShowNew(int x, int y)
    {
        var cell = new CellCoordinate(x, y);
        // A coordinate already shown returns its existing child instead of adding a duplicate.
        if (grids.Contains(cell))
        {
            return transform.GetChild(grids.IndexOf(cell));
        }
        grids.Add(cell);
        var newGrid = pool.New().transform;
        newGrid.SetParent(transform);
        var position = newGrid.localPosition;
        if (position != Vector3.one)
        {
            newGrid.localScale = Vector3.one;
        }

        Show(x, y, newGrid);

        return newGrid;
    }

    public void Show(List<CellCoordinate> grids)
    {
        this.grids.AddRange(grids);

        int len = grids.Count;
        // Children are matched to the passed list's length, either taken from the pool or by
        // returning the first child.
        while (transform.childCount < len)
        {
            pool.New().transform.SetParent(transform);
        }

        while (len < transform.childCount)
        {
            pool.Return(transform.GetChild(0).gameObject);
        }

        for (int i = 0; i < len; i++)
        {
            var child = transform.GetChild(i);
            var scale = child.localScale;
            if (scale != Vector3.one)
            {
                scale = Vector3.one;
                child.localScale = scale;
            }

            Show(grids[i].x, grids[i].y, transform.GetChild(i));
        }
    }

    public void Clear()
    {
        grids.Clear();
        // Ends only because Return moves each child under the pool's transform.
        while (transform.childCount > 0)
        {
            pool.Return(transform.GetChild(0).gameObject);
        }
    }

    void Show(int x, int y, Transform child)
    {
        Vector3 pos = new Vector3(cellSize.x * x + offset.x, cellSize.y * y + offset.y);
        child.localPosition = pos;
    }
}
