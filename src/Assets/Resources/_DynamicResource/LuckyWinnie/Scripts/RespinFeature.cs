/*
 * Keeps the overlay that marks wild cells during a re-spin run. ShowGrid asks the grid layout to
 * show a new overlay cell at every position holding the target symbol, SetAlpha fades every Image
 * under the layout, and Clear empties the overlay. Setup must be called first to bind the layout.
 */
using System.Collections.Generic;
using slotgame.toolkit;
using UnityEngine;
using UnityEngine.UI;

namespace slot.LuckyWinnie {
    public class RespinFeature {
        private CheapGridCellLayout gridLayout;

        private List<CellCoordinate> history = new List<CellCoordinate>();
        private HashSet<CellCoordinate> set = new HashSet<CellCoordinate>();

        public RespinFeature() { }

        public void Setup(GameObject root) {
            gridLayout = root.GetComponent<CheapGridCellLayout>();
        }

        /// <summary>
        /// A cell that holds the target on several calls is passed to ShowNew each time.
        /// </summary>
        public void ShowGrid(SymbolGrid grid, EvdeNor.SlotConfig.Symbol target) {
            for (int i = 0; i < grid.finder.xcount; i++) {
                for (int j = 0; j < grid.finder.ycount; j++) {
                    if (grid[i, j] == target) {
                        gridLayout.ShowNew(i, j);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the alpha to every Image below the layout root, including one on the root object
        /// itself if present.
        /// </summary>
        public void SetAlpha(float alpha) {
            Transform root = gridLayout.transform;
            var images = root.GetComponentsInChildren<Image>();
            foreach (var image in images) {
                Color c = image.color;
                c.a = alpha;
                image.color = c;
            }
        }

        public void Clear() {
            set.Clear();
            history.Clear();
            gridLayout.Clear();
        }
    }
}
