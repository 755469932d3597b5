/*
 * Drives a bet button that either runs its onclick callback or, while locked, shakes its lock
 * icon, and can also add a looping fade highlight. The bet and level labels are set from outside.
 * The tweens are kept in fields so that a running one is not started twice.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RecommendBetButton : MonoBehaviour
{
    public bool locked;
    [HideInInspector]
    public UnityAction onclick;
    private Sequence sq;
    private float rotateDuration = 0.05f;
    private Sequence breathSq;

    public void SetBetAmount(long bet)
    {
        // N0 adds group separators, so 1000 reads "PLAY 1,000" under a culture that uses commas.
        transform.Find("Bet").GetComponent<Text>().text = "PLAY " + bet.ToString("N0");
    }

    public void SetLv(int lv)
    {
        transform.Find("Lock/Level").GetComponent<Text>().text = "LV" + lv;
    }

    public void SetBreathButton()
    {
        if (breathSq != null && breathSq.IsPlaying())
        {
            return;
        }
        // Fades out and then back in over one second per cycle, repeating without end until
        // OnDisable kills it.
        breathSq = DOTween.Sequence();
        Image img = transform.Find("Image").GetComponent<Image>();
        img.gameObject.SafeSetActive(true);
        breathSq.Append(img.DOFade(0f, 0.5f).SetEase(Ease.Linear));
        breathSq.Append(img.DOFade(1f, 0.5f).SetEase(Ease.Linear));
        breathSq.SetLoops(-1);
    }

    private void OnDisable()
    {
        if (breathSq != null && breathSq.IsPlaying())
        {
            breathSq.Kill();
            breathSq = null;
        }
    }

    public void OnClick()
    {
        if (locked)
        {
            if (sq != null && sq.IsPlaying())
            {
                return;
            }
            sq = DOTween.Sequence();
            Transform trans = base.transform.Find("Lock/Image");
            sq.Append(trans.DOLocalRotate(new Vector3(0f, 0f, 20f), this.rotateDuration));
            sq.Append(trans.DOLocalRotate(new Vector3(0f, 0f, -20f), this.rotateDuration * 2f));
            sq.Append(trans.DOLocalRotate(new Vector3(0f, 0f, 0f), this.rotateDuration));
            // One swing takes 0.05 + 0.1 + 0.05 = 0.2 s, so three loops shake the icon for 0.6 s.
            sq.SetLoops(3);
        }
        else
        {
            if (onclick != null)
            {
                onclick();
            }
        }
    }
}
