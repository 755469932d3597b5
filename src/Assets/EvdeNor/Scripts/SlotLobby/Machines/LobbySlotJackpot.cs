/*
 * Swaps the jackpot images between pink and yellow sprite sets. Every theme other than Pink uses
 * the yellow set, and sprite i goes to image i, so each set needs at least as many sprites as
 * there are images.
 */
using UnityEngine;
using UnityEngine.UI;
using EvdeNor;

public class LobbySlotJackpot : MonoBehaviour
{
    public Sprite[] pinkSkin;
    public Sprite[] yelowSkin;

    public Image[] jackpotImgs;

    public SelectSlotItem.Theme theme;

    public void UpdateTheme()
    {
        var skin = theme == SelectSlotItem.Theme.Pink ? pinkSkin : yelowSkin;
        for (int i = 0; i < jackpotImgs.Length; i++)
        {
            jackpotImgs[i].sprite = skin[i];
        }
    }

    public void SetTheme(SelectSlotItem.Theme theme)
    {
        this.theme = theme;
        UpdateTheme();
    }
}
