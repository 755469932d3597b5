/*
 * Scores spin outcomes and packages the results for display. The matrix path builds one
 * three-symbol line per configured payline and prices each line with the static
 * Caculate3X3PaylineWin calculator. The single-line path prices one line directly. The obsolete
 * path uses this class's own private matcher, which reads symbol types, categories and wild
 * multipliers from GUISlotMachine's sceneSymbolManager. Every path turns the win ratio into a
 * winLevel index using animationLevel.
 */
using UnityEngine;

//这个类根据输出结果，做出反馈

public class GUISlotResultHandler : MonoBehaviour {

    private static GUISlotResultHandler mIns = null; //单例对象
    
    public static GUISlotResultHandler Instance
    {
        get {
            // Unity's bool conversion is false for a destroyed component as well as null, so a
            // stale cache triggers a new lookup of the "SlotResult" object.
            if (!mIns)
            {
                GameObject go = GameObject.Find("SlotResult");
                mIns = go.GetComponent<GUISlotResultHandler>();
            }
            return mIns;
        }
    }


    /// <summary>
    /// These are ascending win-ratio thresholds. winLevel is the index of the first threshold the
    /// ratio falls below, or the array length if none.
    /// </summary>
    public int[] animationLevel = new int[4] { 1, 3, 10, 30 };


