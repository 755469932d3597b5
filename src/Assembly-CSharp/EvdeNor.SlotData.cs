/*
 * Singleton catalogue of slot machines. For each game type it keeps a SlotInformation with title,
 * rich-text description, a line count, a jackpot and unlock data, and it decides which machines
 * the lobby lists. The constructor builds every entry, indexes them by type and gives some the
 * yellow button theme. It then empties the list, so the lobby list stays empty until an
 * UpdateInformation overload refills it. The JSON overload picks a lobby layout and sets each
 * listed machine's unlock level, and GetUnlockSlot searches that list.
 */
namespace EvdeNor {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using SimpleJSON;

	public class SlotData {
	    public static readonly SlotData Instance = new SlotData();

	    /// <summary>
	    /// Rich-text fragments that are concatenated into the descriptions below; the color tags
	    /// are Unity rich-text markup.
	    /// </summary>
	    private string line_40_win = "<color=#33ff26ff>40 lines</color> to win\n";
	    private string line_50_win = "<color=#33ff26ff>50 lines</color> to win\n";
	    private string line_30_win = "<color=#33ff26ff>30 lines</color> to win\n";

	    private string free_spin_scatter = "<color=#33ff26ff>3 or more scatters</color> triggers free game feature\n";
	    private string free_spin_multiplier = "<color=#33ff26ff>Free game feature</color> comes with a multiplier\n";
	    private string up_to_x81_win = "<color=#33ff26ff>Up to x81 wins</color> in free spin feature\n";
	    private string wildx2 = "<color=#33ff26ff>Wild2X</color> doubles the winning line pay\n";
	    private string jackpot = "<color=#33ff26ff>Bigger bet, better odds</color> for jackpot";

	    public string realisation_strategyJson;

	    /// <summary>
	    /// Machines shown in the lobby, in config order; only UpdateInformation fills it.
	    /// </summary>
	    public List<SlotInformation> informations = new List<SlotInformation>();
	    /// <summary>
	    /// Every entry built by the constructor, keyed by game type. GetInformation reads from
	    /// here, so entries stay reachable after the list is cleared.
	    /// </summary>
	    private Dictionary<SlotsGameType, SlotInformation> type2Information = new Dictionary<SlotsGameType, SlotInformation>();

