/*
 * Pops a menu in by scaling it from zero to full size whenever it is enabled and shrinks it out on
 * Hide, showing the black overlay while it is open. Show only stores the settings and activates
 * the object, so OnEnable runs the animation. With autoHide, a coroutine waits stay seconds after
 * the pop-in and then hides. When the shrink ends it runs the callback, deactivates the object,
 * clears the overlay and, if asked, destroys the object. GameMenus does nothing.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;

public class GameMenus : MonoBehaviour
{
    public GameMenus()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}

public class GameMenuScaleInOut : MonoBehaviour
{
    private Tweener showTween;
    private Tweener hideTween;
    public bool autoHide = false;
    public float stay = 0f;
    public bool destroyAfterHide = false;
    private readonly float duration = 0.4f;

    /// <summary>
    /// Zero x and y with z kept at 1, so the menu starts invisible.
    /// </summary>
    private readonly Vector3 originLocalScale = new Vector3(0, 0, 1);
    private readonly Vector3 targetLocalScale = new Vector3(1f, 1f, 1);

    [HideInInspector]
    public UnityAction hideCallback;

    private void OnEnable()
    {
        GameEvents.ShowBlackOverlay(true);
        gameObject.transform.localScale = originLocalScale;
        showTween = gameObject.transform.DOScale(targetLocalScale, duration);
        if (autoHide)
        {
            showTween.OnComplete(() => { StartCoroutine(HideInFuture(stay)); });
        }

        showTween.SetEase(Ease.OutBack);
    }

    IEnumerator HideInFuture(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Hide(hideCallback);
    }

    public void DefaultHide()
    {
        Hide();
    }

    public void DefaultShow()
    {
        Show();
    }

    public void Show(UnityAction hideCallback = null, bool autoHide = false, float stay = 1f)
    {
        this.hideCallback = hideCallback;
        this.autoHide = autoHide;
        this.stay = stay;
        // If the menu is already active, only the settings change; OnEnable does not run again, so
        // a new autoHide takes effect on the next show.
        if (gameObject.activeSelf)
        {
            return;
        }

        gameObject.SetActive(true);
    }


    public void HideNow()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        
        if (hideTween != null && hideTween.IsPlaying())
        {
            return;
        }
        StopCoroutine(HideInFuture(stay));
        Hide(hideCallback);
    }


    public void Hide(UnityAction callback = null)
    {
        // Cancels a pending auto-hide so an explicit hide is not followed by a second one.
        StopAllCoroutines();

        if (!gameObject.activeSelf)
        {
            return;
        }


        // A shrink already in progress is not restarted.
        if (hideTween != null && hideTween.IsPlaying())
        {
            return;
        }

        hideTween = gameObject.transform.DOScale(originLocalScale, duration).OnComplete(() =>
        {
            if (callback != null)
            {
                callback();
            }
            gameObject.SetActive(false);
            GameEvents.ShowBlackOverlay(false);
            if (destroyAfterHide)
            {
                Destroy(gameObject);
            }
        });

        hideTween.SetEase(Ease.InBack);
    }
}
