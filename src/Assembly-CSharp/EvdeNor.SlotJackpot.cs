/*
 * Names the jackpot slots; Empty is an alias of None.
 */
namespace EvdeNor
{
    public enum SlotJackpot
    {
        None,
        Leprechuan,
        OceanWorld,
        GemsWorld,
        DragonLegend,
        Empty = None
    }
}
