/*
 * Holds one pool per configured jackpot of a slot. Setup loads each pool from persistence, falling
 * back to its seed. Contribute grows every pool by its rate of a bet, and Save writes the pools
 * back. Setup must run before any other member, since it sets the pools and the config.
 * GetJackpotPrizes and ExceedThreshold turn a bet into prizes and eligibility.
 */
namespace EvdeNor {
	using VeldaTix.Framework;
	using SlotConfig;

	/// <summary>
	/// The progressive jackpots of one slot: pools that bets grow, kept across runs.
	/// </summary>
	public class SlotGameJackpot {
	    private SlotJackpot slotJackpot;
	    private JackpotConfig config;
	    private string name;
	    private int lines;
	    private long[] pools;

	    public SlotGameJackpot Setup(SlotJackpot slotJackpot, JackpotConfig config, string name, int lines) {
	        this.slotJackpot = slotJackpot;
	        this.config = config;
	        this.name = name;
	        this.lines = lines;
	        pools = new long[config.jackpots.Length];
	        for (int i = 0; i < pools.Length; i++) {
	            pools[i] = PersistenceData.GetLong(Key(i), config.jackpots[i].seed);
	        }
	        return this;
	    }

	    string Key(int index) {
	        // The enum is written by its name, so GemsWorld pool 1 gives
	        // key_jackpot_pool_GemsWorld_1.
	        return "key_jackpot_pool_" + slotJackpot + "_" + index;
	    }

	    public SlotJackpot Jackpot {
	        get { return slotJackpot; }
	    }

	    public int Count {
	        get { return pools.Length; }
	    }

	    public int Lines {
	        get { return lines; }
	    }

	    public JackpotConfig GetConfig() {
	        return config;
	    }

	    public long GetJackpotPool(int index) {
	        return pools[index];
	    }

	    // A bet adds its share to every pool.
	    public void Contribute(long totalBet) {
	        for (int i = 0; i < pools.Length; i++) {
	            // The share is truncated: a total bet of 250 at rate 0.01 adds 2, not 2.5.
	            pools[i] += (long)(totalBet * config.jackpots[i].rate);
	        }
	    }

	    public long[] GetJackpotPrizes(long bet) {
	        long[] prizes = new long[pools.Length];
	        for (int i = 0; i < prizes.Length; i++) {
	            Jackpot jackpot = config.jackpots[i];
	            prizes[i] = jackpot.linked == 1 ? pools[i] : bet * jackpot.times;
	        }
	        return prizes;
	    }

	    public bool ExceedThreshold(long bet, int index) {
	        // The threshold is per line, so it is scaled by the line count: threshold 10 with 20
	        // lines needs a bet of at least 200.
	        return bet >= config.jackpots[index].threshold * lines;
	    }

	    // The bet plays for every jackpot of the slot.
	    public bool ExceedThreshold(long totalBet) {
	        for (int i = 0; i < pools.Length; i++) {
	            if (!ExceedThreshold(totalBet, i)) {
	                return false;
	            }
	        }
	        return true;
	    }

	    public void Save() {
	        for (int i = 0; i < pools.Length; i++) {
	            PersistenceData.SetLong(Key(i), pools[i]);
	        }
	    }
	}
}
