using UnityEngine;

public static class RectTransformExtensions
{
    public static Vector2 GetSize(this RectTransform rt)
    {
        return rt.rect.size;
    }

    public static float GetWidth(this RectTransform rt)
    {
        return rt.rect.width;
    }

    public static void SetSize(this RectTransform rt, Vector2 size)
    {
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
    }

    /// <summary>
    /// Places the rect so that its left-bottom corner is at the given point of its parent.
    /// </summary>
    public static void SetLeftBottomPosition(this RectTransform rt, Vector2 position)
    {
        rt.anchoredPosition = position + Vector2.Scale(rt.rect.size, rt.pivot);
    }
}