    /// <summary>
    /// 计算二维数组的结果集
    /// </summary>
    /// <param name="GameOutcome"></param>
    /// <param name="betPerLine"></param>
    /// <returns></returns>
    public GUISlotResult CalculateRusultForMatrixOutcome(int[][] GameOutcome, int betPerLine, int totalBet)
    {

        GUISlotResult result = new GUISlotResult();
        int[][] payways = GUISlotMachine.Instance.sceneSymbolManager.paylines;
        result.symbolHitMatrix = new bool[payways.Length][];

        for (int i = 0; i < payways.Length; i++)
        {
            int[] payline = payways[i];
            bool[] symbolsHitThisLine = new bool[3];

            int[] symbols = new int[3];
            for (int j = 0; j < 3; j++)
            {//算出对应payline的symbols摆到一起;
                // GameOutcome is indexed by reel, then by row, and payline[j] picks the row on
                // reel j. For example, payline {0,1,2} takes a diagonal.
                symbols[j] = GameOutcome[j][payline[j]]; //手动切除数组的第j层
            }
            // Each line's payback is multiplied by betPerLine and truncated to int before it is
            // summed. For example, 2.5 × 3 = 7.5 adds 7.
            result.rewardMoney += (int)(Caculate3X3PaylineWin.CaculateThisLinePay(symbols, ref symbolsHitThisLine) * betPerLine);
            result.symbolHitMatrix[i] = symbolsHitThisLine;

        }


        // The ratio uses the total bet, so the thresholds compare the whole spin's win to the
        // whole stake.
        result.winRatio = result.rewardMoney * 1.0f / totalBet;

        result.raw_outcome_matrix = GameOutcome;

        result.winLevel = animationLevel.Length;
        // Worked example: ratio 5 is not below 1 or 3 but is below 10, so winLevel is 2. Ratio 0
        // gives 0, and ratio 30 or more gives 4.
        for (int i = 0; i < animationLevel.Length; i++)
        {
            if (result.winRatio < animationLevel[i])
            {
                result.winLevel = i;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// 计算一维数组的结果集
    /// </summary>
    /// <param name="GameOutcome"></param>
    /// <param name="betPerLine"></param>
    /// <returns></returns>
    public GUISlotResult NewCalculateResutlForOutcome(int[] GameOutcome, int betPerLine) {

        GUISlotResult result = new GUISlotResult();
        // result.symbolHit is passed by ref, so the calculator marks the winning positions
        // directly in the returned result.
        result.rewardMoney = (int)(Caculate3X3PaylineWin.CaculateThisLinePay(GameOutcome , ref result.symbolHit) * betPerLine);


        // Only one line is priced here, so the ratio is taken against betPerLine rather than a
        // total bet.
        result.winRatio = result.rewardMoney * 1.0f / betPerLine;
        result.raw_outcome = GameOutcome;
        result.winLevel = animationLevel.Length;
        for (int i = 0; i < animationLevel.Length; i++)
        {
            if (result.winRatio < animationLevel[i])
            {
                result.winLevel = i;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// 计算这个结果集的值
    /// </summary>
    /// <param name="GameOutcome"></param>
    /// <param name="betPerLine"></param>
    /// <returns></returns>
    [System.Obsolete]
    public GUISlotResult CalculateResultForThisGame(int[] GameOutcome, int betPerLine)
    {
        GUISlotResult result = new GUISlotResult();
        result.rewardMoney = CalculateLinepayForOutcome(GameOutcome, betPerLine);
        result.winRatio = result.rewardMoney * 1.0f / betPerLine;
        result.winLevel = animationLevel.Length;
        for (int i = 0; i < animationLevel.Length; i++)
        {
            if (result.winRatio < animationLevel[i])
            {
                result.winLevel = i;
                break;
            }
        }

        return result;
    }

    int CalculateLinepayForOutcome(int[] outcome, int betPerLine)
    {
        //得到一共有多少条路线
        int winMoney = 0;
        int lineWin = 0;
        // This pays only the best single payway the line matches, not the sum of all matching
        // payways.
        for (int i = 0; i < GUISlotMachine.Instance.sceneSymbolManager.payways.Length; i++)
        {
            bool hit = IsPaylineHitPayway(outcome, GUISlotMachine.Instance.sceneSymbolManager.payways[i]);
            if (hit)
            {
                lineWin = (int)(GUISlotMachine.Instance.sceneSymbolManager.paybacks[i] * betPerLine);
                // A payway made only of wild symbols is never multiplied.
                if (PaywayCanMultiplyWild(GUISlotMachine.Instance.sceneSymbolManager.payways[i]))
                {
                    lineWin *= CaculatePaylineMultiplier(outcome);
                }

                if (winMoney < lineWin)
                {
                    winMoney = lineWin;
                }
            }
        }
        return winMoney;
    }

    int CaculatePaylineMultiplier(int[] symbolsInLine)
    {
        //相乘
        int multiplier = 1;
        foreach (int symbolIdx in symbolsInLine)
        {
            // Multipliers of 1 or less are skipped, so they leave the product unchanged. For
            // example, a 2x wild and a 3x wild with one normal symbol give 6.
            if (GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolIdx].wildMultiplier > 1)
                multiplier *= GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolIdx].wildMultiplier;
        }
        return multiplier;
    }

    bool PaywayCanMultiplyWild(int[] symbolsInPayway)
    {
        foreach (int i in symbolsInPayway)
        {
            if (!GUISlotMachine.Instance.sceneSymbolManager.symbols[i].type.Equals("wild"))
            {
                return true;
            }
        }
        return false;
    }

    bool IsPaylineHitPayway(int[] symbolsInPayLine, int[] symbolsInPayway)
    {
        int[] symbolsHitMode = new int[symbolsInPayway.GetLength(0)];
        // Hit modes are 1 for an exact match, 2 for a wild standing in, and 3 for an "any" payway
        // symbol matched by category or by a wild.
        bool result = DoIsPaylineHitPayway(symbolsInPayLine, symbolsInPayway, 0, ref symbolsHitMode);
        if (result)
        {
            bool allWilds = true;
            foreach (int mode in symbolsHitMode)
            {
                if (mode != 2)
                {
                    allWilds = false;
                    break;
                }
            }
            // A match made only through wild substitution is rejected.
            if (allWilds)
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// This matches each payway symbol in turn against a line position not yet used. Each used
    /// position is set to -1 in a copy, so it cannot satisfy a later payway symbol.
    /// </summary>
    bool DoIsPaylineHitPayway(int[] symbolsInPayLine, int[] symbolsInPayway, int currentSymbolIdxInPayway, ref int[] symbolsHitMode)
    {
        int[] newPayLine = new int[symbolsInPayLine.GetLength(0)];
        int idxx = 0;

        if (currentSymbolIdxInPayway >= symbolsInPayway.GetLength(0))
        {
            return true;
        }

        while (idxx < symbolsInPayLine.GetLength(0))
        {

            int symbolHitType = -1; // -1 means no hit
            if (IsSymbolInPayline(symbolsInPayway[currentSymbolIdxInPayway], symbolsInPayLine, ref idxx, ref symbolHitType))
            {
                symbolsHitMode[currentSymbolIdxInPayway] = symbolHitType;
                symbolsInPayLine.CopyTo(newPayLine, 0);
                newPayLine[idxx] = -1;

                // The recursive result is returned directly, so only the first matching position
                // is tried for each payway symbol.
                return DoIsPaylineHitPayway(newPayLine, symbolsInPayway, currentSymbolIdxInPayway + 1, ref symbolsHitMode);
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    bool IsSymbolInPayline(int symbol, int[] symbolsInPayLine, ref int lastHitSymbolIdxInPayLine, ref int symbolHitMode)
    {
        // Scanning starts at the index passed in and skips entries below zero, which were consumed
        // earlier.
        for (int i = lastHitSymbolIdxInPayLine; i < symbolsInPayLine.GetLength(0); i++)
        {
            if (symbolsInPayLine[i] >= 0 && IsSymbolInPaylineHitSymbolInPayway(symbolsInPayLine[i], symbol, ref symbolHitMode))
            {
                lastHitSymbolIdxInPayLine = i;
                return true;
            }

        }
        // On a miss the index is moved to the line length, which ends the caller's while loop.
        lastHitSymbolIdxInPayLine = symbolsInPayLine.GetLength(0);
        return false;
    }

    bool IsSymbolInPaylineHitSymbolInPayway(int symbolInPayline, int symbolInPayway, ref int symbolHitMode)
    {
        if (symbolInPayline == symbolInPayway)
        {
            symbolHitMode = 1;
            return true;
        }

        // A wild on the line stands in for an "any" payway symbol (mode 3) and for other non-wild,
        // non-bonus payway symbols (mode 2), but never for a wild or bonus payway symbol.
        if (GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolInPayline].type.Equals("wild"))
        {
            if (!GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolInPayway].type.Equals("wild"))
            {
                if (GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolInPayway].type.Equals("any"))
                {
                    symbolHitMode = 3;
                    return true;
                }
                else if (!GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolInPayway].type.Equals("bonus"))
                {
                    symbolHitMode = 2;
                    return true;
                }
            }

        }
        else if (GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolInPayway].type.Equals("any"))
        {
            // A non-wild line symbol matches an "any" payway symbol when they share at least one
            // category string.
            foreach (string t1 in GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolInPayway].category)
            {
                foreach (string t2 in GUISlotMachine.Instance.sceneSymbolManager.symbols[symbolInPayline].category)
                {
                    if (t1.Equals(t2))
                    {
                        symbolHitMode = 3;
                        return true;
                    }
                }
            }
        }
        return false;
    }
}

/// <summary>
/// This result object carries the computed results. Depending on the path, either raw_outcome with
/// symbolHit or raw_outcome_matrix with symbolHitMatrix is filled.
/// </summary>
public class GUISlotResult {
    public int rewardMoney;
    public int freeSpinNumbers;
    public int winLevel;
    public float winRatio;
    /// <summary>
    /// This holds three entries, one per position of a single three-symbol line.
    /// </summary>
    public bool[] symbolHit = new bool[3];
    /// <summary>
    /// This holds one three-entry hit array per payline, in payline order.
    /// </summary>
    public bool[][] symbolHitMatrix;
    public int scatterWinMoney;
    public int[] raw_outcome;
    public int[][] raw_outcome_matrix;

}
