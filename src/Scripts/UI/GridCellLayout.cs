/*
 * Lays out existing children as a centered xCount by yCount grid inside this RectTransform, using
 * the same column-major index for lookup, positioning and resizing. Children past the grid's count
 * are left alone, and cells with no child are skipped.
 */
using UnityEngine;

/// <summary>
/// 1. Editor_UpdateCellSize change cell size.
/// 2. Editor_UpdateUI change grid layout.
/// </summary>
public class GridCellLayout : MonoBehaviour
{
    public int xCount;
    public int yCount;
    public GameObject GetCell(int x, int y)
    {
        // An index past the child count makes GetChild throw.
        var go = transform.GetChild(ComputeIndex(x, y));
        return go.gameObject;
    }
    protected int ComputeIndex(int x, int y)
    {
        // Column-major: with yCount 2, cell (1,0) maps to child 2 and (1,1) to child 3.
        return x* yCount + y ; 
    }

    public void Editor_UpdateUI()
    {
        var rectTransformCache = transform as RectTransform;
        Vector2 cellSize = new Vector2(rectTransformCache.rect.width / xCount, rectTransformCache.rect.height / yCount);
        // Shifts the grid so cell centers are symmetric about the pivot: with 4 columns of 50, x
        // runs -75, -25, 25, 75.
        Vector3 Offset = new Vector3(-cellSize.x * (xCount - 1) / 2, -cellSize.y * (yCount - 1) / 2, 0);

        for (int i = 0; i < xCount; i++)
        {
            for (int j = 0; j < yCount; j++)
            {
                int index = i * yCount + j;

                if (index < transform.childCount)
                {
                    Vector3 pos = new Vector3(cellSize.x * i + Offset.x, cellSize.y * j + Offset.y);
                    transform.GetChild(index).localPosition = pos;
                }
            }
        }
    }

    public void Editor_UpdateCellSize()
    {
        var rectTransformCache = transform as RectTransform;

        // Calculate cell size
        Vector2 cellSize = new Vector2(rectTransformCache.rect.width / xCount, rectTransformCache.rect.height / yCount);
        for (int i = 0; i < xCount; i++)
        {
            for (int j = 0; j < yCount; j++)
            {
                int index = i * yCount + j;

                if (index < transform.childCount)
                {
                    RectTransform rt = transform.GetChild(index) as RectTransform;
                    rt.SetSize(cellSize);
                }
            }
        }
    }
}
