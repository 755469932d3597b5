namespace EvdeNor
{
    /// <summary>
    /// The preset bundles; a name is the bundle's file name under StreamingAssets/GameBundles.
    /// </summary>
    public enum PresetGameAssetBundle
    {
        share_all,
        dailywheel,
        mall,
        gamemenus,
        mailbox,
        slotmenus,
        slotsshare,
        freespin,
        simpleslot
    }
}
