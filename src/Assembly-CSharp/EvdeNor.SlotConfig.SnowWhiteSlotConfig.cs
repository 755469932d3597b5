namespace EvdeNor.SlotConfig {
	/// <summary>
	/// SnowWhite's config: three gold dwarfs that show as the max dwarf, and the wild woman that plays as the Wild.
	/// </summary>
	public class SnowWhiteSlotConfig : PowerfulSlotConfig {
	    public Symbol GlodDwarf_1;
	    public Symbol GlodDwarf_2;
	    public Symbol GlodDwarf_3;
	    public Symbol MaxDwarf;
	    public Symbol WildWoMan;
	}
}
