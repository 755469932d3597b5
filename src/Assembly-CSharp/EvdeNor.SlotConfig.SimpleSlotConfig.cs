namespace EvdeNor.SlotConfig {
	/// <summary>
	/// The config of the simple-theme slots: Wild_1, Wild_2, Wild_3 (x1, x2, x3 wilds) and Bounus.
	/// </summary>
	public class SimpleSlotConfig : PowerfulSlotConfig {
	}
}
