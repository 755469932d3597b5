/*
 * Switches the slot frame between a normal look and a feature look. Each switch tints the reel
 * background and the reel line images with the style's color, swaps every reel background sprite,
 * and shows only the matching payline tag. The two methods set the same targets, so calling one
 * fully undoes the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleThemeSlotExt : MonoBehaviour
{
    public Color normalColor;
    public Sprite normalPaylineLeft;
    public Sprite normalPaylineRight;
    public Sprite normalReelBg;

    public Color featureColor;
    public Sprite featurePaylineLeft;
    public Sprite featurePaylineRight;
    public Sprite featureReelBg;

    public Image reelsBgImg;
    public Image paylineLeftImg;
    public Image paylineRightImg;
    public Image[] reelBgImgs;


    public Image[] oceanWorldReelLines;

    public GameObject oceanWorldNormalPaylineTag;
    public GameObject oceanWorldFeaturePaylineTag;


    /// <summary>
    /// Applies the normal color and reel sprite and shows only the normal payline tag.
    /// </summary>
    public void OceanWorld_NormalStyle()
    {
        reelsBgImg.color = normalColor;
        foreach (var item in reelBgImgs)
        {
            item.sprite = this.normalReelBg;
        }

        foreach (var item in oceanWorldReelLines)
        {
            item.color = this.normalColor;
        }
        oceanWorldNormalPaylineTag.SafeSetActive(true);
        oceanWorldFeaturePaylineTag.SafeSetActive(false);
    }

    /// <summary>
    /// Mirrors OceanWorld_NormalStyle with the feature color, reel sprite and payline tag.
    /// </summary>
    public void OceanWorld_FeatureStyle()
    {
        reelsBgImg.color = featureColor;
        foreach (var item in reelBgImgs)
        {
            item.sprite = this.featureReelBg;
        }
        foreach (var item in oceanWorldReelLines)
        {
            item.color = this.featureColor;
        }

        oceanWorldNormalPaylineTag.SafeSetActive(false);
        oceanWorldFeaturePaylineTag.SafeSetActive(true);
    }
}
