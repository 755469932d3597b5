namespace EvdeNor
{
    /// <summary>
    /// The slots; their names are also bundle ids, prefab paths and config names.
    /// </summary>
    public enum SlotsGameType
    {
        None,
        Leprechaun,
        SlidingDiamond,
        MerryChirsmas,
        LuckyWinnie,
        PirateLife,
        GemsWorld,
        LuxuriousLife,
        OceanWorld,
        DragonLegend,
        MagicParadise,
        PartyOfFruit,
        GuardianTreasure,
        SnowWhite,
        CannonFire
    }
}
