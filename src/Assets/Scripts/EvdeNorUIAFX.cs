/*
 * Names the UI sounds for bet buttons, paytable, buying, closing and slot clicks.
 */
namespace EvdeNor
{
    public enum EvdeNorUIAFX
    {
        ui_click,
        bigger_bet,
        smaller_bet,
        max_bet,
        btn_in_paytable_click,
        paytable_click,
        buy_click,
        close_click,
        slot_click,
        neighbor_slot
    }
}
