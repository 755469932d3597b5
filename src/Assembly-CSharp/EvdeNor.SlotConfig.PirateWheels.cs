namespace EvdeNor.SlotConfig {
	/// <summary>
	/// PirateLife's strips of one RTP level, with the treasure bonus of that level.
	/// </summary>
	public class PirateWheels : PowerfulWheels {
	    public PirateTreasureBonus treasureBonus;
	}
}
