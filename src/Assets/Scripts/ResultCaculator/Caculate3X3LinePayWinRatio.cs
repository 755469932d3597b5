using UnityEngine;

/// <summary>
/// 计算线路输赢
/// </summary>
public class Caculate3X3PaylineWin : MonoBehaviour {

    //传入路径
    static int[][] s_payways;
    /// <summary>
    /// Indexed in step with s_payways. When true, that payway's payback is multiplied by the
    /// product of the symbol multipliers on the line.
    /// </summary>
    static bool[] s_payway_multiply_wild_multiplier;  //线路是否可乘
    /// <summary>
    /// Indexed by the same payway index as s_payways.
    /// </summary>
    static float[] s_paybacks;  //线路的回报

    //传入symbol
    static string[] s_symbol_types; //类型
    /// <summary>
    /// Indexed by symbol id. Both payway symbols and line symbols index these tables, so every id
    /// used must be in range.
    /// </summary>
    static string[][] s_symbol_category;  //类别
    /// <summary>
    /// Values below 1 are left out of the line multiplier product.
    /// </summary>
    static int[] s_symbol_multipliers; //乘积 

    /// <summary>
    /// Init the specified payways, payway_multiply_wild_multiplier, paybacks, symbol_types, symbol_category and symbol_multipliers.
    /// 
    /// 初始化
    /// </summary>
    /// <param name="payways">Payways.</param>
    /// <param name="payway_multiply_wild_multiplier">Payway multiply wild multiplier.</param>
    /// <param name="paybacks">Paybacks.</param>
    /// <param name="symbol_types">Symbol types.</param>
    /// <param name="symbol_category">Symbol category.</param>
    /// <param name="symbol_multipliers">Symbol multipliers.</param>
    public static void Init(int[][] payways, bool[] payway_multiply_wild_multiplier,float[] paybacks,
                            string[] symbol_types, string[][] symbol_category, int[] symbol_multipliers)
    {
        // The arrays are stored by reference, not copied, so later changes by the caller affect
        // every following calculation.
        s_payways = payways;
        s_payway_multiply_wild_multiplier = payway_multiply_wild_multiplier;
        s_paybacks = paybacks;
        s_symbol_types = symbol_types;
        s_symbol_category = symbol_category;
        s_symbol_multipliers = symbol_multipliers;
    }

    /// <summary>
    /// Uns the init.
    /// 
    /// 结束初始化
    /// </summary>
    public static void UnInit()
    {
        s_payways = null;
        s_payway_multiply_wild_multiplier = null;
        s_paybacks = null;
        s_symbol_types = null;
        s_symbol_category = null;
        s_symbol_multipliers = null;
    }