	    private SlotData() {
	        informations.Add(new SlotInformation(SlotsGameType.Leprechaun, "Leprechaun's Treasure",
	            "Win wild streak respin feature\n" +
	            "Win wild free spin feature\n" + jackpot,
	            40, SlotJackpot.Leprechuan));
	        informations.Add(new SlotInformation(SlotsGameType.SlidingDiamond, "Classic Deluxe Diamond"
	            , "Diamonds Move to Payline When Near Payline.\nEvery WILD Doubles WINs."
	            , 1, SlotJackpot.Empty));
	        informations.Add(new SlotInformation(SlotsGameType.MerryChirsmas, "Merry Christmas"
	            , "Collect Gift Box for Bonus Game.\nOpen Gift and Spin Wheel in Bonus Game."
	            , 1, SlotJackpot.Empty));
	        informations.Add(new SlotInformation(SlotsGameType.LuckyWinnie, "Lucky & Winnie",
	            "<color=#33ff26ff>Collect up to 16 wilds</color> in respin feature\n" +
	            up_to_x81_win +
	            line_50_win, 50));
	        informations.Add(new SlotInformation(SlotsGameType.PirateLife, "Pirate's Life",
	            line_30_win +
	            "Fun and rewarding <color=#33ff26ff>pirate’s treasure bonus</color>\n", 30));
	        informations.Add(new SlotInformation(SlotsGameType.GemsWorld, "Gems World",
	            line_30_win +
	            up_to_x81_win +
	            free_spin_scatter +
	            jackpot, 30, SlotJackpot.GemsWorld));
	        informations.Add(new SlotInformation(SlotsGameType.LuxuriousLife, "Luxurious Life",
	            line_30_win +
	            up_to_x81_win +
	            free_spin_multiplier, 30));
	        informations.Add(new SlotInformation(SlotsGameType.OceanWorld, "Ocean World",
	            line_40_win +
	            free_spin_scatter +
	            up_to_x81_win +
	            jackpot, 40, SlotJackpot.OceanWorld));
	        informations.Add(new SlotInformation(SlotsGameType.DragonLegend, "Dragon Legend",
	            line_40_win +
	            free_spin_multiplier +
	            up_to_x81_win +
	            jackpot, 40, SlotJackpot.DragonLegend));
	        informations.Add(new SlotInformation(SlotsGameType.MagicParadise, "Magic Paradise",
	            line_30_win +
	            free_spin_multiplier +
	            wildx2, 30));
	        informations.Add(new SlotInformation(SlotsGameType.PartyOfFruit, "Party of Fruits",
	            line_30_win +
	            up_to_x81_win +
	            free_spin_scatter, 30));
	        // 未解锁
	        informations.Add(new SlotInformation(SlotsGameType.GuardianTreasure
	            , "Guardian's Treasure"
	            , "Win dragon fire prize\n" +
	            "Choose your free game\n", 40, SlotJackpot.Empty, 5, false));
	        informations.Add(new SlotInformation(SlotsGameType.SnowWhite, "Snow White"
	            , "Two consecutive wild symbols\n" +
	            "Trigger free game feature\n" +
	            "Win up to 500 free spins", 20, SlotJackpot.Empty, 15, false));
	        // This entry has to exist, because JsonNameToType falls back to CannonFire for unknown
	        // names and GetInformation would otherwise throw for them.
	        informations.Add(new SlotInformation(SlotsGameType.CannonFire, 200, true));
	        // 整理
	        for (int i = 0; i < informations.Count; i++) {
	            SlotInformation information = informations[i];
	            // Dictionary.Add throws on a repeated type, so each game type may appear only once
	            // above.
	            type2Information.Add(information.slotGameType, information);
	        }

	        // Runs after indexing, because SetYellowTheme looks entries up through the dictionary.
	        SetYellowTheme(SlotsGameType.Leprechaun);
	        SetYellowTheme(SlotsGameType.GemsWorld);
	        SetYellowTheme(SlotsGameType.GuardianTreasure);
	        SetYellowTheme(SlotsGameType.SnowWhite);

	        // Cleared so that no machine appears in the lobby or in GetUnlockSlot until
	        // UpdateInformation runs.
	        informations.Clear();
	    }

	    private void SetYellowTheme(SlotsGameType type) {
	        type2Information[type].slotButtonTheme = SelectSlotItem.Theme.Yellow;
	    }

	    public SlotInformation GetInformation(SlotsGameType type) {
	        // The dictionary indexer throws KeyNotFoundException for a type that has no entry.
	        return type2Information[type];
	    }
	    
	    public SlotsGameType GetUnlockSlot(int level) {
	        // Returns the first listed machine whose unlock level equals the level exactly, or
	        // None otherwise. For example, with lobby entries at levels 1 and 5, level 5 gives the
	        // second entry and level 3 gives None.
	        foreach (SlotInformation info in informations) {
	            if (info.unlockLevel == level) {
	                return info.slotGameType;
	            }
	        }
	        return SlotsGameType.None;
	    }

	    public void UpdateInformation() {
	        // Cuts both the lobby list and the index down to Leprechaun alone. After this,
	        // GetInformation for any other type throws, including inside the JSON overload.
	        SlotInformation self = GetInformation(SlotsGameType.Leprechaun);
	        informations.Clear();
	        informations.Add(self);

	        type2Information.Clear();
	        for (int i = 0; i < informations.Count; i++) {
	            SlotInformation information = informations[i];
	            type2Information.Add(information.slotGameType, information);
	        }
	    }

