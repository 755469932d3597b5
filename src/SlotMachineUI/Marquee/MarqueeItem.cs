/*
 * Wraps one marquee light GameObject and its Image so its sprite can be swapped; Setup must run
 * before SetSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarqueeItem 
{
    public GameObject gameobject;
    public Image image;

    public MarqueeItem() {}

    public void Setup(GameObject g)
    {
        gameobject = g;
        // image stays null when the object has no Image, and SetSprite then fails.
        image = gameobject.GetComponent<Image>();
    }

    public void SetSprite(Sprite s)
    {
        image.sprite = s;
    }

    public void Off()
    {
    }
    public void Pink()
    {
    }
    public void Yellow()
    {
    }
}
