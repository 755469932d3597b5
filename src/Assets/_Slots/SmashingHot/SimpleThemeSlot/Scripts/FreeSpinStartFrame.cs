/*
 * Fits a frame over symbolCount cells of a row in an xcount by ycount grid, starting from the left
 * edge, and sizes the particle budget to its perimeter.
 */
using UnityEngine;

/// <summary>
/// “免费游戏”的提示动画
/// </summary>
public class FreeSpinStartFrame : MonoBehaviour {

    public int xcount;
    public int ycount;
    public RectTransform frameRTf;
    public int oneEdgeParticleCount;
    public ParticleSystem particles;
    public void Show(int y, int symbolCount)
    {
        // E.g. oneEdgeParticleCount 5 with three symbols gives 20 + 5 × 2 × 2 = 40 particles.
        int maxCount = oneEdgeParticleCount * 4 + oneEdgeParticleCount * (symbolCount - 1) * 2;
        var main = particles.main;
        main.maxParticles = maxCount;

        Rect root = (transform as RectTransform).rect;

        float rectWidth = root.width / xcount;
        float targetWidth = rectWidth * symbolCount;
        float targetHeight = root.height / ycount;
        Vector2 size = new Vector2(targetWidth, targetHeight);
        var position = new Vector3(size.x / 2, 0);
        position.x -= root.width / 2;
        // Row y = 1 sits at the vertical centre, and each step moves the frame one cell height.
        position.y += (y - 1) * targetHeight;

        frameRTf.SetSize(size);
        frameRTf.localPosition = position;

        frameRTf.gameObject.SafeSetActive(true);
    }

    public void Clear()
    {
        frameRTf.gameObject.SafeSetActive(false);
    }
}
