/*
 * Counts a Text up or down from a start value to endValue over duration seconds, showing the value
 * with group separators and reporting each step to onValueUpdate. A request made while the object
 * is inactive is held until OnEnable, and each new request stops the running count first.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class JumpText : MonoBehaviour
{
    private Text textComp;
    public float duration = 2;
    WaitForSeconds sleep = new WaitForSeconds(0.05f);

    public long endValue;
    public long currentValue;
    Coroutine jumpCoroutine;

    bool jumpOnEnable;

    public Action<long, string> onValueUpdate;

    private void Awake()
    {
        textComp = GetComponent<Text>();
    }

    private void OnEnable()
    {
        // jumpCoroutine is still set when deactivation cut a count short, so the count restarts
        // from the last shown value with a fresh timer.
        if (jumpOnEnable || jumpCoroutine != null)
        {
            jumpCoroutine = StartCoroutine(_Jump());
            jumpOnEnable = false;
        }
    }

    public void Jump(long end,float duration)
    {
        this.duration = duration;
        // A duration of 0 sets the end value at once instead of animating.
        Jump(end, duration!=0);
    }


    /// <summary>
    /// Starts from currentValue, so a count continues from wherever the display was left.
    /// </summary>
    public void Jump(long end, bool anima = true)
    {
        Jump(currentValue, end, anima);
    }
    public void Jump(long start,long end,float duration)
    {
        this.duration = duration;
        Jump(start, end, duration != 0  );
    }
    public void Jump(long start, long end, bool anima = true)
    {
        if (jumpCoroutine != null)
        {
            StopCoroutine(jumpCoroutine);
            jumpCoroutine = null;
        }

        endValue = end;
        if(anima)
        {
            currentValue = start;
            if (isActiveAndEnabled)
            {
                jumpCoroutine = StartCoroutine(_Jump());
            }
            else
            {
                jumpOnEnable = true;
            }
        }else
        {
            SetToEndValue();
        }
    }

    void SetToEndValue()
    {
        currentValue = endValue;
        // Fetched here because a Jump on a never-activated object runs before Awake.
        if (textComp == null)
        {
            textComp = GetComponent<Text>();
        }
        textComp.text = currentValue.ToString("N0");
        NotifyListener();
    }
    private IEnumerator _Jump()
    {
        DateTime startTime = DateTime.Now;
        long current = currentValue;

        while (true)
        {
            yield return sleep;

            TimeSpan span = System.DateTime.Now - startTime;
            if (span.TotalSeconds >= duration)
            {
                break;
            }
            
            // Example: 0 to 1000 over 2 seconds shows 250 at 0.5 seconds.
            currentValue = (long)Mathf.Lerp(current, endValue, (float)(span.TotalSeconds / duration));
            textComp.text = currentValue.ToString("N0");
            NotifyListener();
        }
        currentValue = endValue;
        textComp.text = currentValue.ToString("N0");

        jumpCoroutine = null;
        NotifyListener();
    }

    private void NotifyListener()
    {
        if (onValueUpdate != null)
        {
            onValueUpdate(currentValue, textComp.text);
        }
    }

}
