/*
 * Drives one overlay cell of the free-spin wild layer. Each time the cell is hit again, it pulses
 * its wild image and, after a short delay, switches on one of three multiplier animations. It can
 * also blink between the wild image and a scatter object until told to stop. StopTurnWildScatter
 * stops the coroutine stored by StartTurnWildScatter, so it expects that call to have come first.
 * StopTurnWildScatter and OnEnable both return the cell to showing the wild with the scatter
 * hidden.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace slot.LuckyWinnie {
    public class FreeSpinCell : EasyMonoBehaviour {
        public GameObject scatter;
        public Image wildImage;
        public Transform mulTf;
        public GameObject[] prefabXnAnimations;
        private GameObject[] xnAnimations;

        Coroutine TurnScatterWildCoroutine;

        /// <summary>
        /// Creates one instance of each of the first three prefabs under mulTf, so
        /// prefabXnAnimations needs at least three entries; ShowXn toggles these copies, not the
        /// prefabs.
        /// </summary>
        private void Awake() {
            xnAnimations = new GameObject[prefabXnAnimations.Length];
            xnAnimations[0] = Instantiate(prefabXnAnimations[0], mulTf);
            xnAnimations[1] = Instantiate(prefabXnAnimations[1], mulTf);
            xnAnimations[2] = Instantiate(prefabXnAnimations[2], mulTf);
        }

        private void OnEnable() {
            if (!wildImage.enabled) {
                wildImage.enabled = true;
            }

            scatter.SafeSetActive(false);
        }

        private void OnDisable() { }

        public void SetAlpha(float alpha) {
            Color c = wildImage.color;
            c.a = alpha;
            wildImage.color = c;
        }

        public void StartTurnWildScatter() {
            TurnScatterWildCoroutine = StartCoroutine(TurnScatterWild());
        }

        /// <summary>
        /// Each 0.3 s tick flips the pair: the wild image takes the scatter's old active state and
        /// the scatter is inverted. Starting from wild on and scatter off, the first tick gives
        /// wild off and scatter on, the next gives wild on and scatter off, so one of the two is
        /// visible at a time.
        /// </summary>
        IEnumerator TurnScatterWild() {
            while (true) {
                wildImage.enabled = scatter.activeSelf;
                scatter.SetActive(!scatter.activeSelf);
                yield return new WaitForSeconds(0.3f);
            }
        }

        public void StopTurnWildScatter() {
            StopCoroutine(TurnScatterWildCoroutine);
            if (!wildImage.enabled) {
                wildImage.enabled = true;
            }
            scatter.SafeSetActive(false);
        }

        /// <summary>
        /// Activates only the animation at index and deactivates the others; an index outside the
        /// array hides all of them.
        /// </summary>
        private void ShowXn(int index) {
            for (int i = 0; i < xnAnimations.Length; i++) {
                xnAnimations[i].SafeSetActive(i == index);
            }
        }

        /// <summary>
        /// n is a 1-based hit count. For example, n = 2 shows the second multiplier animation 0.3 s
        /// later while the image squashes vertically and returns over 0.3 s. The return value is
        /// how long the caller should wait: 1 for the first hit and 3.1 for any other.
        /// </summary>
        public float AsWildxn(int n) {
            int index = n - 1;
            DelayInvoke(0.3f, () => { ShowXn(index); });
            DOTween.Sequence().Append(wildImage.transform.DOScaleY(1.4f, 0.15f))
                .Append(wildImage.transform.DOScaleY(1f, 0.15f)).SetEase(Ease.Linear);
            if (index == 0) {
                return 1;
            }

            return 3.1f;
        }
    }
}
