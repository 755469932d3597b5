/*
 * Opens one gift box: reveal acts only once, sets the multiplier sprite, and in the callback
 * passed to boxScaleAnimation.Stop hands the open-box animation an action showing the mist and
 * multiplier, then enables it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class giftBoxButton : MonoBehaviour
{
    public GUIScaleAnimation boxScaleAnimation;
    public ImageSpriteFrameAnimation openBoxAnimation;
    public Image mulImage;
    public GameObject mistAnimationObject;
    public bool didReveal;
    public void reveal(Sprite mulSprite)
    {
        if (didReveal)
        {
            return;
        }
        didReveal = true;
        mulImage.sprite = mulSprite;
        boxScaleAnimation.Stop(()=> {
            openBoxAnimation.addAction(new AnimationAction(0.5f,()=> {
                mistAnimationObject.SetActive(true);
                mulImage.gameObject.SetActive(true);
            }));
            openBoxAnimation.enabled = true;
        });
    }
}
