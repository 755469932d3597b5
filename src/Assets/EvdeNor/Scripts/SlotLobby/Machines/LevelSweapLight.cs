/*
 * Plays a level-up effect on a progress bar. An animated SetLevelUpProgress enables the component,
 * snaps the bright bar to the target, tweens the normal bar over twice the duration and slides a
 * bubble image across. Update then drives the sweep's width and fade until duration has elapsed,
 * and the component disables itself so OnDisable hides the overlays that OnEnable showed.
 * ExecuteInEditMode lets these callbacks run in the editor as well.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class LevelSweapLight : MonoBehaviour
{
    public Image brightnessBorder;
    public Image brightnessBar;
    public Image normalBar;
    public Transform sweapTf;
    public Image sweapImg;
    
    /// <summary>
    /// 等级进度
    /// </summary>
    public float levelUpProgress;

    /// <summary>
    /// 光波进度
    /// </summary>
    [Range(0f,1f)]
    public float sweapProgress;

    /// <summary>
    /// 光波持续时间
    /// </summary>
    public float duration = 0.8f;

    /// <summary>
    /// 光波最大能量进度
    /// </summary>
    public float maxPowerProgress = 0.8f;

    /// <summary>
    /// 光波最大缩放进度
    /// </summary>
    public float maxScaleProgress = 0.5f;

    /// <summary>
    /// 光波强度
    /// </summary>
    public float maxPower = 0.8f;

    /// <summary>
    /// Seconds since the current sweep began; each animated SetLevelUpProgress resets it to 0.
    /// </summary>
    private float time;
    private float targetLevelUpProgress;
    /// <summary>
    /// Only one fill tween runs at a time; SetupFillTweener kills this one, completing it, before
    /// starting another.
    /// </summary>
    private Tweener fillAmountTweener;

    public Image bubleSweap;

    /// <summary>
    /// 设置等级进度
    /// </summary>
    public void SetLevelUpProgress(float levelUpProgress,bool withAnimation = true)
    {
        targetLevelUpProgress = levelUpProgress;
        if (withAnimation)
        {
            // Resetting time and progress here lets a new call interrupt a sweep that is still
            // running and start it again from zero.
            sweapProgress = 0f;
            time = 0f;
            if (!enabled)
            {
                this.enabled = true;
            }
            SetupFillTweener();
        }
        else
        {
            this.levelUpProgress = levelUpProgress;
            brightnessBar.fillAmount = levelUpProgress;
            normalBar.fillAmount = levelUpProgress;
        }
    }

    private void OnEnable()
    {
        brightnessBorder.gameObject.SetActive(true);
        brightnessBar.gameObject.SetActive(true);
        sweapImg.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        brightnessBorder.gameObject.SetActive(false);
        brightnessBar.gameObject.SetActive(false);
        sweapImg.gameObject.SetActive(false);
    }

    private void SetupFillTweener()
    {
        if (fillAmountTweener != null)
        {
            fillAmountTweener.Kill(true);
            fillAmountTweener = null;
        }

        // When the new target is below the previous one, the normal bar is emptied first so it
        // fills up to the target instead of shrinking: previous 0.9 and new 0.2 tweens from 0 to
        // 0.2.
        if (targetLevelUpProgress < levelUpProgress)
        {
            normalBar.fillAmount = 0f;
        }

        levelUpProgress = targetLevelUpProgress;
        brightnessBar.fillAmount = levelUpProgress;

        fillAmountTweener = normalBar.DOFillAmount(levelUpProgress,duration*2);

        bubleSweap.enabled = true;
        var pos = bubleSweap.transform.localPosition;
        pos.x = -600f;
        bubleSweap.transform.localPosition = pos;
        bubleSweap.transform.DOLocalMoveX(-150f, duration).OnComplete(() =>
        {
            bubleSweap.enabled = false;
        });
    }

    void Update () {
        time += Time.deltaTime;
        // The check comes before the progress update, so sweapProgress stays below 1, and the
        // sweep ends through OnDisable.
        if (time >= duration)
        {
            this.enabled = false;
            return;
        }

        sweapProgress = time / duration;
        UpdateEx();
	}

    void UpdateEx()
    {
        var scale = sweapTf.localScale;
        // Sweep width follows the filled length: a scale power of 0.5 and a progress of 0.6 give
        // an x scale of 0.3.
        scale.x = GetScalePower() * levelUpProgress;
        sweapTf.localScale = scale;
     
        float currPower = GetPower();
        var color = sweapImg.color;
        color.a = currPower;
        sweapImg.color = color;

        // Normalises the sweep alpha to 0..1, so the bright bar and border are fully opaque when
        // the sweep reaches maxPower.
        float alpha = currPower/maxPower;
        SetImageAlpha(brightnessBar, alpha);
        SetImageAlpha(brightnessBorder, alpha);
    }

    void SetImageAlpha(Image img,float alpha)
    {
        var color = img.color;
        color.a = alpha;
        img.color = color;
    }

    /// <summary>
    /// 获取伸缩能量
    /// </summary>
    public float GetScalePower()
    {
        // Linear ramp, then hold: with maxScaleProgress 0.5, a progress of 0.25 gives 0.5, and
        // anything from 0.5 on gives 1.
        if (sweapProgress < maxScaleProgress)
        {
            return Mathf.Lerp(0f, 1f, sweapProgress / maxScaleProgress);
        }
        return 1f;
    }

    /// <summary>
    /// 获取透明能量
    /// </summary>
    public float GetPower()
    {
        // Triangle curve that peaks at maxPowerProgress: with the defaults, progress 0.4 gives
        // 0.4, 0.8 gives 0.8, and 0.9 falls back to 0.4.
        if (sweapProgress < maxPowerProgress)
        {
            return Mathf.Lerp(0f,maxPower, sweapProgress / maxPowerProgress);
        }
        return Mathf.Lerp(maxPower,0f, (sweapProgress -maxPowerProgress)/(1f-maxPowerProgress));
    }

    /// <summary>
    /// Zeroes the image alpha, then chains a 0.6 s fade to 1 and a 0.4 s fade back to 0, each with
    /// its own optional update callback.
    /// </summary>
    void FadeImage(Image img,TweenCallback onupdate1,TweenCallback onupdate2)
    {
        var color = img.color;
        if (color.a != 0f)
        {
            color.a = 0f;
            img.color = color;
        }
        var first = img.DOFade(1f, 0.6f);
        if (onupdate1 != null)
        {
            first.OnUpdate(onupdate1);
        }

        var second = img.DOFade(0f, 0.4f);
        if(onupdate2 != null)
        {
            second.OnUpdate(onupdate2);
        }

        DOTween.Sequence().Append(first).Append(second);
    }
}
