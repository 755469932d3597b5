/*
 * Shows winning paylines by lighting their cells in a grid layout, either all at once or one
 * payline at a time on a repeating timer. ShowAll with an interval first shows everything, then
 * schedules a step that clears the grid and starts the one-at-a-time cycle. Clear cancels that
 * pending step, stops the cycle coroutine, empties the grid and raises onClear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using slotgame.toolkit.line;
using UnityEngine;

namespace slotgame.toolkit
{
    public class PaylineGridFX : PaylineFX
    {
        public CheapGridCellLayout gridLayout;

        private WaitForSeconds wfs_payline_grid_interval;

        public override void ShowAll(List<WildPaylineFeature> features)
        {
            // An empty list returns without clearing, so the grid keeps whatever it already shows.
            if (features.Count == 0)
            {
                return;
            }

            gridLayout.Clear();

            for (int i = 0; i < features.Count; i++)
            {
                var feature = features[i];
                ShowPaylineGrid(feature);
            }
        }

        public override void ShowAll(List<WildPaylineFeature> features, float interval)
        {
            ShowAll(features);

            // The callback replaces the all-lines view with the ordered cycle; the second argument
            // is passed to NextStep as given.
            stepOps.NextStep(() =>
            {
                gridLayout.Clear();
                ShowOrdered(features, interval);
            }, 2);
        }

        private Coroutine orderedCoroutine;

        public override void ShowOrdered(List<WildPaylineFeature> features, float interval)
        {
            // This guard also keeps the cycle below from indexing into an empty list.
            if (features.Count == 0)
            {
                return;
            }

            // Built on each call, so the cycle uses the interval of the latest request.
            wfs_payline_grid_interval = new WaitForSeconds(interval);
            orderedCoroutine = StartCoroutine(_ShowOrdered(features));
        }

        public override void Clear()
        {
            if (!stepOps.IsEmpty())
            {
                stepOps.Cancel();
            }

            if (orderedCoroutine != null)
            {
                StopCoroutine(orderedCoroutine);
                orderedCoroutine = null;
            }

            gridLayout.Clear();

            if (onClear != null)
            {
                onClear();
            }
        }

        private void ShowPaylineGrid(WildPaylineFeature feature)
        {
            var payline = feature.payline;
            // Only the first effectiveSymbolCount columns are lit; payline[i] gives the row for
            // column i.
            for (int i = 0; i < feature.effectiveSymbolCount; i++)
            {
                gridLayout.ShowNew(i, payline[i]);
            }
        }

        private IEnumerator _ShowOrdered(List<WildPaylineFeature> features)
        {
            int i = 0;
            // Runs until Clear stops it: each pass clears the grid, announces and shows one
            // payline, then waits. After the last feature the index wraps back to 0.
            while (true)
            {
                if (i == features.Count)
                {
                    i = 0;
                }

                gridLayout.Clear();
                if (onShowLine != null)
                {
                    onShowLine(features[i]);
                }

                ShowPaylineGrid(features[i]);
                i++;
                yield return wfs_payline_grid_interval;
            }
        }
    }
}
