/*
 * Plays a UI sound effect when the Button on the same GameObject is clicked. Start attaches a
 * listener once, and each click picks the clip from uiAfx through GameContext.slotAudios.
 */
using UnityEngine;
using UnityEngine.UI;
using EvdeNor;

public class AFXButton : MonoBehaviour {
    /// <summary>
    /// Read at click time, not in Start, so changing it later changes the sound of the next click.
    /// </summary>
    public EvdeNorUIAFX uiAfx = EvdeNorUIAFX.ui_click;

    // Use this for initialization
    void Start () {
        Button button = GetComponent<Button>();

        // Without a Button on this object no listener is attached and the component never plays
        // anything.
        if (null != button)
        {
            button.onClick.AddListener(OnClickListener);
        }
    }

    private void OnClickListener()
    {
        // Each case calls one matching Play_ method; a value with no case here plays no sound.
        switch (uiAfx)
        {
            case EvdeNorUIAFX.ui_click:
                GameContext.slotAudios.Play_ui_click();
                break;
            case EvdeNorUIAFX.bigger_bet:
                GameContext.slotAudios.Play_bigger_bet();
                break;
            case EvdeNorUIAFX.btn_in_paytable_click:
                GameContext.slotAudios.Play_btn_in_paytable_click();
                break;
            case EvdeNorUIAFX.buy_click:
                GameContext.slotAudios.Play_buy_click();
                break;
            case EvdeNorUIAFX.close_click:
                GameContext.slotAudios.Play_close_click();
                break;
            case EvdeNorUIAFX.max_bet:
                GameContext.slotAudios.Play_max_bet();
                break;
            case EvdeNorUIAFX.paytable_click:
                GameContext.slotAudios.Play_paytable_click();
                break;
            case EvdeNorUIAFX.slot_click:
                GameContext.slotAudios.Play_slot_click();
                break;
            case EvdeNorUIAFX.smaller_bet:
                GameContext.slotAudios.Play_smaller_bet();
                break;
            case EvdeNorUIAFX.neighbor_slot:
                GameContext.slotAudios.Play_neighbor_slot();
                break;
        }
    }
}