    /// <summary>
    /// Determines whether this instance is initiation valid.
    /// 
    /// 传入是否实例
    /// </summary>
    /// <returns><c>true</c> if this instance is initiation valid; otherwise, <c>false</c>.</returns>
    private static bool IsInitiationValid()
    {
        // Every calculation depends on all six tables, so one missing table disables them all.
        if(s_payways == null || s_payway_multiply_wild_multiplier == null 
           || s_paybacks == null || s_symbol_types == null 
           || s_symbol_category == null || s_symbol_multipliers == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Test the specified TestSet.
    /// </summary>
    /// <param name="TestSet">Test set.</param>
    public static void Test(int[][] TestSet)
    {
        if(!IsInitiationValid())
        {
            return;
        }

        foreach(int[] paylineIndex in TestSet)
        {
            // Three flags, one per position of a three-symbol line.
            bool[] symbolsHit = new bool[3];
            float payback;
            payback = CaculateThisLinePay(paylineIndex, ref symbolsHit);
            string debugString = "Payline: ";
            foreach ( int i in paylineIndex)
            {
                debugString += i + ", ";
            }
            debugString += " ----- Payback: " + payback;
            debugString += " ----- Winning Symbols: ";
            foreach ( bool i in symbolsHit)
            {
                debugString += i + ", ";
            }
            Debug.Log(debugString);
        }
    }

    /// <summary>
    /// Caculates the this line pay.
    /// 
    /// 计算输赢
    /// </summary>
    /// <returns>The this line pay.</returns>
    /// <param name="symbolsInLine">Symbols in line.</param>
    /// <param name="symbolsContributingWin">Symbols contributing win.</param>
    public static float CaculateThisLinePay(int[] symbolsInLine, ref bool[] symbolsContributingWin)
    {
        // -1 marks "not initialised", which is distinct from 0, meaning no win.
        if (!IsInitiationValid ()) {
            return -1;
        }

        //得到一共有多少条路线
        float win = 0;
        float lineWin = 0;
        // Only the best-paying payway counts and payouts are not summed. Example: payways paying 5
        // and 10 both hit, so 10 is returned.
        for(int paywayIdx = 0; paywayIdx < s_payways.GetLength(0); paywayIdx++)
        {
            // For each payway slot, this receives the line position that matched it.
            int[] symbolsInPayLineHitBySymbolsInPayway = new int[s_payways[paywayIdx].GetLength(0)];
            bool hit = IsPaylineHitPayway(symbolsInLine, s_payways[paywayIdx], ref symbolsInPayLineHitBySymbolsInPayway);
            if(hit)
            {
                lineWin = s_paybacks[paywayIdx];
                if(s_payway_multiply_wild_multiplier[paywayIdx])
                {
                    // The product uses the whole line, not only the hit positions. Example:
                    // payback 2 with symbol multipliers 2 and 3 on the line gives 12.
                    lineWin *= CaculatePaylineMultiplier(symbolsInLine);
                }

                // Strict comparison, so on a tie the first payway's hit flags are kept.
                if(win < lineWin)
                {
                    win = lineWin;
                    // The flags are reset so only the winning payway's positions stay marked.
                    // Without a hit they keep whatever the caller passed in.
                    for(int i = 0; i < symbolsContributingWin.GetLength(0); i++)
                    {
                        symbolsContributingWin[i] = false;
                    }
                    for(int i = 0; i < s_payways[paywayIdx].GetLength(0); i++)
                    {
                        symbolsContributingWin[symbolsInPayLineHitBySymbolsInPayway[i]] = true;
                    }
                }
            }
        }
        return win;
    }

    /// <summary>
    /// Caculates the line multiplier.
    /// 
    /// 计算线路乘积
    /// </summary>
    /// <returns>The payline multiplier.</returns>
    /// <param name="symbolsInLine">Symbols in line.</param>
    private static int CaculatePaylineMultiplier(int[] symbolsInLine)
    {
        //相乘
        int multiplier = 1;
        // Any symbol with a multiplier of 1 or more contributes, not only wilds. Example:
        // multipliers 0, 2, 3 give 6.
        foreach(int symbolIdx in symbolsInLine)
        {
            if(s_symbol_multipliers[symbolIdx] >= 1)
                multiplier *= s_symbol_multipliers[symbolIdx];
        }
        return multiplier;

    }
    
    /// <summary>
    /// Determines whether this instance is payline hit payway the specified symbolsInPayLine symbolsInPayway.
    /// 
    /// 是否符合线路
    /// </summary>
    /// <returns><c>true</c> if this instance is payline hit payway the specified symbolsInPayLine symbolsInPayway; otherwise, <c>false</c>.</returns>
    /// <param name="symbolsInPayLine">Symbols in pay line.</param>
    /// <param name="symbolsInPayway">Symbols in payway.</param>
    private static bool IsPaylineHitPayway(int[] symbolsInPayLine, int[] symbolsInPayway,ref int[] _symbolsInPaylineHitBySymbolsInPayway)
    {
        // Per slot: 1 is an exact match, 2 is matched by a wild, 3 is matched by category through
        // an "any" symbol.
        int[] symbolsHitMode = new int[symbolsInPayway.GetLength(0)];
        
        bool result = DoIsPaylineHitPayway(symbolsInPayLine, symbolsInPayway, 0, ref symbolsHitMode, ref _symbolsInPaylineHitBySymbolsInPayway);
        //If hit is true, judge whether this payway only hit by wilds
        if (result)
        {
            // A payway satisfied only by wilds does not pay.
            bool allWilds = true;
            foreach(int mode in symbolsHitMode)
            {
                if (mode != 2)
                {
                    allWilds = false;
                    break;
                }
            }
            if (allWilds)
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// Dos the is payline hit payway recursively.
    /// 
    /// 连续的匹配
    /// </summary>
    /// <returns><c>true</c>, if is payline hit payway was done, <c>false</c> otherwise.</returns>
    /// <param name="symbolsInPayLine">Symbols in pay line.</param>
    /// <param name="symbolsInPayway">Symbols in payway.</param>
    /// <param name="currentSymbolIdxInPayway">Current symbol index in payway.</param>
    /// <param name="symbolsHitMode">Symbols hit mode.</param>
    private static bool DoIsPaylineHitPayway(int[] symbolsInPayLine, int[] symbolsInPayway, int currentSymbolIdxInPayway, ref int[] symbolsHitMode, ref int[] symbolsInPaylineHitBySymbolsInPayway)
    {
        // A copy of the line with the used position set to -1, so one position cannot satisfy two
        // payway slots.
        int[] newPayLine = new int[symbolsInPayLine.GetLength(0)];
        int idxx = 0;

        // All slots are filled. Returning false here makes the caller try the next position, so a
        // wild-only fill leads to backtracking.
        if(currentSymbolIdxInPayway >= symbolsInPayway.GetLength(0))
        {
            //a match of wilds alone is no match: go on with the next one
            return System.Array.Exists(symbolsHitMode, mode => mode != 2);
        }

        // Backtracking: each line position that can fill the current slot is tried in turn until
        // the remaining slots also fill.
        while(idxx < symbolsInPayLine.GetLength(0))
        {

            int symbolHitType = -1; // -1 means no hit
            if (IsSymbolInPayline(symbolsInPayway[currentSymbolIdxInPayway], symbolsInPayLine, ref idxx, ref symbolHitType))
            {
                symbolsHitMode[currentSymbolIdxInPayway] = symbolHitType;
                symbolsInPaylineHitBySymbolsInPayway[currentSymbolIdxInPayway] = idxx;

                symbolsInPayLine.CopyTo(newPayLine, 0);
                newPayLine[idxx] = -1;


                bool result = DoIsPaylineHitPayway(newPayLine, symbolsInPayway, currentSymbolIdxInPayway + 1, ref symbolsHitMode, ref symbolsInPaylineHitBySymbolsInPayway);
                
                if(result) //more specifically, we get a match
                {
                    return true;
                }
                else
                {
                    // Resume the search one past the position that led to a dead end.
                    idxx++;
                }
            }
            else
            {
                // No position from idxx onward fits this slot.
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Determines whether this instance is symbol in payline the specified symbol symbolsInPayLine lastHitSymbolIdxInPayLine symbolHitMode.
    /// 
    /// 线路是否匹配
    /// </summary>
    /// <returns><c>true</c> if this instance is symbol in payline the specified symbol symbolsInPayLine lastHitSymbolIdxInPayLine symbolHitMode; otherwise, <c>false</c>.</returns>
    /// <param name="symbol">Symbol.</param>
    /// <param name="symbolsInPayLine">Symbols in pay line.</param>
    /// <param name="lastHitSymbolIdxInPayLine">Last hit symbol index in pay line.</param>
    /// <param name="symbolHitMode">Symbol hit mode.</param>
    private static bool IsSymbolInPayline(int symbol, int[] symbolsInPayLine, ref int lastHitSymbolIdxInPayLine, ref int symbolHitMode)
    {
        // The search starts at the given index, and positions already used (-1) are skipped.
        for (int i = lastHitSymbolIdxInPayLine; i < symbolsInPayLine.GetLength(0); i++)
        {
            if (symbolsInPayLine[i] >= 0 && IsSymbolInPaylineHitSymbolInPayway(symbolsInPayLine[i], symbol, ref symbolHitMode))
            {
                lastHitSymbolIdxInPayLine = i;
                return true;
            }
           
        }
        // On a miss the index is pushed to the end, which stops the caller's loop.
        lastHitSymbolIdxInPayLine = symbolsInPayLine.GetLength(0);
        return false;
    }

    /// <summary>
    /// Determines whether this instance is symbol in paylinehit symbol in payway the specified symbolInPayline symbolInPayway symbolHitMode.
    /// 
    /// 单个的线路是否匹配
    /// </summary>
    /// <returns><c>true</c> if this instance is symbol in paylinehit symbol in payway the specified symbolInPayline symbolInPayway symbolHitMode; otherwise, <c>false</c>.</returns>
    /// <param name="symbolInPayline">Symbol in payline.</param>
    /// <param name="symbolInPayway">Symbol in payway.</param>
    /// <param name="symbolHitMode">Symbol hit mode.</param>
    private static bool IsSymbolInPaylineHitSymbolInPayway(int symbolInPayline, int symbolInPayway, ref int symbolHitMode)
    {
        // An exact id match is checked first and takes mode 1, even for wilds.
        if (symbolInPayline == symbolInPayway)
        {
            symbolHitMode = 1;
            return true;
        }

        // An "any" slot accepts a line symbol that shares a category string, or else a wild.
        // Category is tested first, so a wild sharing a category counts as mode 3 rather than as
        // wild-only.
        if(s_symbol_types[symbolInPayway].Equals("any"))
        {
            //是any类（所有）
            //Judge whether symbolInPayline belongs to the same category of these types,
            foreach(string t1 in s_symbol_category[symbolInPayway])
            {
                foreach(string t2 in s_symbol_category[symbolInPayline])
                {
                    if(t1.Equals(t2))
                    {
                        symbolHitMode = 3;
                        return true;
                    }
                }
            }

            //Judge whether symbolInPayline may be a wild
            if(s_symbol_types[symbolInPayline].Equals("wild"))
            {
                symbolHitMode = 2;
                return true;
            }

        }else if(s_symbol_types[symbolInPayway].Equals("normal"))
        {
            if(s_symbol_types[symbolInPayline].Equals("wild"))
            {
                symbolHitMode = 2;
                return true;
            }
        }
        
        // Slots of any other type match only their exact id.
        return false;
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
