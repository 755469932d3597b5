/*
 * Fills an Image mask to the progress fraction and moves a light marker between the two positions
 * in startEnd to follow the fill edge. The marker is hidden once progress reaches 1. The mask is
 * looked up in OnEnable, so updates made before the first enable are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicatorProgressBar : ProgressBar
{
    Image mask;

    public Vector3[] startEnd;

    public RectTransform lightRt;
    public RectTransform progressRtf;

    void OnEnable()
    {
        mask = gameObject.GetComponent<Image>();
        UpdateProgress();
    }

    public override void SetProgress(float p)
    {
        progress = p;
        UpdateProgress();
    }

    public override void UpdateProgress()
    {
        if(null == mask)
            return;
        mask.fillAmount = this.progress;
        
        if(progress < 1)
        {
            if(lightRt.gameObject.activeSelf == false)
                lightRt.gameObject.SetActive(true);
            
        }
        else
        {
            lightRt.gameObject.SetActive(false);
        }
        // startEnd needs two entries; progress 0.5 places the light halfway, and Mathf.Lerp clamps
        // t to the range 0 to 1.
        lightRt.localPosition = LerpVector3(startEnd[0], startEnd[1], progress, lightRt.localPosition);
    }

    /// <summary>
    /// Each axis is interpolated separately into outV; outV is a struct passed by value, so the
    /// caller must assign the returned vector.
    /// </summary>
    public Vector3 LerpVector3(Vector3 start, Vector3 end, float t, Vector3 outV)
    {
        outV.x = Mathf.Lerp(start.x, end.x, t);
        outV.y = Mathf.Lerp(start.y, end.y, t);
        outV.z = Mathf.Lerp(start.z, end.z, t);
        return outV;
    }
}
