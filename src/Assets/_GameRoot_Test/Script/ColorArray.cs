/*
 * Stores an array of colors as a reusable asset created from the GameData menu.
 */
using UnityEngine;
using slotgame.toolkit;

[CreateAssetMenu(menuName = "GameData/ColorArray")]
public class ColorArray : ScriptableObject
{
    public Color[] colors;
}
