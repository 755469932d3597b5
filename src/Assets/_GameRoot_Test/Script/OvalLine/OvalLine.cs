/*
 * Draws a payline as a chain of pooled image fragments, one for each pair of adjacent reels, and
 * makes them blink. Builder1 must run first. It stores the parent transform and the pool, and sets
 * up a RunPlan with an alternating Show/Hide sequence and its waits. It then places, rotates and
 * scales a fragment between each pair of consecutive path points. StartFlash and StopFlash drive
 * that sequence. Clear stops it, resets every fragment and returns its object to the pool. The
 * lineFrags list is the state that building, blinking and clearing all share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using slotgame.toolkit.coroutine;

namespace slotgame.toolkit.line.OvalLine
{
    public class OvalLine
    {
        public RectTransform transformCtx;
        public ObjectPoolSimple objectPool;
        public float interval;
        /// <summary>
        /// Four alternating steps that end on Hide, so the fragments are hidden after one full
        /// pass.
        /// </summary>
        private Action[] actions;
        private RunPlan runPlan;

        private List<LineFrag> lineFrags = new List<LineFrag>();
        /// <summary>
        /// Passed to RunPlan.Start alongside actions, with matching length; the first entry is zero
        /// and the rest equal the interval.
        /// </summary>
        private float[] waits = new float[4];

        public OvalLine()
        {
        }
        /// <summary>
        /// Rewrites only the wait timings; the public interval field keeps whatever value it had.
        /// </summary>
        public void UpdateInterval(float interval)
        {
            waits[0] = 0;
            waits[1] = interval;
            waits[2] = interval;
            waits[3] = interval;
        }

        /// <summary>
        /// Returns this for chaining. pathPos must hold at least payline.Length + 1 points, since
        /// the last iteration reads pathPos[payline.Length].
        /// </summary>
        public OvalLine Builder1(MonoBehaviour mono, RectTransform transformCtx, ObjectPoolSimple objectPool, float interval, int[] payline, int xcount, int ycount)
        {
            this.transformCtx = transformCtx;
            this.objectPool = objectPool;
            this.interval = interval;

            runPlan = new RunPlan().Builder1(mono, 1);
            actions = new Action[]
            {
                Show,
                Hide,
                Show,
                Hide,
            };
            UpdateInterval(interval);

            Vector3[] pathPos = PaylineComputer.Instance.BuildPaylineExpandPath(transformCtx, xcount, ycount, payline);
            // Column i maps to pathPos[i + 1], so path points are offset by one. A five-column
            // payline builds four fragments from points 1 through 5.
            for (int i = 0; i < payline.Length - 1; i++)
            {
                Vector3 first = pathPos[i + 1];
                Vector3 second = pathPos[i + 2];
                // Each fragment sits at the midpoint of its segment and is rotated by the
                // arctangent of the slope. A slope of 1 gives 45 degrees. Atan returns -90 to 90,
                // so a segment keeps the same angle whichever way along it the points run.
                Vector3 pos = (first + second) / 2.0f;
                float k = MathEx.ComputeLineK(first, second);
                float radians = Mathf.Atan(k);
                float degrees = Mathf.Rad2Deg * radians;
                Quaternion q = Quaternion.Euler(0, 0, degrees);

                int rowFirst = payline[i];
                int rowSecond = payline[i + 1];
                int diffRow = Mathf.Abs(rowFirst - rowSecond);
                // Segments that cross rows are longer, so the fragment grows by 20% for each row
                // of difference. For example, rows 0 to 2 give 1.4. Y is scaled by the same
                // amount.
                float scaleX = 1 + 0.2f * diffRow;

                LineFrag lineFrag = CreateLineFrag();
                lineFrags.Add(lineFrag);

                Transform lineFragTransform = lineFrag.transform;
                lineFragTransform.localPosition = pos;
                lineFragTransform.localRotation = q;
                lineFragTransform.localScale = new Vector3(scaleX, scaleX, 1);
            }

            return this;
        }

        public void StartFlash()
        {
            // Needs Builder1 to have created runPlan.
            runPlan.Start(actions, waits);
        }

        public void StopFlash()
        {
            runPlan.Stop();
        }

        public void Show()
        {
            foreach (LineFrag lineFrag in lineFrags)
            {
                lineFrag.Show();
            }
        }

        public void Hide()
        {
            foreach (LineFrag lineFrag in lineFrags)
            {
                lineFrag.Hide();
            }
        }

        public void Clear()
        {
            // Stopping first keeps the plan from toggling images on objects that are already back
            // in the pool.
            StopFlash();
            foreach (LineFrag lineFrag in lineFrags)
            {
                lineFrag.Reset();
                objectPool.Return(lineFrag.gameObject);
            }
            lineFrags.Clear();
        }

        /// <summary>
        /// Parents the pooled object under transformCtx at the local origin; Builder1 then
        /// overwrites its position.
        /// </summary>
        GameObject TakFromPool()
        {
            GameObject gameObject = objectPool.New();
            Transform t = gameObject.transform;
            t.SetParent(transformCtx);
            t.localPosition = Vector3.zero;
            return gameObject;
        }

        LineFrag CreateLineFrag()
        {
            GameObject gameObject = TakFromPool();
            return new LineFrag(gameObject);
        }

        /// <summary>
        /// Wraps one pooled object and caches its Image and Transform. Visibility is switched
        /// through Image.enabled, not by activating the GameObject.
        /// </summary>
        class LineFrag
        {
            public GameObject gameObject;
            public Transform transform;
            private Image image;

            public LineFrag(GameObject gameObject)
            {
                this.gameObject = gameObject;
                image = gameObject.GetComponent<Image>();
                transform = gameObject.transform;
            }

            /// <summary>
            /// Restores the default transform and disables the image, so the object goes back to
            /// the pool in a neutral, hidden state.
            /// </summary>
            public void Reset()
            {
                transform.localPosition = Vector3.zero;
                transform.localRotation = PaylineFX.ZeroRotation;
                transform.localScale = Vector3.one;
                image.enabled = false;
            }

            public void Show()
            {
                if (!image.enabled)
                {
                    image.enabled = true;
                }
            }

            public void Hide()
            {
                if (image.enabled)
                {
                    image.enabled = false;
                }
            }
        }
    }
}
