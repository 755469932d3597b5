/*
 * Static helpers that show and hide UI with DOTween animations. Display and DisplayAtPosition load
 * a prefab through ResourcesEx and instantiate it under a parent found by name. They can wrap it
 * in a "Shadow" backdrop that fades in, and they grow the content from zero scale. Disappear
 * reverses this and can destroy the result. DisplayExistedView and HideExistedView animate views
 * that already exist. The static subviews dictionary caches views by key:
 * DisplayAndStoreToSubviews fills it and CleanSubviews sets it to null. DisplayAndStoreToSubviews,
 * ContainView and AddSubview each handle a null dictionary, so these calls work in any order.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class GUIView : MonoBehaviour
{
    /// <summary>
    /// Shared by every caller. A stored view that has been destroyed compares equal to null, and
    /// ContainView and AddSubview check for this.
    /// </summary>
    public static Dictionary<string, RectTransform> subviews = new Dictionary<string, RectTransform>();
    /// <summary>
    /// 显示,背景透明100%
    /// </summary>
    /// <param name="targetParent">要显示的物体的父物体</param>
    /// <param name="targetPath">物体的预制体那么</param>
    /// <param name="time">动画时间</param>
    /// <returns></returns>
    public static GameObject Display(string targetParent, string targetPath, float time = 0.5f, bool ShadowOn = true, Ease ease = Ease.Unset, bool ignoreTimeScale = false, bool directlyDisplay = false)
    {
        // targetParent must name an active scene object, because GameObject.Find only finds active
        // objects.
        GameObject parent = GameObject.Find(targetParent);

        if (ShadowOn)
        {
            #region create shadow
            // The backdrop prefab is loaded and instantiated anew on every call, so each shadowed
            // view gets its own backdrop.
            GameObject shadowLayer = ResourcesEx.Load<GameObject>("MailBox/Prefab/Shadow");
            GameObject instancedShadow = Instantiate(shadowLayer);

            GameObject instancedTarget = Instantiate(ResourcesEx.Load<GameObject>(targetPath));
            // Passing false to SetParent keeps the prefab's local values, which the following
            // lines then set to the parent's center.
            instancedShadow.transform.SetParent(parent.transform, false);
            instancedShadow.transform.localPosition = Vector3.zero;
            instancedShadow.transform.localScale = new Vector3(1.01f, 1.01f, 1.01f);
            // From() makes the Image start at alpha 0 and fade back to its prefab alpha. This
            // tween sits outside the sequence, so it always runs on scaled time and ignores
            // ignoreTimeScale.
            instancedShadow.GetComponent<Image>().DOFade(0, time).From();
            // The content becomes a child of the backdrop. Disappear with shadow set to true
            // relies on this layout, because it reads the backdrop from target.transform.parent.
            instancedTarget.transform.SetParent(instancedShadow.transform, false);
            instancedTarget.transform.localPosition = Vector3.zero;
            instancedTarget.transform.localScale = Vector3.one;

            // Activates prefabs that were saved inactive, so the scale tween is visible.
            if (!instancedTarget.activeSelf)
            {
                instancedTarget.SetActive(true);
            }

            //是否直接显示
            if (directlyDisplay)
                return instancedShadow;

            // The From scale tween grows the content from zero to the Vector3.one set above, using
            // the given ease. With ignoreTimeScale set to true it runs on unscaled time, so it
            // still plays when Time.timeScale is 0.
            Sequence seq = DOTween.Sequence();
            seq.SetUpdate(ignoreTimeScale);
            seq.Append(instancedTarget.GetComponent<RectTransform>().DOScale(Vector3.zero, time).
            SetEase(ease).From());

            // Returns the backdrop, not the content, so callers must look at its child to reach
            // the prefab.
            return instancedShadow;
            #endregion
        }
        else
        {
            // Without a shadow, the content is parented directly and is itself the returned
            // object.
            GameObject instancedTarget = Instantiate(ResourcesEx.Load<GameObject>(targetPath));
            instancedTarget.transform.SetParent(parent.transform, false);
            instancedTarget.transform.localPosition = Vector3.zero;
            instancedTarget.transform.localScale = Vector3.one;

            if (!instancedTarget.activeSelf)
            {
                instancedTarget.SetActive(true);
            }

            //是否直接显示
            if (directlyDisplay)
                return instancedTarget;

            Sequence seq = DOTween.Sequence();
            seq.SetUpdate(ignoreTimeScale);
            seq.Append(instancedTarget.GetComponent<RectTransform>().DOScale(Vector3.zero, time).
            SetEase(ease).From());

            return instancedTarget;
        }
    }

    /// <summary>
    /// Works like Display, but places the returned root at targetPos in the parent's local space,
    /// and the backdrop scale is 1.05 instead of 1.01.
    /// </summary>
    public static GameObject DisplayAtPosition(string targetParent, string targetPath, Vector3 targetPos, float time = 0.5f, bool ShadowOn = true, Ease ease = Ease.Unset,
        bool ignoreTimeScale = false, bool directlyDisplay = false)
    {
        GameObject parent = GameObject.Find(targetParent);

        if (ShadowOn)
        {
            #region create shadow
            GameObject shadowLayer = ResourcesEx.Load<GameObject>("MailBox/Prefab/Shadow");
            GameObject instancedShadow = Instantiate(shadowLayer);

            GameObject instancedTarget = Instantiate(ResourcesEx.Load<GameObject>(targetPath));
            instancedShadow.transform.SetParent(parent.transform, false);
            // When a shadow is used, only the backdrop moves to targetPos; the content stays
            // centered inside it.
            instancedShadow.transform.localPosition = targetPos;
            instancedShadow.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            instancedShadow.GetComponent<Image>().DOFade(0, time).From();
            instancedTarget.transform.SetParent(instancedShadow.transform, false);
            instancedTarget.transform.localPosition = Vector3.zero;
            instancedTarget.transform.localScale = Vector3.one;

            if (!instancedTarget.activeSelf)
            {
                instancedTarget.SetActive(true);
            }

            //是否直接显示
            if (directlyDisplay)
                return instancedShadow;

            Sequence seq = DOTween.Sequence();
            seq.SetUpdate(ignoreTimeScale);
            seq.Append(instancedTarget.GetComponent<RectTransform>().DOScale(Vector3.zero, time).
            SetEase(ease).From());

            return instancedShadow;
            #endregion
        }
        else
        {
            GameObject instancedTarget = Instantiate(ResourcesEx.Load<GameObject>(targetPath));
            instancedTarget.transform.SetParent(parent.transform, false);
            instancedTarget.transform.localPosition = targetPos;
            instancedTarget.transform.localScale = Vector3.one;

            if (!instancedTarget.activeSelf)
            {
                instancedTarget.SetActive(true);
            }

            //是否直接显示
            if (directlyDisplay)
                return instancedTarget;

            Sequence seq = DOTween.Sequence();
            seq.SetUpdate(ignoreTimeScale);
            seq.Append(instancedTarget.GetComponent<RectTransform>().DOScale(Vector3.zero, time).
            SetEase(ease).From());

            return instancedTarget;
        }
    }

    /// <summary>
    /// The fade and the shrink start together and both run on scaled time. Destruction waits for
    /// the shrink's OnComplete, so a call with time 0.5 removes the objects after about 0.5 s.
    /// </summary>
    public static void Disappear(GameObject target, float time = 0.5f, bool shadow = false, Ease ease = Ease.Unset, bool destroy = false)
    {
        if (shadow)
            target.transform.parent.GetComponent<Image>().DOFade(0, time);
        target.GetComponent<RectTransform>().DOScale(Vector3.zero, time).SetEase(ease).OnComplete(() =>
        {
            if (destroy)
            {
                if (shadow)
                    Destroy(target.transform.parent.gameObject, 0.1f);
                Destroy(target);
            }
        });
    }

    /// <summary>
    /// 显示一个已经存在的view
    /// </summary>
    /// <param name="viewToShow"></param>
    /// <param name="targetScale"></param>
    /// <param name="duration"></param>
    /// <param name="ignoreTimeScale"></param>
    /// <param name="bgIsShadow"></param>
    public static void DisplayExistedView(RectTransform viewToShow, Vector3 targetScale, float duration, bool ignoreTimeScale=false, bool bgIsShadow = false, bool directlyDisplay = false)
    {
        if (viewToShow == null)
        {
            GUIDebug.LogError("gameobject cann't be null");
            return;
        }

        // The view is activated first so that the scale animation can be seen.
        if (!viewToShow.gameObject.activeSelf)
            viewToShow.gameObject.SetActive(true);

        //是否直接显示
        if (directlyDisplay)
            return;

        Sequence seq = DOTween.Sequence();
        seq.SetUpdate(ignoreTimeScale);
        // The tween runs from the view's current scale to targetScale, so a view left at zero
        // scale by HideExistedView grows back.
        seq.Append(viewToShow.DOScale(targetScale, duration));
        if (bgIsShadow)
        {
            // The fade is only appended when the backdrop is almost invisible (alpha at most
            // 0.01), so a visible backdrop is not faded again. Because it is appended, it starts
            // after the scale tween: with a duration of 0.3, the scale runs from 0 to 0.3 s and
            // the fade to alpha 0.5 runs from 0.3 to 0.6 s.
            if (viewToShow.GetComponent<Image>().color.a <= 0.01f)
            {
                seq.Append(viewToShow.GetComponent<Image>().DOFade(0.5f, duration));
            }
        }
    }

    public static void HideExistedView(RectTransform viewToShow, float duration, bool deactiveAfterComplete = false, bool directlyDisplay = false)
    {
        if (viewToShow == null)
        {
            GUIDebug.LogError("gameobject cann't be null");
            return;
        }

        //是否直接显示
        if (directlyDisplay)
        {
            // The immediate path skips the animation but still honours deactiveAfterComplete.
            if (deactiveAfterComplete)
                viewToShow.gameObject.SetActive(false);
            return;
        }

        // The view is left at zero scale, and it runs on scaled time because no SetUpdate is
        // applied.
        viewToShow.DOScale(Vector3.zero, duration).OnComplete(() => {
            if (deactiveAfterComplete)
            {
                viewToShow.gameObject.SetActive(false);
            }
        });
    }

    public static GameObject DisplayAndStoreToSubviews(string key, string targetParent, string targetPath, float time = 0.5f,
        bool ShadowOn = true, Ease ease = Ease.Unset, bool ignoreTimeScale = false, bool directlyDisplay = false)
    {
        // The dictionary is recreated here because CleanSubviews sets it to null.
        if(subviews==null)
        {
            subviews = new Dictionary<string, RectTransform>();
        }
        // When ShadowOn is true, Display returns the backdrop, so the key stores the backdrop's
        // RectTransform rather than the content's.
        GameObject target = Display(targetParent, targetPath, time, ShadowOn, ease, ignoreTimeScale, directlyDisplay);
        // The indexer overwrites any existing entry for the key, unlike AddSubview.
        subviews[key] = target.GetComponent<RectTransform>();
        return target;
    }

    //清楚有存储的view的缓存
    public static void CleanSubviews()
    {
        if (subviews != null)
        {
            // Entries are only forgotten; the cached views themselves are not destroyed.
            subviews.Clear();
            subviews = null;
        }
    }

    //判断subview中是否有存储某一个view
    public static bool ContainView(string key)
    {
        if (subviews == null)
            return false;
        else
        {
            if (subviews.ContainsKey(key))
            {
                // A destroyed view compares equal to null, so its key reports false even though it
                // is still present.
                if (subviews[key] != null)
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }
    }

    //在subviews中存储一个view
    public static void AddSubview(string key, RectTransform rect)
    {
        if (subviews != null)
        {
            // An entry that is still live is kept and the new rect is ignored. It is replaced only
            // when the stored view is null or destroyed; for example, adding "mail" twice keeps
            // the first view.
            if (subviews.ContainsKey(key))
            {
                if (subviews[key] == null)
                {
                    subviews.Remove(key);
                    subviews.Add(key, rect);
                }
            }
            else
            {
                subviews.Add(key, rect);
            }
        }
        else
        {
            subviews = new Dictionary<string, RectTransform>();
            subviews.Add(key, rect);
        }
    }
}
