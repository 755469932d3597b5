/*
 * Reads a slot's jackpot list from JSON with JsonUtility into an array of Jackpot entries.
 */
namespace EvdeNor.SlotConfig {
	using System;
	using UnityEngine;

	[Serializable]
	public class JackpotConfig {
	    public Jackpot[] jackpots;

	    public static JackpotConfig Convert(string json) {
	        return JsonUtility.FromJson<JackpotConfig>(json);
	    }
	}
}
