namespace EvdeNor.SlotConfig {
	using SimpleJSON;

	/// <summary>
	/// PirateLife's config: each RTP level's "allWheels" entry also holds its "treasureBonus".
	/// </summary>
	public class PirateSlotConfig : PowerfulSlotConfig {
	    public new PirateWheels[] allWheels;

	    protected override void ReadWheels(JSONArray array) {
	        allWheels = new PirateWheels[array.Count];
	        for (int i = 0; i < allWheels.Length; i++) {
	            allWheels[i] = ReadWheels(array[i], new PirateWheels());
	            allWheels[i].treasureBonus = JsonConfigHelper.Instance.Convert<PirateTreasureBonus>(array[i]["treasureBonus"]);
	        }
	        base.allWheels = allWheels;
	    }
	}
}
