/*
 * Switches the sibling Button between interactive with sprite-swap transitions and non-interactive
 * with colour-tint transitions.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableImgSwapeButton : MonoBehaviour {

    public void SetEnable(bool enable)
    {
        Button button = GetComponent<Button>();

        if(enable) {
            button.transition = Selectable.Transition.SpriteSwap;
        } else {
            button.transition = Selectable.Transition.ColorTint;
        }

        button.interactable = enable;
    }
}
