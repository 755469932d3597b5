/*
 * Keeps the free-spin wild overlay on a 5×4 grid across consecutive free spins. ShowGrid counts,
 * per cell, how many spins have landed the target symbol there, asks each newly shown overlay cell
 * to play its multiplier step, and returns the longest animation time. StartTurnWildScatter marks
 * the cells where a scatter lands on an existing wild overlay and starts their blinking;
 * StopTurnWildScatter stops only the marked cells. The wildxn and scatters counters are reset only
 * by Clear, and Setup must run before any other call.
 */
using System;
using System.Collections.Generic;
using slotgame.toolkit;
using UnityEngine;

namespace slot.LuckyWinnie {
    public class FreeSpinFeature {
        public Action<int, int> onShow;
        public Action<int, int> onHide;
        public Sprite[] wilds;
        private CheapGridCellLayout gridLayout;

        private List<List<CellCoordinate>> history = new List<List<CellCoordinate>>();
        /// <summary>
        /// Per-cell count of free spins that landed the wild, indexed [column, row]; its size
        /// matches the fixed 5 by 4 loops that reset it.
        /// </summary>
        private int[,] wildxn = new int[5, 4];
        /// <summary>
        /// Set to 1 for each cell whose blinking was started, so StopTurnWildScatter knows which
        /// cells to stop.
        /// </summary>
        private int[,] scatters = new int[5, 4];

        public FreeSpinFeature() { }

        public void Setup(Transform root) {
            gridLayout = root.GetComponent<CheapGridCellLayout>();
        }

        /// <summary>
        /// Trace: a wild landing in the same cell on three spins raises wildxn to 1, 2 and 3 and
        /// plays steps 1 to 3. A fourth hit makes it 4, which still shows a new overlay cell but
        /// plays no step. The result is the largest time any cell returned, or 0 when no cell
        /// matched.
        /// </summary>
        public float ShowGrid(SymbolGrid grid, EvdeNor.SlotConfig.Symbol target) {
            float animationLength = 0;
            for (int i = 0; i < grid.finder.xcount; i++) {
                for (int j = 0; j < grid.finder.ycount; j++) {
                    if (grid[i, j] == target) {
                        Transform tf = gridLayout.ShowNew(i, j);
                        wildxn[i, j]++;
                        int xn = wildxn[i, j];
                        if (xn < 4) {
                            var cell = tf.GetComponent<FreeSpinCell>();
                            animationLength = Math.Max(cell.AsWildxn(xn), animationLength);
                        }
                    }
                }
            }

            return animationLength;
        }

        public void SetAlpha(float alpha) {
            Transform root = gridLayout.transform;
            var images = root.GetComponentsInChildren<FreeSpinCell>();
            foreach (var image in images) {
                image.SetAlpha(alpha);
            }
        }

        public void StartTurnWildScatter(SymbolGrid grid, EvdeNor.SlotConfig.Symbol scatter) {
            for (int i = 0; i < grid.finder.xcount; i++) {
                for (int j = 0; j < grid.finder.ycount; j++) {
                    // The wildxn > 0 test limits blinking to cells where a wild overlay has
                    // already been placed.
                    if (grid[i, j] == scatter && wildxn[i, j] > 0) {
                        scatters[i, j] = 1;
                        gridLayout.GetChild(i, j).GetComponent<FreeSpinCell>().StartTurnWildScatter();
                    }
                }
            }
        }

        public void StopTurnWildScatter() {
            for (int i = 0; i < 5; i++) {
                for (int j = 0; j < 4; j++) {
                    if (scatters[i, j] == 1) {
                        gridLayout.GetChild(i, j).GetComponent<FreeSpinCell>().StopTurnWildScatter();
                    }
                }
            }
        }

        public void Show(List<CellCoordinate> list) {
            history.Add(list);
        }

        /// <summary>
        /// Resets all per-cell counters, restores full opacity and removes the overlay cells.
        /// </summary>
        public void Clear() {
            FillArray(wildxn, 0);
            FillArray(scatters, 0);
            history.Clear();
            SetAlpha(1);
            gridLayout.Clear();
        }

        private void FillArray(int[,] array, int v) {
            for (int i = 0; i < 5; i++) {
                for (int j = 0; j < 4; j++) {
                    array[i, j] = v;
                }
            }
        }
    }
}
