/*
 * Loads and holds the reel and payout tables for the sliding-diamond slot scene from its JSON
 * config. fetchSymbolDataForScene fills the symbols, paylines, payways, paybacks, wheel sets and
 * reel-weight maps, and finds the ghost symbol. It then selects the wheel set and map for the RTP
 * level from RtpStrategyProxy. Symbol queries test type and category by index into symbols.
 * Wild-type or seven symbols count toward anticipation in the first two entries of a line outcome.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using RTP;
using import3x3slot.proxy;

public class SlidingDiamondSymbolEntityManager : SymbolEntityManagerFactory<SlidingDiamondSymbolEntityManager>
{
    //some symbol category type
    public const string CategoryTypeCherry = "cherry";
    public const string CategoryTypeWild = "wild";
    public const string CategoryTypeSeven = "seven";
    public const string CategoryTypeBar = "bar";
    public const string CategoryTypeBar2 = "bar2";
    public const string CategoryTypeBar3 = "bar2";
    public const string CategoryTypeGhost = "ghost";
    public const string CategoryTypeUp = "up";
    public const string CategoryTypeDown = "down";

    //all wheel data are int this variable
    WheelData[] allWheels;

    /// <summary>
    /// The active wheel set and map are picked by RTP level in setWheelWeightList.
    /// </summary>
    public WheelData selectedWheel;
    MapData[] allMaps;
    public MapData selectedMap;

    /// <summary>
    /// Holds, per reel, stop indexes repeated by their weight in selectedMap.base_map.
    /// </summary>
    public List<List<int>> wheelIndexLocateList;

    void Awake()
    {
        // Overrides the base class's default animation thresholds for this scene.
        Instance.animationLevel = new int[]{10, 20, 40, 65536};
    }

    void OnDestroy()
    {
        // Resetting the factory statics lets the next Instance access locate Canvas and obtain a
        // new component.
        SymbolEntityManagerFactory<SlidingDiamondSymbolEntityManager>.instance = null;
        SymbolEntityManagerFactory<SlidingDiamondSymbolEntityManager>.animationRoot = null;
    }

    public override void fetchSymbolDataForScene(string sceneName)
    {

        JSONNode _dataNode = getJsonNodeForScene(sceneName);

        JSONArray _symbols = _dataNode["symbols"].AsArray;
        initSymbolsWithData(_symbols);

        JSONArray _paylines = _dataNode["paylines"].AsArray;
        paylines = new int[_paylines.Count][];
        for (int i = 0; i < _paylines.Count; i++)
        {
            // This is a placeholder only; initArrayWithData swaps in an array sized to the JSON
            // row.
            int[] line = new int[1];
            SlidingDiamondSymbolEntityManager.initArrayWithData(ref line, _paylines[i].AsArray);
            paylines[i] = line;
        }

        JSONArray _payways = _dataNode["payways"].AsArray;
        payways = new int[_payways.Count][];
        for (int i = 0; i < _payways.Count; i++)
        {
            int[] way = new int[1];
            SlidingDiamondSymbolEntityManager.initArrayWithData(ref way, _payways[i].AsArray);
            payways[i] = way;
        }

        JSONArray _paybacks = _dataNode["paybacks"].AsArray;
        SlidingDiamondSymbolEntityManager.initFloatArrayWithData(ref paybacks, _paybacks);

        JSONArray _allWheels = _dataNode["allWheels"].AsArray;
        allWheels = new WheelData[_allWheels.Count];
        for (int k = 0; k < _allWheels.Count; k++)
        {
            WheelData wheelData = new WheelData();
            // Only base_wheel under each entry's wheels node is read, with each reel stored as an
            // int array.
            wheelData.base_wheel = initWheelWithData("base_wheel", _allWheels[k]["wheels"]);

            allWheels[k] = wheelData;
        }

        #region payways_multiply_wild_multiplier
        JSONArray _payways_multiply_wild_multiplier = _dataNode["payways_multiply_wild_multiplier"].AsArray;
        int[] temp = null;
        SlidingDiamondSymbolEntityManager.initArrayWithData(ref temp, _payways_multiply_wild_multiplier);

        // Converts the JSON list of numbers: 1 becomes true and every other value becomes false.
        payways_multiply_wild_multiplier = new bool[temp.Length];
        for (int i = 0; i < temp.Length; i++)
        {
            payways_multiply_wild_multiplier[i] = (temp[i] == 1);
        }
        #endregion

        JSONArray _allMaps = _dataNode["allMaps"].AsArray;
        allMaps = new MapData[_allMaps.Count];
        for (int k = 0; k < _allMaps.Count; k++)
        {
            MapData map_data = new MapData();
            JSONNode _mapNode = _allMaps[k];
            // The map's probability is stored, but the selection in setWheelWeightList uses the
            // RTP level index, not this value.
            map_data.probability = _mapNode["probability"].AsFloat;
            map_data.base_map = initWheelWithData("base_map", _mapNode["wheels"]);

            allMaps[k] = map_data;
        }
        JSONNode window = _dataNode["window"];
        windowWidth = window["width"].AsInt;
        windowHeight = window["height"].AsInt;
        // This runs after initSymbolsWithData because it scans symbols.
        setGhost();
        // The level must be a valid index into both allWheels and allMaps.
        int rtpLevel = RtpStrategyProxy.Instance.GetRtpLevel();
        setWheelWeightList(rtpLevel);
    }

    /// <summary>
    /// Sets ghostIdx to the first symbol whose category includes ghost and leaves it unchanged if
    /// there is none.
    /// </summary>
    void setGhost()
    {
        for (int i = 0; i < symbols.Length; i++)
        {
            SymbolEntity symbol_ = symbols[i];
            if (symbol_.category.Contains(SlidingDiamondSymbolEntityManager.CategoryTypeGhost))
            {
                ghostIdx = i;
                break;
            }
        }
    }

    void initSymbolsWithData(JSONArray jsonSymbols)
    {
        symbols = new SymbolEntity[jsonSymbols.Count];
        for (int j = 0; j < jsonSymbols.Count; j++)
        {
            SymbolEntity item = new SymbolEntity();
            item.id = jsonSymbols[j]["id"].AsInt;
            item.type = jsonSymbols[j]["type"];

            JSONArray categories = jsonSymbols[j]["category"].AsArray;
            for (int k = 0; k < categories.Count; k++)
            {
                item.category.Add(categories[k]);
            }

            // wildMultiplier is read only for wild-type symbols; the rest keep 1.
            if (string.Equals(item.type, SlidingDiamondSymbolEntityManager.CategoryTypeWild))
            {
                item.wildMultiplier = jsonSymbols[j]["wildMultiplier"].AsInt;
            }

            symbols[j] = item;
        }
    }

    int[][] initWheelWithData(string wheelType, JSONNode jsonWheels)
    {
        JSONArray _wheels = jsonWheels[wheelType].AsArray;
        int[][] wheels = new int[_wheels.Count][];
        for (int i = 0; i < _wheels.Count; i++)
        {
            JSONArray _wheel = _wheels[i].AsArray;
            int[] wheel = new int[1];
            SlidingDiamondSymbolEntityManager.initArrayWithData(ref wheel, _wheel);
            wheels[i] = wheel;
        }
        return wheels;
    }

    /// <summary>
    /// This must run after fetchSymbolDataForScene has filled allWheels and allMaps; it rebuilds
    /// wheelIndexLocateList from scratch.
    /// </summary>
    public void setWheelWeightList(int si)
    {
        selectedWheel = allWheels[si];
        selectedMap = allMaps[si];

        wheelIndexLocateList = new List<List<int>>();
        for (int i = 0; i < selectedMap.base_map.Length; i++)
        {
            List<int> tempwheelIndexLocateList = new List<int>();
            for (int j = 0; j < selectedMap.base_map[i].Length; j++)
            {
                // Example: weights [3, 1] for a reel give [0, 0, 0, 1], so index 0 fills three of
                // the four slots.
                for (int k = 0; k < selectedMap.base_map[i][j]; k++)
                {
                    tempwheelIndexLocateList.Add(j);
                }
            }
            wheelIndexLocateList.Add(tempwheelIndexLocateList);
        }

    }

    #region override function

    /// <summary>
    /// This is an exact, case-sensitive match on the symbol's type string.
    /// </summary>
    public bool symbolIsType(int symbolID, string type)
    {
        return symbols[symbolID].type.Equals(type);
    }

    public bool symbolIsSeven(int symbolID)
    {
        bool result = false;
        // The test requires the type normal and seven as the only category.
        if (symbols[symbolID].type.Equals("normal")
            && symbols[symbolID].category.Count == 1
            && symbols[symbolID].category.Contains(SlidingDiamondSymbolEntityManager.CategoryTypeSeven))
        {
            result = true;
        }
        return result;
    }

    public bool symbolIsWild(int symbolID)
    {
        bool result = false;
        // The test requires the type wild and wild as the only category.
        if (symbols[symbolID].type.Equals(SlidingDiamondSymbolEntityManager.CategoryTypeWild)
            && symbols[symbolID].category.Count == 1
            && symbols[symbolID].category.Contains(SlidingDiamondSymbolEntityManager.CategoryTypeWild))
        {
            result = true;
        }
        return result;
    }

    public bool symbolCategoryContainsType(int symbolID, string type)
    {
        return symbols[symbolID].category.Contains(type);
    }

    /// <summary>
    /// This tests the type string for wild, so a wild-type symbol with extra categories also counts
    /// here even though symbolIsWild would reject it.
    /// </summary>
    public override bool symbolCanTriggerAnticipation(int symbolIdx)
    {
        return symbolIsType(symbolIdx, SlidingDiamondSymbolEntityManager.CategoryTypeWild) || symbolIsSeven(symbolIdx);
    }

    public override int specialSymbolCntBeforeLine(List<List<int>> lineOutCome)
    {
        int specialCnt = 0;
        // Checks entry 1 of lineOutCome[0] and lineOutCome[1] and returns 0, 1 or 2; both lists
        // need at least two entries.
        for (int i = 0; i < 2; i++)
        {
            int symbolIndex = lineOutCome[i][1];
            if (symbolCanTriggerAnticipation(symbolIndex))
            {
                specialCnt++;
            }
        }
        return specialCnt;
    }
    #endregion
}
