/*
 * Fills an Image by progress and slides a light marker along the fill's edge, hiding it once the
 * bar is full.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LightProgressBar : ProgressBar
{
    Image mask;

    [SerializeField]
    public RectTransform lightRt;

    Rect thisRect;

    void Awake()
    {
        // The size is cached once, so later resizes are not used.
        thisRect = GetComponent<RectTransform>().rect;
        mask = this.gameObject.GetComponent<Image>();
    }

    void OnEnable()
    {
        UpdateProgress();
    }

    public override void SetProgress(float p)
    {
        progress = p;
        UpdateProgress();
    }

    public override void UpdateProgress()
    {
        if (null == mask)
            return;

        mask.fillAmount = progress;

        if (progress < 1.0f)
        {
            if(!lightRt.gameObject.activeSelf) {
                lightRt.gameObject.SetActive(true);
            }
        } else {
            lightRt.gameObject.SetActive(false);
        }

        // Places the light's right edge at the fill edge, e.g. width 400, light 40 and progress
        // 0.5 put its left at 160.
        lightRt.SetLeftBottomPosition(new Vector2(Mathf.Min(progress, 1.0f) * thisRect.width - lightRt.rect.width, 0f));

    }
}
