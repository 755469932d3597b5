namespace EvdeNor.SlotConfig {
	/// <summary>
	/// Leprechaun's config: Wild (the Wild Streak and the wild columns), Scatter on the first and last reels.
	/// </summary>
	public class LeprechaunSlotConfig : PowerfulSlotConfig {
	}
}
