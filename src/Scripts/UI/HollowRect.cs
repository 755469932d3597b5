using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A coloured frame around the reels (its Image), shown in a slot's features; it can fade from one colour to another.
/// </summary>
[RequireComponent(typeof(Image))]
public class HollowRect : MonoBehaviour
{
    public void Show(Color color)
    {
        Image frame = GetComponent<Image>();
        frame.DOKill();
        frame.color = color;
        gameObject.SetActive(true);
    }

    public void Show(Color from, Color to, float duration)
    {
        Show(from);
        GetComponent<Image>().DOColor(to, duration);
    }

    public void Hide()
    {
        GetComponent<Image>().DOKill();
        gameObject.SetActive(false);
    }
}
