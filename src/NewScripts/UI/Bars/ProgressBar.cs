/*
 * Base bar: SetProgress stores the value unclamped, then calls the subclass's UpdateProgress to
 * redraw.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public abstract class ProgressBar : EasyMonoBehaviour
{
    [Range(0.0f, 1.0f)]
    public float progress = 0.0f;

    public virtual void SetProgress(float p)
    {
        progress = p;
        UpdateProgress();
    }

    public abstract void UpdateProgress();
}
