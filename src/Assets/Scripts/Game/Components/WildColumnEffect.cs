/*
 * Plays a column reveal. Each time the object is enabled, appearImage fills from 0 to 1 over 0.75
 * s after a 0.05 s delay, moving a particle sweep down the column as it fills. When the fill ends,
 * the fill image is hidden, the final object is shown, and index is reported through
 * onEffectComplete.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WildColumnEffect : EasyMonoBehaviour {
    public Image appearImage;
    public RectTransform sweptParticleSys;
    public GameObject show;
    public int index;

    [HideInInspector] public Action<int> onEffectComplete;
    private Rect columnRt;

    /// <summary>
    /// The column rect is read once here, so the sweep distance keeps this size even if the column
    /// is resized later.
    /// </summary>
    private void Awake() {
        columnRt = GetRect(gameObject);
    }

    /// <summary>
    /// Every activation, including one through Show(true), restarts the effect from an empty fill.
    /// </summary>
    private void OnEnable() {
        StartEffect();
    }

    public bool IsShow() {
        return gameObject.activeSelf;
    }

    public void Show(bool show = true) {
        if (gameObject.activeSelf != show) {
            gameObject.SetActive(show);
        }
    }

    public void StartEffect() {
        // p is captured by the update callback, and only its y changes. For example, at fill 0.5
        // on a column 400 units high, the sweep sits at y = −200.
        Vector3 p = default;
        sweptParticleSys.localPosition = p;
        appearImage.gameObject.SetActive(true);
        this.show.SetActive(false);
        appearImage.fillAmount = 0;
        appearImage.DOFillAmount(1, 0.75f).OnUpdate(() => {
            float ty = -(columnRt.height * appearImage.fillAmount);
            p.y = ty;
            sweptParticleSys.localPosition = p;
        }).OnComplete(() => {
            appearImage.gameObject.SetActive(false);
            this.show.SetActive(true);
            if (onEffectComplete != null) {
                onEffectComplete(index);
            }
        }).SetDelay(0.05f).SetEase(Ease.Linear);
    }
}