	    public void UpdateInformation(string jsonStr) {
	        // Expects an object with a layouts array; each layout holds a machines array of name
	        // and level_required pairs, plus a report node.
	        JSONArray lobbyArray = JSON.Parse(jsonStr)["layouts"].AsArray;
	        // The stored lobby index is re-rolled on first run, after an app version change, or
	        // when it no longer fits the layouts array, such as index 3 with only 3 layouts.
	        // Otherwise the same layout is kept across launches. Random.Range with ints excludes
	        // its upper bound, so the pick runs from 0 to Count-1.
	        if (!GameData.Instance.Has(GameData.key_last_record_apk_version)) {
	            DLog.Log("choose lobby index");
	            GameData.Instance.LobbyIndex = UnityEngine.Random.Range(0, lobbyArray.Count);
	            GameData.Instance.LastRecordApkVersion = Application.version;
	        } else if (GameData.Instance.LastRecordApkVersion != Application.version) {
	            DLog.Log("choose lobby index");
	            GameData.Instance.LobbyIndex = UnityEngine.Random.Range(0, lobbyArray.Count);
	            GameData.Instance.LastRecordApkVersion = Application.version;
	        } else if (GameData.Instance.LobbyIndex >= lobbyArray.Count) {
	            DLog.Log("choose lobby index");
	            GameData.Instance.LobbyIndex = UnityEngine.Random.Range(0, lobbyArray.Count);
	            GameData.Instance.LastRecordApkVersion = Application.version;
	        }
	        JSONNode lobbyNode = lobbyArray[GameData.Instance.LobbyIndex];
	        JSONArray machineArray = lobbyNode["machines"].AsArray;
	        AccessStasticsSdk.ReportDimension(lobbyNode["report"]);

	        informations.Clear();
	        for (int i = 0; i < machineArray.Count; i++) {
	            JSONNode machineNode = machineArray[i];
	            string name = machineNode["name"];
	            // Names that match nothing map to CannonFire, so a misspelled machine name in the
	            // config shows that machine instead.
	            SlotsGameType slot = JsonNameToType(name);
	            int level = machineNode["level_required"].AsInt;
	            SlotInformation information = GetInformation(slot);
	            information.unlockLevel = level;
	            informations.Add(information);
	        }
	    }

	    /// <summary>
	    /// Matches the exact names used in the lobby config, which can differ from the display
	    /// titles above. For example, Gem's World maps to GemsWorld, whose title is Gems World. Any
	    /// other name becomes CannonFire.
	    /// </summary>
	    private SlotsGameType JsonNameToType(string jsonName) {
	        if (jsonName == "Leprechaun's Treasure") {
	            return SlotsGameType.Leprechaun;
	        }
	        if (jsonName == "Gem's World") {
	            return SlotsGameType.GemsWorld;
	        }
	        if (jsonName == "Ocean World") {
	            return SlotsGameType.OceanWorld;
	        }
	        if (jsonName == "Dragon Legend") {
	            return SlotsGameType.DragonLegend;
	        }
	        if (jsonName == "Luxurious Life") {
	            return SlotsGameType.LuxuriousLife;
	        }
	        if (jsonName == "Magic Paradise") {
	            return SlotsGameType.MagicParadise;
	        }
	        if (jsonName == "Party of Fruits") {
	            return SlotsGameType.PartyOfFruit;
	        }
	        if (jsonName == "Pirate's Life") {
	            return SlotsGameType.PirateLife;
	        }
	        if (jsonName == "Lucky & Winnie") {
	            return SlotsGameType.LuckyWinnie;
	        }
	        if (jsonName == "Guardian of Treasure") {
	            return SlotsGameType.GuardianTreasure;
	        }
	        if (jsonName == "Snow White & Drawfs") {
	            return SlotsGameType.SnowWhite;
	        }
	        if (jsonName == "Classic Deluxe Diamond") {
	            return SlotsGameType.SlidingDiamond;
	        }
	        if (jsonName == "Merry Christmas") {
	            return SlotsGameType.MerryChirsmas;
	        }
	        return SlotsGameType.CannonFire;
	    }
	}
}
