/*
 * Replays a particle system on a schedule. After startDelay, the coroutine calls Play and waits
 * timeLine[i] seconds, stepping through timeLine and counting one loop each time it wraps. It
 * stops once loop passes are done, or never stops when loop is -1. The coroutine starts in Start
 * and is stopped in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PlanParticlePlay : MonoBehaviour
{
    public ParticleSystem particleSystemPlan;

    public float startDelay;
    /// <summary>
    /// Waits between plays; an empty array makes the first index throw.
    /// </summary>
    public float[] timeLine = new float[] { 3f };
    Coroutine emitCoroutine;
    /// <summary>
    /// Number of full passes; for example, loop 2 with timeLine {3,1} plays at 0, 3, 4 and 7
    /// seconds after the delay, then ends; 0 never plays.
    /// </summary>
    public int loop = -1;

    private void Awake()
    {
        if (particleSystemPlan == null)
            particleSystemPlan = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        emitCoroutine = StartCoroutine(ControlTimeLine());
    }

    /// <summary>
    /// Start runs only once, so re-enabling the object does not restart the stopped schedule.
    /// </summary>
    void OnDisable()
    {
        if (emitCoroutine != null)
            StopCoroutine(emitCoroutine);
    }

    public IEnumerator ControlTimeLine()
    {
        yield return new WaitForSeconds(startDelay);
        int i = 0;
        int loopPoint = 0;
        while (loopPoint < loop || loop == -1)
        {
            particleSystemPlan.Play();
            yield return new WaitForSeconds(timeLine[i]);
            i++;
            if (i == timeLine.Length)
            {
                i = 0;
                loopPoint++;
            }
        }
    }

}
