/*
 * Plays an intro animation for a cover image each time its object is enabled. The image fades in
 * scaled up, settles with a small dip, and slides to a target position. It is then swapped for a
 * second image that nudges and pops, and a light flashes and fades before completeCallback runs.
 * The two public entry points choose the sprite and activate the object, and activation runs
 * OnEnable, which starts the sequence. The animation therefore plays only from an inactive state,
 * and HideCover deactivates the object so the next call can animate again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class LeprechaunFeatureCover : MonoBehaviour
{
    public Image appear;
    public Image show;

    public float appearSrcScale = 6f;
    [HideInInspector]
    public Action completeCallback;

    public float appearDuration = 1f;
    public float moveDuration = 0.5f;
    public float qBonusDuration = 0.5f;

    public Transform targetTf;
    public GameObject coverBackground;
    public Sprite wildStreak;
    public Sprite wildFreeSpin;
    /// <summary>
    /// True selects the wildStreak sprite and false selects wildFreeSpin; it must be set before
    /// activation because OnEnable reads it.
    /// </summary>
    bool wildStreakType;
    public Image lightImg;

    void OnEnable()
    {
        StartAnimation();
    }

    void StartAnimation()
    {
        if(wildStreakType)
        {
            appear.sprite = wildStreak;
        }
        else
        {
            appear.sprite = wildFreeSpin;
        }

        show.sprite = appear.sprite;

        appear.SetNativeSize();
        show.SetNativeSize();

        RectTransform showRtf = (RectTransform)show.gameObject.transform;
        showRtf.gameObject.SetActive(false);
        RectTransform appearRtf = (RectTransform)appear.gameObject.transform;
        appearRtf.gameObject.SetActive(true);

        // The starting state is reset on every run, so repeated activations all begin scaled up,
        // centred and fully transparent.
        appearRtf.localScale = new Vector3(appearSrcScale, appearSrcScale, 1);
        appearRtf.localPosition = default(Vector3);
        appearRtf.gameObject.SetActive(true);
        Color c = appear.color;
        c.a = 0;
        appear.color = c;


        Transform lightTf = lightImg.transform;
        lightTf.gameObject.SetActive(false);
        lightTf.localScale = new Vector3(1, 1, 1);
        Color lightImgColor = lightImg.color;
        // The light's alpha is restored because the previous run faded it to 0.
        lightImgColor.a = 1f;
        lightImg.color = lightImgColor;


        // The fade runs alongside the sequence rather than as one of its steps.
        appear.DOFade(1, appearDuration);
        var time1 = appearDuration * 0.5f;
        // With appearDuration 1, time1 is 0.5 and time2 is 0.25, so the scale-down, dip and return
        // total 1 and match the fade.
        var time2 = (appearDuration - time1) * 0.5f;

        DOTween.Sequence()
        .Append(appearRtf.DOScale(1, time1).SetEase(Ease.Linear))
        .Append(appearRtf.DOScale(0.9f, time2).SetEase(Ease.Linear))
        .Append(appearRtf.DOScale(1f, time2).SetEase(Ease.Linear))
        .Append(appearRtf.DOLocalMove(targetTf.localPosition, moveDuration).SetEase(Ease.Linear).OnComplete(() =>
        {
            appearRtf.gameObject.SetActive(false);
            showRtf.gameObject.SetActive(true);
            var rect = showRtf.rect;
            var startPos = showRtf.localPosition;
            // A separate sequence nudges the image 2% of its width right and 2% of its height
            // down, then back, while the main sequence moves on to scaling.
            DOTween.Sequence().Append(showRtf.DOLocalMove(startPos + new Vector3(rect.width * 0.02f, -rect.height * 0.02f), qBonusDuration * 0.5f))
            .Append(showRtf.DOLocalMove(startPos, qBonusDuration * 0.5f))
            .SetEase(Ease.Linear);
        }))
        .Append(showRtf.DOScale(0.9f, qBonusDuration * 0.5f))
        .Append(showRtf.DOScale(1, qBonusDuration * 0.5f).SetEase(Ease.OutBack).OnComplete(()=>{
            lightTf.gameObject.SetActive(true);
            // The light's parent is sized and placed to match the shown image, so the flash covers
            // it.
            RectTransform lightRtf = lightTf.parent as RectTransform;
            lightRtf.SetSize(showRtf.GetSize());
            lightRtf.localPosition = showRtf.localPosition;
        }))
        .Append(lightTf.DOScale(2.5f, 0.15f))
        .Append(lightImg.DOFade(0, 0.3f).OnComplete(()=>{
            lightTf.gameObject.SetActive(false);
            if(completeCallback != null)
                completeCallback();
        }))
        ;
        
    }

    public void WildStreakAppear(Action completeCallback)
    {
        this.completeCallback = completeCallback;
        wildStreakType = true;
        // If the object is already active, OnEnable does not fire again, so the callback runs at
        // once with no animation and no sprite change.
        if(!gameObject.activeSelf)
            gameObject.SetActive(true);
        else
            completeCallback();
    }

    public void WildFreeSpinAppear(Action completeCallback)
    {
        this.completeCallback = completeCallback;
        wildStreakType = false;
        if(!gameObject.activeSelf)
            gameObject.SetActive(true);
        else
            completeCallback();
    }

    public void HideCover()
    {
        gameObject.SetActive(false);
    }
}
