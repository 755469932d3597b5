namespace EvdeNor {
	/// <summary>
	/// Stands for the other players: each bet it makes grows a slot's pools.
	/// </summary>
	public class JackpotBot {
	    private int lineBet;

	    public JackpotBot(int lineBet) {
	        this.lineBet = lineBet;
	    }

	    public void Bet(SlotGameJackpot jackpot) {
	        jackpot.Contribute((long)lineBet * jackpot.Lines);
	    }
	}
}
