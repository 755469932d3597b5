using UnityEngine;

public static class ColorUtils
{
    /// <summary>
    /// The color written as 0xRRGGBBAA.
    /// </summary>
    public static Color Convert(uint rgba)
    {
        return new Color32((byte)(rgba >> 24), (byte)(rgba >> 16), (byte)(rgba >> 8), (byte)rgba);
    }

    /// <summary>
    /// The color with its saturation set to s.
    /// </summary>
    public static Color UpdateS(float s, Color color)
    {
        float h, oldS, v;
        Color.RGBToHSV(color, out h, out oldS, out v);
        Color result = Color.HSVToRGB(h, s, v);
        result.a = color.a;
        return result;
    }
}
