/*
 * Counts nested Show and Hide requests, which may also arrive as events, and keeps a dimming
 * overlay up until the count returns to zero. The first Show turns on the image child. Each extra
 * Show stacks a copy of the prefab under the current menu root, and each matching Hide destroys
 * the newest copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackOverlay : SimpleHandler<BlackOverlayEvent>
{
    public GameObject prefabOverlayImage;

    private GameObject image;
    private int overlayCount = 0;
    private Coroutine hideTask;
    Stack<GameObject> overlays = new Stack<GameObject>();
    void Awake()
    {
        image = transform.GetChild(0).gameObject;
    }

    public void Hide()
    {
        if (overlayCount > 1)
        {
            Destroy(overlays.Pop());
        }
        overlayCount--;
        if (overlayCount > 0)
        {
            return;
        }
        if (overlayCount == 0)
        {
            if (this.isActiveAndEnabled)
            {
                // The short delay lets a Show that arrives in that window stop hideTask, so the
                // overlay does not flicker off and on.
                hideTask = DelayInvoke(0.15f, () =>
                {
                    _Hide();
                });
            }
            else
            {
                _Hide();
            }
        }
        else
        {
            // An unmatched Hide leaves the count negative, so it is reset to keep the next Show
            // counted as the first.
            overlayCount = 0;
        }
    }

    void _Hide()
    {
        image.SafeSetActive(false);
    }

    public void Show()
    {
        overlayCount++;
        if (overlayCount > 1)
        {
            var root = SlotMenus.Current.transform;
            var go = Instantiate(prefabOverlayImage, root);
            go.transform.SetSiblingIndex(root.childCount - 2);
            overlays.Push(go);
            return;
        }
        if (hideTask != null)
        {
            StopCoroutine(hideTask);
            hideTask = null;
        }
        image.SafeSetActive(true);
    }

    public override void OnEvent(BlackOverlayEvent e)
    {
        if (e._show)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
}
