/*
 * Blinks a sibling component of type T by flipping its enabled flag forever, staying on for
 * enableDuration and off for disableDuration. The starting phase follows the component's state
 * when the GameObject is enabled; deactivating the object stops the coroutine and re-enabling
 * starts a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableDisable<T> : MonoBehaviour where T : MonoBehaviour
{
    T component;

    public float enableDuration = 0.2f;
    public float disableDuration = 0.2f;

    /// <summary>
    /// Overrides must call this base, or component stays null and OnEnable fails.
    /// </summary>
    public virtual void Awake()
    {
        component = GetComponent<T>();
    }
    private void OnEnable()
    {
        if(component.enabled)
        {
            StartCoroutine(EnableDisableAnima());
        }
        else
        {
            StartCoroutine(DisableEnableAnima());
        }
    }

    IEnumerator EnableDisableAnima()
    {
        WaitForSeconds _enable = new WaitForSeconds(enableDuration);
        WaitForSeconds _disable = new WaitForSeconds(disableDuration);
        while (true)
        {
            yield return _enable;
            component.enabled = false;
            yield return _disable;
            component.enabled = true;
        }
    }

    IEnumerator DisableEnableAnima()
    {
        WaitForSeconds _enable = new WaitForSeconds(enableDuration);
        WaitForSeconds _disable = new WaitForSeconds(disableDuration);
        while (true)
        {
            yield return _disable;
            component.enabled = true;
            yield return _enable;
            component.enabled = false;
        }
    }
}
