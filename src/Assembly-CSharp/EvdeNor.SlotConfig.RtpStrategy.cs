/*
 * Picks one strategy from a JSON list, saving its index so later runs reuse it, then maps the
 * active day to a reel-strip level. ChooseRtpStrategy fills the days and probability tables, so it
 * must run before UpdateRtp. UpdateRtp sets currentLevel and passes the level to onLevelUpdate if
 * one is set.
 */
namespace EvdeNor.SlotConfig {
	using System;
	using SimpleJSON;
	using VeldaTix.Framework;

	/// <summary>
	/// Which reel strips (RTP level) the slots use: one strategy is chosen once and kept across runs; it gives
	/// a level for each day since the first launch, then rolls one by its probabilities.
	/// </summary>
	public class RtpStrategy {
	    public static readonly string key_rtp_strategy_index = "rtp_strategy_index";

	    /// <summary>
	    /// Stays -1 until UpdateRtp first runs.
	    /// </summary>
	    public int currentLevel = -1;
	    public Action<int> onLevelUpdate;

	    private int[] days;
	    private float[] probability;

	    public static RtpStrategy ChooseRtpStrategy(string json) {
	        JSONArray strategies = JSON.Parse(json)["strategies"].AsArray;
	        // A missing index (the -1 default) or one outside the current list leads to a new
	        // uniform pick, which is saved and reported once.
	        int index = PersistenceData.GetInt(key_rtp_strategy_index, -1);
	        if (index < 0 || index >= strategies.Count) {
	            index = UnityEngine.Random.Range(0, strategies.Count);
	            PersistenceData.SetInt(key_rtp_strategy_index, index);
	            AccessStasticsSdk.ReportDimension(strategies[index]["report"]);
	        }
	        JSONNode node = strategies[index];
	        RtpStrategy strategy = new RtpStrategy();
	        JSONArray daysArray = node["days"].AsArray;
	        strategy.days = new int[daysArray.Count];
	        for (int i = 0; i < daysArray.Count; i++) {
	            strategy.days[i] = daysArray[i].AsInt;
	        }
	        JSONArray probabilityArray = node["probability"].AsArray;
	        strategy.probability = new float[probabilityArray.Count];
	        for (int i = 0; i < probabilityArray.Count; i++) {
	            strategy.probability[i] = probabilityArray[i].AsFloat;
	        }
	        return strategy;
	    }

	    public void UpdateRtp() {
	        currentLevel = DecideLevel(GameData.Instance.ActiveDay);
	        if (onLevelUpdate != null) {
	            onLevelUpdate(currentLevel);
	        }
	    }

	    /// <summary>
	    /// A day below days.Length returns days[day] directly. Later days roll a dice against the
	    /// running sum of probability. With probability [0.5, 0.3, 0.2] and dice 0.6, the sums are
	    /// 0.5 and then 0.8, so the level is 1. If the probabilities sum below 1 and the dice lands
	    /// past the total, the level is 0.
	    /// </summary>
	    int DecideLevel(int day) {
	        if (day < days.Length) {
	            return days[day];
	        }
	        float dice = UnityEngine.Random.Range(0f, 1f);
	        float range = 0;
	        for (int i = 0; i < probability.Length; i++) {
	            range += probability[i];
	            if (dice < range) {
	                return i;
	            }
	        }
	        return 0;
	    }
	}
}
