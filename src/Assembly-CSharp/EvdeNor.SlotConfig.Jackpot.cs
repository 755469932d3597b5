namespace EvdeNor.SlotConfig {
	using System;

	/// <summary>
	/// One progressive jackpot of a slot.
	/// </summary>
	[Serializable]
	public class Jackpot {
	    public string name;
	    // the pool's first amount
	    public long seed;
	    // the share of each bet that goes into the pool
	    public float rate;
	    // the smallest bet per line that plays for the jackpot
	    public long threshold;
	    // 1: the prize is the pool; else the prize is the total bet times `times`
	    public int linked;
	    public int times;
	}
}
