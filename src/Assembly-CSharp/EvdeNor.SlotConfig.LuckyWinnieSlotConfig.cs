namespace EvdeNor.SlotConfig {
	/// <summary>
	/// LuckyWinnie's config (5x4): Wild and Scatter.
	/// </summary>
	public class LuckyWinnieSlotConfig : PowerfulSlotConfig {
	}
}
