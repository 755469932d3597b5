/*
 * Shows progress by sliding this RectTransform along X toward (progress - 1) times its width, e.g.
 * width 200 and progress 0.25 give -150.
 */
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
public class BonusProgress : MonoBehaviour
{

    private RectTransform progressRt;
    [Range(0f,1f)]
    public float progress;

    private void Awake()
    {
        progressRt = transform as RectTransform;
    }

    public void SetProgress(float progress, bool anima = true)
    {
        float lastProgress = this.progress;

        this.progress = progress;

        if (anima)
        {
            // A drop first slides to full in 0.5 s, then jumps back one width and slides to the
            // new value, so the bar appears to wrap around; a rise slides directly in 1 s.
            if (lastProgress > progress)
            {
                progressRt.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear).OnComplete(()=> 
                {
                    progressRt.SetLeftBottomPosition(new Vector2(-progressRt.rect.width, progressRt.localPosition.y));
                    progressRt.DOLocalMoveX((progress - 1) * progressRt.rect.width, 0.5f);
                }) ;
            }
            else
            {
                progressRt.DOLocalMoveX((progress - 1) * progressRt.rect.width, 1.0f);
            }
        }
        else
        {
            progressRt.SetLeftBottomPosition(new Vector2((progress - 1) * progressRt.rect.width, progressRt.localPosition.y));
        }

    }

}
