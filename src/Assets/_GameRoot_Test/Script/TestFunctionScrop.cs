/*
 * Exercises RunPlan by logging alternating Show and Hide messages. A four-step sequence starts in
 * OnEnable and stops in OnDisable.
 */
using System;
using UnityEngine;
using slotgame.toolkit.coroutine;

public class TestFunctionScrop : MonoBehaviour
{
    RunPlan runPlan;
    // Use this for initialization
    void Awake()
    {
        // Built in Awake so it exists before OnEnable starts it.
        runPlan = new RunPlan().Builder1(this, 1);
    }
    void Start()
    {
    }
    private void OnEnable()
    {
        Action[] actions =
        {
            Show,
            Hide,
            Show,
            Hide,
        };
        float[] waits =
        {
            0, 1, 1, 1,
        };
        runPlan.Start(actions, waits);
    }

    private void OnDisable()
    {
        runPlan.Stop();
    }
    public void Show()
    {
        DLog.Log("Show");
    }
    public void Hide()
    {
        DLog.Log("Hide");
    }
}
