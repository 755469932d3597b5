/*
 * Gives components delayed calls built on coroutines and shortcuts onto the shared EventBus.bus,
 * so subclasses can subscribe without reaching the bus directly.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A MonoBehaviour with delayed calls and game-event listening.
/// </summary>
public class EasyMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// The action runs after delay seconds of scaled game time; stopping the returned coroutine
    /// cancels it.
    /// </summary>
    public Coroutine DelayInvoke(float delay, Action action)
    {
        return StartCoroutine(Delay(delay, action));
    }

    IEnumerator Delay(float delay, Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    /// <summary>
    /// Returns null, so callers can write field = SafeStopCoroutine(field) to stop the coroutine
    /// and clear their handle in one step.
    /// </summary>
    public Coroutine SafeStopCoroutine(Coroutine coroutine)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        return null;
    }

    public Rect GetRect(GameObject go)
    {
        return go.GetComponent<RectTransform>().rect;
    }

    public RectTransform GetRectTransform()
    {
        return transform as RectTransform;
    }

    public void AddListener<T>(Action<EventArgs> listener) where T : EventArgs
    {
        EventBus.bus.AddListener<T>(listener);
    }

    public void RemoveListener<T>(Action<EventArgs> listener) where T : EventArgs
    {
        EventBus.bus.RemoveListener<T>(listener);
    }
}
