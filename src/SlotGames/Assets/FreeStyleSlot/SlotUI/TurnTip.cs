/*
 * Cycles through child objects as tips, showing one at a time; Awake collects them and hides them
 * all. ShowNext advances the index before showing, while ShowThenNext shows the current tip first.
 * Both wrap past the last tip to the first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class TurnTip : MonoBehaviour
{
    private GameObject[] tips;
    private int now;
    private Transform root;

    void Awake()
    {
        Setup(transform);
    }

    private void Setup(Transform root)
    {
        this.root = root;
        if (root.childCount > 0)
        {
            tips = new GameObject[root.childCount];
            for (int i = 0; i < tips.Length; i++)
            {
                tips[i] = root.GetChild(i).gameObject;
            }
            Hide();
        }
    }

    public void Show()
    {
        Show(now);
    }

    public void Show(int i)
    {
        // Out-of-range indices are ignored and leave the current tip visible.
        if (tips == null || i < 0 || i >= tips.Length)
        {
            return;
        }
        Hide();
        tips[i].SafeSetActive(true);
    }

    public void Hide()
    {
        for (int i = 0; i < root.childCount; i++)
        {
            GameObject tip = root.GetChild(i).gameObject;
            tip.SafeSetActive(false);
        }
    }

    public void ShowNext()
    {
        now++;
        // With three tips, index 2 advances to 0.
        now %= tips.Length;
        Show();
    }

    public void ShowThenNext()
    {
        Show();
        now++;
        now %= tips.Length;
    }
}
