namespace EvdeNor.SlotConfig {
	using System.Reflection;
	using SimpleJSON;

	/// <summary>
	/// The config of a new-framework slot, read from Resources/EvdeNor/Configs/&lt;SlotsGameType&gt;:
	/// <code>
	/// { "xcount": 5, "ycount": 3,
	///   "symbols": [ { "id": 0, "name": "Wild", "payMode": "line", "paytable": [0,0,0,50,200,1000] }, ... ],
	///   "paylines": [ [1,1,1,1,1], ... ],              the row of each reel, one line each
	///   "freeSpinNum": [...], "freeSpinNumInFreeSpin": [...], "freeSpinMultipilier": [...],   by scatter (or bonus) count
	///   "allWheels": [ { "base_wheel": [[...], ...], "freespin_wheel": ..., "wildstreak_wheel": ..., "respin_wheel": ... }, ... ] }
	/// </code>
	/// Symbol ids are their index in "symbols" (and in the slot's cell prefabs); "payMode" is "line" or "scatter";
	/// a symbol may also give "type" and "wildMultiplier". Paytables and count tables run from count 0 to the most
	/// that can show. "allWheels" holds the strips of each RTP level the strategy can choose, a slot's unused kinds
	/// left out; PirateLife's levels also hold their "treasureBonus". A symbol fills the config's field of its name
	/// (Wild, Scatter, Bounus, Wild_1..3, or a subclass's own).
	/// A config may name another in "use" (e.g. "use": "GemsWorld"): the entries it does not hold are that one's.
	/// </summary>
	public class PowerfulSlotConfig {
	    public Symbol Wild;
	    public Symbol Scatter;
	    public Symbol Bounus;
	    public Symbol Wild_1;
	    public Symbol Wild_2;
	    public Symbol Wild_3;

	    public Symbol[] symbols;
	    public int[][] paylines;
	    public int[] freeSpinNum;
	    public int[] freeSpinNumInFreeSpin;
	    public int[] freeSpinMultipilier;
	    public PowerfulWheels[] allWheels;

	    public int XCount { get; private set; }
	    public int YCount { get; private set; }

	    public Symbol this[int id] {
	        get { return symbols[id]; }
	    }

	    public int GetPaylineIndex(int[] payline) {
	        return System.Array.IndexOf(paylines, payline);
	    }

	    public void From(string json) {
	        JsonConfigHelper helper = JsonConfigHelper.Instance;
	        JSONNode node = JSON.Parse(json);
	        XCount = Entry(node, "xcount").AsInt;
	        YCount = Entry(node, "ycount").AsInt;
	        symbols = helper.ConvertArray<Symbol>(Entry(node, "symbols"));
	        paylines = helper.ConvertArray2D<int>(Entry(node, "paylines"));
	        freeSpinNum = helper.ConvertArray<int>(Entry(node, "freeSpinNum"));
	        freeSpinNumInFreeSpin = helper.ConvertArray<int>(Entry(node, "freeSpinNumInFreeSpin"));
	        freeSpinMultipilier = helper.ConvertArray<int>(Entry(node, "freeSpinMultipilier"));
	        ReadWheels(Entry(node, "allWheels").AsArray);

	        foreach (FieldInfo field in GetType().GetFields()) {
	            if (field.FieldType != typeof(Symbol)) {
	                continue;
	            }
	            foreach (Symbol symbol in symbols) {
	                if (symbol.name == field.Name) {
	                    field.SetValue(this, symbol);
	                }
	            }
	        }
	    }

	    // The config's own entry, else the one of the config it uses.
	    static JSONNode Entry(JSONNode node, string key) {
	        if (node[key] != null || node["use"] == null) {
	            return node[key];
	        }
	        return Entry(JSON.Parse(UnityEngine.Resources.Load<UnityEngine.TextAsset>(ResReslover.ResolveRes("Configs/" + node["use"].Value)).text), key);
	    }

	    protected virtual void ReadWheels(JSONArray array) {
	        allWheels = new PowerfulWheels[array.Count];
	        for (int i = 0; i < allWheels.Length; i++) {
	            allWheels[i] = ReadWheels(array[i], new PowerfulWheels());
	        }
	    }

	    protected T ReadWheels<T>(JSONNode node, T wheels) where T : PowerfulWheels {
	        JsonConfigHelper helper = JsonConfigHelper.Instance;
	        wheels.base_wheel = helper.ConvertArray2D<int>(node["base_wheel"]);
	        wheels.freespin_wheel = helper.ConvertArray2D<int>(node["freespin_wheel"]);
	        wheels.wildstreak_wheel = helper.ConvertArray2D<int>(node["wildstreak_wheel"]);
	        wheels.respin_wheel = helper.ConvertArray2D<int>(node["respin_wheel"]);
	        return wheels;
	    }
	}
}
