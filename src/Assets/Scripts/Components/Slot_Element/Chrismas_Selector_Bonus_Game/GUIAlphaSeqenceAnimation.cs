/*
 * Fades this GameObject's Image through a list of alpha steps using one DOTween sequence. Each
 * GUIAlpha entry becomes one fade to its endValue over its duration. Play runs after delay, from
 * Start or, with PlayOnEnable set, on every enable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUIAlphaSeqenceAnimation : MonoBehaviour
{
    private Sequence sq;
    public GUIAlpha[] allSequence;
    private Image self;
    public bool PlayOnEnable;
    public bool PlayOnStart = true;
    public float delay;
    public bool isLoop;
    public float interval;
    public int loops;

    private void Start()
    {
        if(self==null)
        {
            self = GetComponent<Image>();
        }
        if (!PlayOnEnable && PlayOnStart)
        {
            Invoke("Play", delay);
        }
    }

    private void OnEnable()
    {
        if (PlayOnEnable)
        {
            if (self == null)
            {
                self = GetComponent<Image>();
            }
            Invoke("Play", delay);
        }
    }

    private void OnDisable()
    {
        sq.Kill();
    }

    public void Play()
    {
        sq = DOTween.Sequence();
        for(int i=0;i<allSequence.Length;i++)
        {
            sq.Append(self.DOFade(allSequence[i].endValue, allSequence[i].duration));
        }
        // The interval is appended before SetLoops, so each pass ends with a pause before it
        // repeats; neither applies unless isLoop is set.
        if(isLoop)
        {
            sq.AppendInterval(interval);
            sq.SetLoops(loops);
        }
        sq.Play();
    }

    public void Stop(Action stopAction)
    {
        sq.OnKill(() => {
            stopAction();
        });
        // Kill(true) first completes the sequence to its final alpha, and the OnKill callback set
        // just above then runs.
        sq.Kill(true);
    }

    public void StopWithOriginAlpha(float time = 0.1f)
    {
        sq.OnKill(() => {
            self.DOFade(0f, time);
        });
        sq.Kill(true);
    }
}
[Serializable]
public class GUIAlpha
{
    public float endValue;
    public float duration;
}
