namespace EvdeNor.SlotConfig {
	using System;

	/// <summary>
	/// The pick bonus of PirateLife: how many spots the player picks, how many spots hide a multiplier and how many
	/// coins (a bet times a number between CoinRangMin and CoinRangMax), and the multipliers to deal out.
	/// </summary>
	[Serializable]
	public class PirateTreasureBonus {
	    public int select_item_number;
	    public int candidate_multiplier_number;
	    public int candidate_coin_number;
	    public float[] candidate_multipliers;
	    public float CoinRangMin;
	    public float CoinRangMax;
	}
}
