/*
 * Plays a single DOTween scale, rotation or local-move tween on this transform toward targetValue.
 * Enabling the object starts it and disabling it stops it. Each start first resets the transform
 * to the pose captured on the first run, so replays always begin from the same place.
 */
using DG.Tweening;
using UnityEngine;

public class TransformAnimation : MonoBehaviour
{
    public enum Type { scale, rotate, translate }
    [SerializeField] Type type;

    public Vector3 targetValue;
    [HideInInspector] public Tweener tr;
    public Ease ease = Ease.Linear;
    [SerializeField] float duration = 1;
    [SerializeField] int loops = 1;
    public float delay;
    /// <summary>
    /// The origin is captured only once, so later restarts do not take a half-animated pose as
    /// their new starting point.
    /// </summary>
    bool backupOrigin = true;
    Vector3 origin;
    public Tweener StartAnima()
    {
        if (backupOrigin)
        {
            switch (type)
            {
                case Type.scale: origin = transform.localScale; break;
                case Type.rotate: origin = transform.localRotation.eulerAngles; break;
                case Type.translate: origin = transform.localPosition; break;
            }
            backupOrigin = false;
        }

        if (tr != null && tr.IsPlaying())
        {
            // Completing the running tween snaps it to its end state before it is replaced, so two
            // tweens never drive the same property.
            tr.Complete();
        }

        switch (type)
        {
            case Type.scale:
                transform.localScale = origin;
                tr = transform.DOScale(targetValue, duration);
                break;
            case Type.rotate:
                transform.localRotation = Quaternion.Euler(origin.x, origin.y, origin.z);
                // FastBeyond360 allows target angles above 360 to spin through full turns instead
                // of taking the shortest path.
                tr = transform.DOLocalRotate(targetValue, duration, RotateMode.FastBeyond360);
                break;
            case Type.translate:
                transform.localPosition = origin;
                tr = transform.DOLocalMove(targetValue, duration);
                break;
        }
        tr.SetEase(ease)
            .SetDelay(delay);
        // A loops value of 1, 0 or any negative other than -1 leaves the tween playing once; -1
        // loops it forever.
        if (loops > 1 || loops == -1)  tr.SetLoops(loops);
        return tr;
    }

    public void StopAnima( )
    {
        // A tween that has already completed is not killed, and its reference stays in tr.
        if (tr != null && !tr.IsComplete())
        {
            tr.Kill();
            tr = null;
        }
    }

    void OnDisable()
    {
        StopAnima();
    }
    void OnEnable()
    {
        // Each enable restarts the tween from the saved origin.
        StartAnima();
    }


}
