/*
 * Looks up a scatter payout and a free-spin award by scatter count, and applies one shared
 * multiplier to scatter and line wins during free spins. Init must set all three tables first.
 */
using UnityEngine;

public class Caculate3X3ScatterWin : MonoBehaviour {


    static int freespin_win_multipiler = 1;

    
    static int[] scatter_payback;
    static int[] freeSpin_table;
    static int[] freeSpin_table_inFreeSpin;

    public static void Init(int[] scatterPayback, int[] FreeSpinTable, int[] FreeSpinTableInFreespin, int freeSpinWinMultiplier)
    {
        scatter_payback = scatterPayback;
        freeSpin_table = FreeSpinTable;
        freeSpin_table_inFreeSpin = FreeSpinTableInFreespin;
        freespin_win_multipiler = freeSpinWinMultiplier;

    }

    public static int ScatterWin(int scatterCnt, bool inFreeSpin, ref int FreeSpinTimes) {


        // A count past the table's end reuses the last entry: with a 4-entry table, a count of 6
        // reads index 3.
        int ret = scatter_payback[Mathf.Min(scatterCnt, scatter_payback.Length - 1)];
        FreeSpinTimes = inFreeSpin ? freeSpin_table_inFreeSpin[Mathf.Min(scatterCnt, freeSpin_table_inFreeSpin.Length - 1)] : freeSpin_table[Mathf.Min(scatterCnt, freeSpin_table.Length - 1)];




        return inFreeSpin ? ret * freespin_win_multipiler : ret;
    }


    public static int LineWin(int lineWinNumber, bool inFreeSpin) {
        return inFreeSpin ? lineWinNumber * freespin_win_multipiler : lineWinNumber;
    }
}
