/*
 * Plays a chain of anchored-position tweens on this object's RectTransform as one DOTween
 * sequence. It starts once from Start, or on every enable when PlayOnEnable is set. Steps run one
 * after another in array order. Disabling completes and kills the sequence, optionally moving the
 * element to completePosition.
 */
using System;
using DG.Tweening;
using UnityEngine;

[Serializable]
public class GUIAnchorMove
{
    public Vector2 endValue;
    public float duration;
    public AnimationCurve curve;
    public bool useEase;
    public Ease ease;
}

public class GUIAnchorMoveSequenceAnimation : MonoBehaviour
{
    public GUIAnchorMove[] allSequence;
    public bool PlayOnEnable;

    public bool setToCompletePosition;

    public Vector2 completePosition;

    public bool isLoop;
    public LoopType loopType = LoopType.Yoyo;
    public float interval;
    public int loops;

    private Sequence sq;
    private RectTransform self;
    void Start()
    {
        if (self == null)
        {
            self = GetComponent<RectTransform>();
        }
        if (!PlayOnEnable)
        {
            Play();
        }
    }

    void OnEnable()
    {
        if (PlayOnEnable)
        {
            if (self == null)
            {
                self = GetComponent<RectTransform>();
            }
            Play();
        }
    }

    void OnDisable()
    {
        if (setToCompletePosition)
        {
            // Runs after the kill below and moves the element on to completePosition from the
            // final step's position.
            sq.OnKill(() =>
            {
                self.DOAnchorPos(completePosition, 0.05f);
            });
        }
        // Passing true completes the sequence first, so the element lands on the last step's end
        // value.
        sq.Kill(true);
    }


    public void Play()
    {
        sq = DOTween.Sequence();
        for (int i = 0; i < allSequence.Length; i++)
        {
			// useEase picks the preset Ease; otherwise the step's AnimationCurve shapes the
			// motion.
			if(allSequence[i].useEase)
			{
				sq.Append(self.DOAnchorPos(allSequence[i].endValue, allSequence[i].duration).SetEase(allSequence[i].ease));
			}
			else
			{
				sq.Append(self.DOAnchorPos(allSequence[i].endValue, allSequence[i].duration).SetEase(allSequence[i].curve));
			}
        }
	    if(isLoop)
        {
            // anchoredPosition is read when Play runs, so this final step returns the element to
            // where it started over interval seconds before the next loop.
            sq.Append(self.DOAnchorPos(self.anchoredPosition, interval));
            sq.SetLoops(loops, loopType);
        }
        sq.Play();
    }


    /// <summary>
    /// stopAction runs only after the sequence has been completed and killed.
    /// </summary>
    public void Stop(Action stopAction)
    {
        sq.OnKill(() =>
        {
            stopAction();
        });
        sq.Kill(true);
    }
}
