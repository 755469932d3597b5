/*
 * Small helpers that run timed sequences of actions as coroutines hosted on a MonoBehaviour.
 * RunPlan alternates waits and actions for a set number of passes, and CycleRun repeats one action
 * at a fixed interval. Both keep the coroutine they start, so Stop can end it. The Builder1
 * methods set the host and options and return the same object, so a call can be chained as new
 * RunPlan().Builder1(this, 2).Start(actions, waits).
 */
using System;
using System.Collections;
using UnityEngine;

namespace slotgame.toolkit.coroutine
{
    /// <summary>
    /// Base class that holds the host component and the last coroutine it started.
    /// </summary>
    public class CoroutineRun
    {
        public MonoBehaviour mono;
        public Coroutine coroutineCache;

        protected void StartCoroutine(IEnumerator routine)
        {
            // With no host nothing starts, and coroutineCache keeps its previous value.
            if (mono == null)
            {
                return;
            }

            coroutineCache = mono.StartCoroutine(routine);
        }

        /// <summary>
        /// Returns null, so a caller can stop a coroutine and clear its field in one statement, as
        /// in c = SafeStop(c).
        /// </summary>
        public Coroutine SafeStop(Coroutine coroutine)
        {
            if (mono == null)
            {
                return null;
            }

            if (coroutine == null)
            {
                return null;
            }

            mono.StopCoroutine(coroutine);
            return null;
        }

        public void SafeStop()
        {
            // Stops the cached coroutine but leaves coroutineCache set.
            SafeStop(coroutineCache);
        }
    }

    public class RunPlan : CoroutineRun
    {
        /// <summary>
        /// Number of passes: 0 runs none, a positive count runs that many, and -1 repeats without
        /// end.
        /// </summary>
        public int loop;

        public RunPlan Builder1(MonoBehaviour mono, int loop)
        {
            this.loop = loop;
            this.mono = mono;
            return this;
        }

        public void Start(Action[] actions, float[] waits)
        {
            StartCoroutine(_Start(actions, waits));
        }

        public void Stop()
        {
            SafeStop();
        }

        public IEnumerator _Start(Action[] actions, float[] waits)
        {
            var waitfors = new WaitForSeconds[waits.Length];
            for (int i = 0; i < waitfors.Length; i++)
            {
                // A near-zero wait leaves a null slot, which the loop below skips instead of
                // yielding a zero-second wait.
                if (Mathf.Approximately(0, waits[i]))
                {
                    continue;
                }

                waitfors[i] = new WaitForSeconds(waits[i]);
            }

            int actionCount = actions.Length;
            int waitsCount = waitfors.Length;
            int max = Mathf.Max(actionCount, waitsCount);
            int loopCount = loop;
            while (true)
            {
                if (loopCount == 0)
                {
                    break;
                }

                // Each step waits for waits[i] and then runs actions[i], and the shorter array
                // simply stops contributing. With actions A and B, waits 1 and 0, and loop 2, the
                // run is: wait 1 s, A, B, wait 1 s, A, B.
                for (int i = 0; i < max; i++)
                {
                    if (i < waitsCount)
                    {
                        if (waitfors[i] != null)
                        {
                            yield return waitfors[i];
                        }
                    }

                    if (i < actionCount)
                    {
                        actions[i]();
                    }
                }

                if (loopCount == -1)
                {
                    yield return null; // an endless plan whose waits are all zero still gives each frame its turn
                    continue;
                }

                // The -1 case returns above before this decrement; any other negative start moves
                // away from 0, so it never ends either.
                loopCount--;
            }
        }
    }

    public class CycleRun
    {
        public MonoBehaviour mono;

        private Coroutine coroutineCycle;

        /// <summary>
        /// True runs the action first and then waits; false waits first, so the first call comes
        /// one interval after Start.
        /// </summary>
        public bool runBeforeWait = true;

        public CycleRun Builder1(MonoBehaviour mono, bool runBeforeWait)
        {
            this.mono = mono;
            this.runBeforeWait = runBeforeWait;
            return this;
        }

        public void Start(Action action, float interval)
        {
            coroutineCycle = mono.StartCoroutine(_Start(action, interval));
        }

        public void Stop()
        {
            if (coroutineCycle != null)
            {
                mono.StopCoroutine(coroutineCycle);
                coroutineCycle = null;
            }
        }


        public IEnumerator _Start(Action action, float interval)
        {
            var wf = new WaitForSeconds(interval);
            while (true)
            {
                if (runBeforeWait)
                {
                    // A null action is tolerated, and the cycle just keeps waiting.
                    if (action != null)
                    {
                        action();
                    }
                }

                yield return wf;

                if (!runBeforeWait)
                {
                    if (action != null)
                    {
                        action();
                    }
                }
            }
        }
    }
}
