/*
 * Drives looping DOTween animations on UI images. Start makes the breath image fade in and out
 * forever after a two second delay, and one second later AnimaCrossStar starts a staggered scale
 * pulse on each cross star. TimeFrac, ComputeAllDuration and Simulation are pure timing helpers
 * that read no fields.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyCoinsEffect : MonoBehaviour
{
	[SerializeField] Image breathImage;
    Color color;
    float rDegree;
    [SerializeField] Image flowLightImage;
    [SerializeField] Transform[] crosStarts;
    float starScaleDuration = 0.4f;

    private void Start()
    {
		if (null == breathImage)
		{
			// Without an assigned image, the first Image found on this object or its children is
			// used.
			breathImage = GetComponentInChildren<Image> ();
		}
        Invoke("AnimaCrossStar", 1);

        Sequence sq = DOTween.Sequence();

		sq.Append(
			breathImage.DOFade(1, 0.5f).SetEase(Ease.Linear)
			)
			.Append(
                breathImage.DOFade(0, 0.5f).SetEase(Ease.Linear)
		       )
		.SetLoops(-1)
		.SetDelay(2f);
    }

    /// <summary>
    /// Returns the fractional part of time/timeScale; for example, 2.5 and 1 give 0.5, while -2.5
    /// gives -0.5 because the cast truncates toward zero.
    /// </summary>
    float TimeFrac( float time,float timeScale)
    {
        float t = time / timeScale;
        return t - (int)t;
    }
    void AnimaCrossStar()
    {
        for (int i = 0; i < crosStarts.Length; i++)
        {
            Sequence t = DOTween.Sequence();
            t.Append(crosStarts[i].DOScale(1, starScaleDuration))
                .Append(crosStarts[i].DOScale(0, starScaleDuration))
                .SetDelay(i + 1)
                .SetLoops(-1);
        }
    }

    /// <summary>
    /// 整体持续时间
    /// </summary>
    float ComputeAllDuration(float timeScale, int sleepCount)
    {
        // With timeScale 2 and sleepCount 1 this gives 1 second: one lit step plus one dark step,
        // each 0.5 seconds.
        return (sleepCount + 1) * 1f / (timeScale);
    }
    /// <summary>
    /// 判断是亮还是灭
    /// </summary>
    float Simulation(float time, float timeScale, int sleepCount)
    {
        // For example, with timeScale 2 and sleepCount 1, time 0.25 gives step 0 and returns 0.5,
        // while time 0.75 gives step 1 and returns 0.
        float timeTag = time * timeScale;
        int idx = (int)timeTag;
        if (idx % (sleepCount + 1) == 0)
        {
            return timeTag - idx;
        }
        return 0;
    }

}
