/*
 * Animates one float property of a material by ticking every 0.02 s through InvokeRepeating: it
 * lerps up to a maximum, back down to a minimum, and counts the peaks. Each Animation* entry point
 * writes its target, range and step into the shared fields, then starts its own update method.
 * That method raises process each tick and turns around when Mathf.Approximately finds the target
 * reached. All three paths share these fields, and CancelInvoke stops every invoke on the
 * component, so starting a second animation while one runs overwrites the first one's state.
 */
using System;
using UnityEngine;

public class MaterialPropertyAnimation : MonoBehaviour {
    public string PropertyValueName;
    public float startValue;
    public float currentValue;
    public float maxValue = 1.5f;
    public float minValue = 0.9f;
    public float originMaxValue;
    public float interval;
    public float deltaTime = 5f;
    public float t;
    public int process;
    public Material targetMaterial;
    public int currentloop;
    public int loop;
    public bool valueIncrese = true;
    public float originValue;
    public bool ResetValueOnComplete = true;
    public Action completion;
    public void AnimationFloatProperty(Material target, string valueName,float maxVal, float minVal, float duration, int loops, Action complete,float delay = 0,bool setToOneOnComplete = true, float originVal = 1) {
        PropertyValueName = valueName;
        targetMaterial = target;
        currentValue = target.GetFloat(valueName);
        startValue = currentValue;
        maxValue = maxVal;
        minValue = minVal;
        // If the current value is already at or above maxVal, the animation starts by descending
        // to minVal, and that first leg counts no loop.
        valueIncrese = startValue < maxValue;
        deltaTime = duration;
        // t is the lerp step per 0.02 s tick: a duration of 0.5 gives 25 ticks and t = 0.04. Lerp
        // clamps at 1, so the target is hit exactly on the last tick, which lets Approximately end
        // each leg.
        t = 1/ (deltaTime / 0.02f);
        process = 0;
        loop = loops;
        currentloop = 0;
        completion = complete;
        originValue = originVal;
        ResetValueOnComplete = setToOneOnComplete;
        // delay is the wait before the first tick; ticks then repeat every 0.02 s until
        // CancelInvoke.
        InvokeRepeating("onFloatUpdate",delay, 0.02f);
    }

    void onFloatUpdate() {
       
        process += 1;
        if(valueIncrese) {
            currentValue = Mathf.Lerp(startValue,maxValue, t * process);
            if (Mathf.Approximately(currentValue,maxValue)) {
                currentloop += 1;
                // On the final peak, when resetting is on, the last descent aims at originValue
                // instead of minValue. With start 1, max 1.5, min 0.9, origin 1 and loops 2, the
                // value goes up to 1.5, down to 0.9, up to 1.5, then down to 1 and stops.
                if (currentloop == loop && ResetValueOnComplete) {
                    minValue = originValue;
                }
                startValue = currentValue;
                valueIncrese = false;
                process = 0;
            }
        }else {
            currentValue = Mathf.Lerp(startValue,minValue, t * process);
            if (Mathf.Approximately(currentValue,minValue)) {
                // Completion fires when the minimum is reached after the last counted peak;
                // CancelInvoke stops the ticks, but the SetFloat below still writes the final
                // value.
                if (currentloop >= loop) {
                    if(completion != null) {
                        completion();
                    }
                    if (ResetValueOnComplete) {
                        currentValue = originValue;
                    }
                    CancelInvoke();
                }
                startValue = currentValue;
                valueIncrese = true;
                process = 0;
            }
            
        }
        targetMaterial.SetFloat(PropertyValueName, currentValue);

    }


    /// <summary>
    /// Same setup as AnimationFloatProperty, but it also keeps the original maximum and the pause
    /// length; ResetValueOnComplete and originValue have no effect here.
    /// </summary>
    public void AnimationFloatPropertyWithInterval(Material target, string valueName,float maxVal, float minVal, float duration, int loops, float interVal, Action complete,float delay = 0) {
        PropertyValueName = valueName;
        targetMaterial = target;
        currentValue = target.GetFloat(valueName);
        startValue = currentValue;
        maxValue = maxVal;
        minValue = minVal;
        originMaxValue = maxVal;
        valueIncrese = startValue < maxValue;
        deltaTime = duration;
        interval = interVal;
        t = 1/ (deltaTime / 0.02f);
        process = 0;
        loop = loops;
        currentloop = 0;

        completion = complete;
        InvokeRepeating("onFloatUpdateWithInterval",delay, 0.02f);
    }

    void onFloatUpdateWithInterval() {
       
        process += 1;
        if(valueIncrese) {
            currentValue = Mathf.Lerp(startValue,maxValue, t * process);
            if (Mathf.Approximately(currentValue,maxValue)) {
                currentloop += 1;
                startValue = currentValue;
                valueIncrese = false;
                process = 0;
                // After rising to maxVal and falling to minVal, the next rise aims at 1. Reaching
                // 1 pauses the ticks, restores maxVal and restarts after interval seconds.
                // currentloop grows at both peaks, so one cycle adds 2: loops 4 gives two cycles
                // before completion. If maxVal is 1 itself, the first peak already ends a cycle.
                if (Mathf.Approximately(1,maxValue)) {
                    CancelInvoke();
                    maxValue = originMaxValue;
                    if(currentloop < loop) {
                            InvokeRepeating("onFloatUpdateWithInterval", interval,0.02f);
                            
                    }else {
                            if(completion != null) {
                                completion();
                            }
                    }
                    valueIncrese = true;
                }
            }
        }else {
            currentValue = Mathf.Lerp(startValue,minValue, t * process);
            if (Mathf.Approximately(currentValue,minValue)) {
                startValue = currentValue;
                valueIncrese = true;
                process = 0;
                // Setting maxValue to 1 makes the next rise stop at 1, which the check above
                // treats as the end of a cycle.
                maxValue = 1;
            }
        }
        targetMaterial.SetFloat(PropertyValueName, currentValue);

    }

    /// <summary>
    /// Variant whose last descent always goes to 0; complete is called first, then the property is
    /// left at 0.
    /// </summary>
    public void AnimationFloatProperty2(Material target, string valueName,float maxVal, float minVal, float duration, int loops, Action complete,float delay = 0) {
        PropertyValueName = valueName;
        targetMaterial = target;
        currentValue = target.GetFloat(valueName);
        startValue = currentValue;
        maxValue = maxVal;
        minValue = minVal;
        valueIncrese = startValue < maxValue;
        deltaTime = duration;
        t = 1/ (deltaTime / 0.02f);
        process = 0;
        loop = loops;
        currentloop = 0;

        completion = complete;
        InvokeRepeating("onFloatUpdate2",delay, 0.02f);
    }

    void onFloatUpdate2() {
       
        process += 1;
        if(valueIncrese) {
            currentValue = Mathf.Lerp(startValue,maxValue, t * process);
            if (Mathf.Approximately(currentValue,maxValue)) {
                currentloop += 1;
                if (currentloop == loop) {
                    minValue = 0;
                }
                startValue = currentValue;
                valueIncrese = false;
                process = 0;
            }
        }else {
            currentValue = Mathf.Lerp(startValue,minValue, t * process);
            if (Mathf.Approximately(currentValue,minValue)) {
                if (currentloop >= loop) {
                    if(completion != null) {
                        completion();
                    }
                    currentValue = 0;
                    CancelInvoke();
                }
                startValue = currentValue;
                valueIncrese = true;
                process = 0;
            }
            
        }
        targetMaterial.SetFloat(PropertyValueName, currentValue);

    }
}
