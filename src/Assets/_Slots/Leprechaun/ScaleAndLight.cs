/*
 * On Start, after delay, pulses two children over duration, each half taking duration / 2. Child
 * 0's image grows to maxScale, fades out and is deactivated. Child 1 grows to maxScale and returns
 * to normal size.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ScaleAndLight : MonoBehaviour
{
    private Transform lightTf;

    private Transform textTf;
    public float delay = 0;
    public float maxScale = 1.1f;
    public float duration = .8f;

    void Start()
    {
        lightTf = transform.GetChild(0);
        textTf = transform.GetChild(1);

        DOTween.Sequence()
            .Append(lightTf.DOScale(maxScale, duration / 2))
            .Append(lightTf.GetComponent<Image>().DOFade(0, duration / 2))
            .SetEase(Ease.Linear)
            .SetDelay(delay)
            .OnComplete(() =>
            {
                lightTf.gameObject.SetActive(false);
            });

        DOTween.Sequence()
            .Append(textTf.DOScale(maxScale , duration / 2))
            .Append(textTf.DOScale(1 , duration / 2))
            .SetEase(Ease.Linear)
            .SetDelay(delay);
    }
 
}
