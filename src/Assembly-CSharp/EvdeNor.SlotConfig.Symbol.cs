namespace EvdeNor.SlotConfig {
	using System;

	/// <summary>
	/// A symbol of a slot's config: its id (also the index of its cell prefab), its name (the config field it fills),
	/// its kind, how it pays and its paytable (what a count of it pays, in one-line bets).
	/// </summary>
	[Serializable]
	public class Symbol {
	    public int id;
	    public string name;
	    public string type;
	    public string payMode;
	    public int wildMultiplier;
	    public int[] paytable;

	    // "line": paid by its run along a payline; "scatter": paid by its count on the whole grid.
	    public bool PaylineMode {
	        get { return payMode == "line"; }
	    }

	    public int GetPaytable(int count) {
	        return paytable[count];
	    }
	}
}
