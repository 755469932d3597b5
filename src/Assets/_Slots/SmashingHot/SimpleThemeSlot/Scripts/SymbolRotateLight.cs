/*
 * Loops a fade and a half-turn rotation on this Image while it is enabled, and stops both on
 * disable. One cycle is payline_symbol_anima_duration split into eight parts: fade in over 3, fade
 * out over 3, wait 2; rotate 180° over 6, wait 2.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EvdeNor;

public class SymbolRotateLight : MonoBehaviour
{
    Sequence imgAlphaSq;
    Tween rotateSq;
    Image img;
    void Awake()
    {
        img = GetComponent<Image>();
    }

    void OnEnable()
    {
        StartAnima();
    }

    void OnDisable()
    {
        StopAnima();
    }

    public void StartAnima()
    {
        // Old tweens are killed first so repeated calls don't stack.
        StopAnima();

        ShowImg(true);
        float d = SlotAnimationConfig.payline_symbol_anima_duration / 8.0f;
        Color c = img.color;
        c.a = 0;
        img.color = c;
        imgAlphaSq = DOTween.Sequence().Append(img.DOFade(0.7f, d * 3))
            .Append(img.DOFade(0f, d * 3))
            .AppendInterval(d * 2)
            .SetEase(Ease.Linear).SetLoops(-1);

        transform.rotation = Quaternion.Euler(0, 0, 0);
        rotateSq = DOTween.Sequence().Append(transform.DORotate(new Vector3(0, 0, 180), 6 * d, RotateMode.FastBeyond360))
            .AppendInterval(d * 2).SetEase(Ease.Linear).SetLoops(-1);
    }

    public void StopAnima()
    {
        DoTweenEUtils.SafeKill(imgAlphaSq, false);
        DoTweenEUtils.SafeKill(rotateSq, false);
    }

    public void ShowImg(bool show)
    {
        if (img.enabled != show)
        {
            img.enabled = show;
        }
    }
}
