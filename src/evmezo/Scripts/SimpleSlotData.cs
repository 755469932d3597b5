/*
 * Holds the sprites for a simple slot theme: background, reel background and symbol sprites.
 */
using UnityEngine;

public class SimpleSlotData : MonoBehaviour
{
    public Sprite background;
    public Sprite reelBackground;
    public Sprite[] symbols;
}
