/*
 * Checks Caculate3X3PaylineWin, a static calculator that Init fills with paylines, per-payway
 * flags, pays, symbol types, groups and multipliers. Each test then asks it for one line's pay and
 * the reels that line hit. Each test ends with UnInit.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Payline3x3Tests
{
    // Symbols: 0 cherry and 1 bar (normal), 2 a wild with multiplier 2. Payway 0 pays 10 for three cherries and takes
    // the wild multiplier; payway 1 pays 5 for three bars and does not.
    static void Init()
    {
        Caculate3X3PaylineWin.Init(
            new[] { new[] { 0, 0, 0 }, new[] { 1, 1, 1 } },
            new[] { true, false },
            new[] { 10f, 5f },
            new[] { "normal", "normal", "wild" },
            new[] { new[] { "fruit" }, new[] { "bar" }, new[] { "wild" } },
            new[] { 0, 0, 2 });
    }

    [Fact]
    public void WildSubstitutesAndMultipliesButAllWildsDoNotPay()
    {
        Init();
        var hit = new bool[3];
        Assert.Equal(10f, Caculate3X3PaylineWin.CaculateThisLinePay(new[] { 0, 0, 0 }, ref hit));
        // A straight line of cherries pays 10 and marks all three cells.
        Assert.Equal(new[] { true, true, true }, hit);

        hit = new bool[3];
        // In 0 2 0 the wild substitutes and multiplies, paying 10 × 2 = 20 on payway 0. 1 2 1 pays
        // just 5, since payway 1 takes no multiplier. Three wilds or a broken line pay 0. hit is
        // not reset between these calls.
        Assert.Equal(20f, Caculate3X3PaylineWin.CaculateThisLinePay(new[] { 0, 2, 0 }, ref hit));
        Assert.Equal(5f, Caculate3X3PaylineWin.CaculateThisLinePay(new[] { 1, 2, 1 }, ref hit));
        Assert.Equal(0f, Caculate3X3PaylineWin.CaculateThisLinePay(new[] { 2, 2, 2 }, ref hit));
        Assert.Equal(0f, Caculate3X3PaylineWin.CaculateThisLinePay(new[] { 0, 1, 0 }, ref hit));
        Caculate3X3PaylineWin.UnInit();
    }

    [Fact]
    public void AShortPaywayLooksPastTheWildsForItsOwnSymbol()
    {
        Caculate3X3PaylineWin.Init(new[] { new[] { 0, 0 } }, new[] { false }, new[] { 2f },
            new[] { "normal", "normal", "wild" }, new[] { new[] { "fruit" }, new[] { "bar" }, new[] { "wild" } }, new[] { 0, 0, 2 });
        var hit = new bool[3];
        // The two-symbol payway over wild, wild, cherry pays 2 and marks reels 1 and 3, not the
        // middle wild.
        Assert.Equal(2f, Caculate3X3PaylineWin.CaculateThisLinePay(new[] { 2, 2, 0 }, ref hit));
        Assert.Equal(new[] { true, false, true }, hit);
        Caculate3X3PaylineWin.UnInit();
    }
}
