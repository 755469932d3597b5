namespace EvdeNor.SlotConfig {
	/// <summary>
	/// GuardianTreasure's config: Wild, Scatter and the symbols the free-spin choice turns into wilds (symbols 1 to 3).
	/// </summary>
	public class GuardianTreasureSlotConfig : PowerfulSlotConfig {
	}
}
