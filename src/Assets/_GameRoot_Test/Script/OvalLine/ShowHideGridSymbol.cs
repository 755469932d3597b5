/*
 * Blinks the symbols along one payline by activating and deactivating their GameObjects on a
 * RunPlan schedule. Build1 must run first: it stores the grid, the payline and the count of
 * columns to touch, and prepares a five-step Show/Hide sequence. Show and Hide walk the leading
 * columns, read each row from payline, and skip any cell the optional fXExclude filter rejects.
 * Clear stops the sequence and reactivates the symbols.
 */
using System;
using UnityEngine;
using slotgame.toolkit.coroutine;

namespace slotgame.toolkit.line.OvalLine
{
    public class ShowHideGridSymbol
    {
        /// <summary>
        /// Optional, and not set by Build1. Cells it excludes are never toggled.
        /// </summary>
        public PaylineFXExclude fXExclude;
        int[] payline;
        /// <summary>
        /// Number of leading columns to blink; it must not exceed payline.Length, because it
        /// indexes payline directly.
        /// </summary>
        int efftiveCount;
        private ViewComponentGrid<SlotGameSymbol> symbolGrid;

        public float interval;
        private Action[] actions;
        private RunPlan runPlan;
        /// <summary>
        /// Passed to RunPlan.Start alongside the five actions; the first entry is zero and the rest
        /// equal the interval.
        /// </summary>
        private float[] waits = new float[5];

        public ShowHideGridSymbol()
        {
        }
        public void UpdateInterval(float interval)
        {
            waits[0] = 0;
            waits[1] = interval;
            waits[2] = interval;
            waits[3] = interval;
            waits[4] = interval;
        }

        public ShowHideGridSymbol Build1(MonoBehaviour mono, ViewComponentGrid<SlotGameSymbol> symbolGrid, int[] payline, int efftiveCount, float interval)
        {
            this.symbolGrid = symbolGrid;
            this.interval = interval;
            this.payline = payline;
            this.efftiveCount = efftiveCount;

            runPlan = new RunPlan().Builder1(mono, 1);
            // The sequence ends on Show, so a full pass leaves the symbols visible.
            actions = new Action[]
            {
                Show,
                Hide,
                Show,
                Hide,
                Show,
            };
            UpdateInterval(interval);

            return this;
        }

        public void StartFlash()
        {
            runPlan.Start(actions, waits);
        }

        public void StopFlash()
        {
            runPlan.Stop();
        }

        public void Show()
        {
            // A null grid means Build1 has not run, and Show then does nothing.
            if (symbolGrid == null)
            {
                return;
            }

            // For example, payline {1,0,2,2,1} with efftiveCount 3 toggles cells (0,1), (1,0) and
            // (2,2).
            for (int column = 0; column < efftiveCount; column++)
            {
                int row = payline[column];
                if (fXExclude != null)
                {
                    if (fXExclude.Exclude(column, row))
                    {
                        continue;
                    }
                }
                SlotGameSymbol symbol = symbolGrid[column, row];
                symbol.gameObject.SafeSetActive(true);
            }
        }

        public void Hide()
        {
            if (symbolGrid == null)
            {
                return;
            }

            for (int column = 0; column < efftiveCount; column++)
            {
                int row = payline[column];
                if (fXExclude != null)
                {
                    if (fXExclude.Exclude(column, row))
                    {
                        continue;
                    }
                }
                SlotGameSymbol symbol = symbolGrid[column, row];
                symbol.gameObject.SafeSetActive(false);
            }
        }

        public void Clear()
        {
            StopFlash();
            // Reactivates symbols that a stop in the middle of the sequence may have left hidden.
            Show();
        }
    }
}
