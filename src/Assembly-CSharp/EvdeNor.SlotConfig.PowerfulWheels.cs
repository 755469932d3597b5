namespace EvdeNor.SlotConfig {
	/// <summary>
	/// The reel strips of one RTP level: symbol ids per reel, for the base game, the free spins, the Wild Streak
	/// respins and the respins inside free spins.
	/// </summary>
	public class PowerfulWheels {
	    public int[][] base_wheel;
	    public int[][] freespin_wheel;
	    public int[][] wildstreak_wheel;
	    public int[][] respin_wheel;
	}
}
