/*
 * Enabling records the current scale as the origin and starts an endless yoyo tween to endScale;
 * disabling kills the tween and restores the origin.
 */
using System;
using UnityEngine;
using DG.Tweening;

// 物体在原大小和endScale之间来回缩放, Stop后回到原大小
public class GUIScaleAnimation : MonoBehaviour
{
    public Vector3 endScale = new Vector3(1.1f, 1.1f, 1f);
    public float duration = 0.5f;

    private Sequence sq;
    private Vector3 originScale;

    void OnEnable()
    {
        originScale = transform.localScale;
        Play();
    }

    void OnDisable()
    {
        sq.Kill();
        transform.localScale = originScale;
    }

    public void Play()
    {
        sq = DOTween.Sequence();
        sq.Append(transform.DOScale(endScale, duration));
        sq.SetLoops(-1, LoopType.Yoyo);
        sq.Play();
    }

    public void Stop(Action stopAction)
    {
        sq.OnKill(() => {
            transform.localScale = originScale;
            stopAction();
        });
        // Kill(true) completes the tween first; the OnKill callback then restores the origin scale
        // and calls stopAction, which must not be null.
        sq.Kill(true);
    }
}
