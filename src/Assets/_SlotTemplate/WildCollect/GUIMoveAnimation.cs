/*
 * Slides a UI element from FormPosition to its current anchored position each time the object is
 * enabled, then fades its image out, runs completion and destroys the object. An optional action
 * runs partway through the slide.
 */
using UnityEngine;
using DG.Tweening;

public class GUIMoveAnimation : MonoBehaviour
{
    RectTransform rt;
    UnityEngine.UI.Image img;

    public Vector2 FormPosition;
    public float duration;
    /// <summary>
    /// The empty default delegate lets completion() be called safely when no one has subscribed.
    /// </summary>
    public TweenCallback completion = delegate { };
    public AnimationAction action;
    void OnEnable()
    {
        if (rt == null) { rt = GetComponent<RectTransform>(); }
        if (img == null) { img = GetComponent<UnityEngine.UI.Image>(); }
        if (action != null)
        {
            // The delay is actionPosition × duration, so 0.5 with a 2 s slide fires the action
            // after 1 s.
            Invoke("InvokeAction", action.actionPosition * duration);
        }
        rt.DOAnchorPos(FormPosition, duration).From().OnComplete(() =>
        {
            img.DOFade(0, 0.5f).OnComplete(() =>
            {
                completion();
                Destroy(gameObject);
            });
        });
    }

    private void InvokeAction()
    {
        if(action != null)
        {
            action.DoAction();
        }
    }
}
