/*
 * A PaylineFX subclass that shows winning paylines using pooled DrawSingleLine objects. Start
 * builds an end colour for each palette colour. CreateLines makes one pooled line per feature, but
 * only when none exist. ShowAll draws every line at once; its interval overload hides them after 2
 * s and starts ShowOrdered, which shows lines one at a time in a coroutine and raises the Notify
 * events. Clear cancels pending steps and the coroutine, returns each line object to the pool and
 * empties the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace slotgame.toolkit.line.particleline
{
    public class ParticleDrawLine : PaylineFX
    {
        public ObjectPoolSimple simpleObjectPool;

        public float duration = 1.5f;
        public float flashStayDuration = 0.4f;

        Vector2 blendFactor = new Vector2(0.5f, 0.5f);

        List<DrawSingleLine> drawLines = new List<DrawSingleLine>();

        Color[] endColors;
        public ColorArray colorArray;

        Coroutine orderCoroutine;

        protected override void Start()
        {
            base.Start();
            endColors = new Color[colorArray.colors.Length];
            for (int i = 0; i < endColors.Length; i++)
            {
                // endColors pairs index by index with colorArray.colors and is built with
                // ColorUtils.UpdateS at 0.9.
                endColors[i] = ColorUtils.UpdateS(0.9f, colorArray.colors[i]);
            }
        }

        DrawSingleLine CreatePayline(int[] payline, bool flash, Color color, Color endColor)
        {
            var dl = new DrawSingleLine();
            // The pooled object needs a LineRenderer on itself and a ParticleSystem on its first
            // child, which Setup reads.
            var rtf = simpleObjectPool.New().transform as RectTransform;
            rtf.SetParent(transform);
            rtf.localPosition = Vector3.zero;
            rtf.SetSize((this.transform as RectTransform).GetSize());
            dl.Setup(
                this,
                rtf,
                rtf.GetChild(0),
                xcount,
                ycount,
                payline
            );
            
            var ls = new LineStyle();
            ls.Builder1(dl.monoCtx, dl.lineRenderer, dl.particleSystem, flashStayDuration);
            ls.SetColor(color, endColor);
            dl.lineStyle = ls;

             // ShowAll creates lines with flash on, so every line starts pulsing as soon as it is
             // built.
             if(flash)
                ls.Flash();

            return dl;
        }

        void CreateLines(List<WildPaylineFeature> features)
        {
            // Lines are built only when the list is empty, so a later call with other features
            // reuses the existing lines until Clear.
            if(drawLines.Count == 0)
            {
                for (int i = 0; i < features.Count; i++)
                {
                    // The palette repeats: with 4 colours, the fifth feature uses colour index 0.
                    drawLines.Add(CreatePayline(features[i].payline, true, colorArray.colors[i % colorArray.colors.Length], endColors[i % endColors.Length]));
                }
            }
        }
        public override bool ShowingAPayline()
        {
            foreach (var dl in drawLines)
            {
                if (dl.Drawing)
                    return true;
            }
            return false;
        }
        public override void ShowAll(List<WildPaylineFeature> features)
        {
            if (features.Count == 0)
                return;
            CreateLines(features);

            foreach (var dl in drawLines)
            {
                dl.DrawLine();
            }
        }
        public override void ShowAll(List<WildPaylineFeature> features, float interval)
        {
            if (features.Count == 0)
                return;
            ShowAll(features);
            // After 2 s the static lines are hidden and the one-at-a-time cycle starts; Clear
            // cancels this through stepOps.
            stepOps.NextStep(() => {
                Hide();
                ShowOrdered(features, interval);
            }, 2f);
        }

        public override void ShowOrdered(List<WildPaylineFeature> features, float interval)
        {
            if (features.Count == 0)
                return;
            CreateLines(features);
            orderCoroutine = StartCoroutine(_ShowOrdered(features, interval));
        }

        IEnumerator _ShowOrdered(List<WildPaylineFeature> features, float interval)
        {
            var wfs_payline_grid_interval = new WaitForSeconds(interval);
            int index = 0;
            DrawSingleLine previous = null;
            while (true)
            {
                // The same index also reads features, so features must have at least as many
                // entries as drawLines, as it does when the lines were built from the same list.
                if (index == drawLines.Count)
                {
                    index = 0;
                }

                if (drawLines.Count > 0)
                {
                    // The previous line is stopped and hidden before the next one is drawn; with a
                    // single line, that same line is hidden and redrawn on every turn.
                    if(previous != null)
                    {
                        previous.lineStyle.Stop();
                        previous.Hide();
                        NotifyHideLine();
                    }

                    var line = drawLines[index];
                    line.DrawLine(duration);
                    // Each turn starts a fresh colour sequence, because Stop killed the previous
                    // one.
                    line.lineStyle.Flash();
                    previous = line;
                    NotifyShowLine(features[index]);
                }

                index++;
                yield return wfs_payline_grid_interval;
                // Raised after the wait, just before the next line is shown.
                NotifyShowALineComplete();
            }
        }

        public void Hide()
        {
            foreach (var dl in drawLines)
            {
                dl.lineStyle.Stop();
                dl.Hide();
            }
        }

        public override void Clear()
        {
            stepOps.Cancel();
            
            orderCoroutine = SafeStopCoroutine(orderCoroutine);
            foreach (var dl in drawLines)
            {
                dl.lineStyle.Stop();
                // The GameObject is taken before dl.Clear sets tfCtx to null.
                var g = dl.tfCtx.gameObject;
                dl.Clear();
                simpleObjectPool.Return(g);
            }
            drawLines.Clear();
            NotifyOnClear();
        }
    }
}
