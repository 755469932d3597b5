/*
 * Shows a tip by fading its image to full alpha or moving it to target. After stay seconds it
 * reverses to the colour or position captured in Awake, calls hideCalback and deactivates. Tip
 * activates the object, which starts OnEnable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameTip : MonoBehaviour
{
    public GameTipType tipType;
    public Vector3 target;
    private Vector3 originPosition;
    private Color originColor;
    private Color targetColor;
    private Tweener showTween;
    private Tweener hideTween;
    private Image image;

    [HideInInspector]
    public System.Action hideCalback;

    public enum GameTipType
    {
        translate,
        alpha
    }

    public float showDuration = 0.5f;
    public float stay = 1f;
    public float hideDuration = 0.5f;

    private void Awake()
    {
        originPosition = gameObject.transform.localPosition;
        image = GetComponent<Image>();
        originColor = image.color;
        // Same RGB as the original colour, but fully opaque.
        targetColor = new Color(image.color.r, image.color.g, image.color.b, 1);
    }

    private void OnEnable()
    {
        if (tipType == GameTipType.alpha)
        {
            showTween = image.DOColor(targetColor, showDuration);
        }
        else
        {
            showTween = transform.DOLocalMove(target, showDuration);
        }

        showTween.OnComplete(() =>
        {
            Hide(stay);
        });
    }

    public void Hide(float delay = 0)
    {
        if (tipType == GameTipType.alpha)
        {
            hideTween = image.DOColor(originColor, hideDuration);
        }
        else
        {
            hideTween = transform.DOLocalMove(originPosition, hideDuration);
        }

        hideTween.OnComplete(() =>
        {
            if (hideCalback != null)
            {
                hideCalback();
            }
            gameObject.SetActive(false);
        });

        // Only a positive delay is applied, so the default Hide starts at once.
        if (delay > 0)
        {
            hideTween.SetDelay(delay);
        }
    }

    /// <summary>
    /// Ignored while either tween plays, so a tip is not restarted mid-animation.
    /// </summary>
    public void Tip()
    {
        if (showTween != null && showTween.IsPlaying())
        {
            return;
        }
        if (hideTween != null && hideTween.IsPlaying())
        {
            return;
        }
        gameObject.SetActive(true);
    }
}
