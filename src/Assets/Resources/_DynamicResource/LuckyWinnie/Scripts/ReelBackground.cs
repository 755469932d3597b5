/*
 * Swaps the sprite on the reel background images under one root between the normal and the feature
 * sprite given to Setup, which must run before either swap.
 */
using UnityEngine;
using UnityEngine.UI;

namespace slot.LuckyWinnie {
    public class ReelBackground {
        private Sprite normal;
        private Sprite feature;
        private ViewComponentGrid<Image> reelBgImg;

        public ReelBackground() { }

        /// <summary>
        /// The finder is set up as 5 by 1 under root, and every image it collects is switched by
        /// the two methods below.
        /// </summary>
        public void Setup(Transform root, Sprite normal, Sprite feature) {
            this.normal = normal;
            this.feature = feature;
            reelBgImg = new ViewComponentGrid<Image>();
            ComponentFinder1D<Image> finder = new ComponentFinder1D<Image>();
            finder.Setup(root, 5, 1);
            reelBgImg.Setup(finder);
        }

        public void FeatureBackground() {
            foreach (Image img in reelBgImg.array) {
                img.sprite = feature;
            }
        }

        public void NormalBackground() {
            foreach (Image img in reelBgImg.array) {
                img.sprite = normal;
            }
        }
    }
}
