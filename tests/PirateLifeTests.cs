/*
 * Plays PirateLife from the lobby at level 8 and drives its treasure-map bonus, both through a
 * seeded spin and on a prefab loaded on its own. It also checks line and bonus rules on results
 * built from the config and grids made by SimpleThemeTests.Grid. In the play test, coins are
 * recorded before the spin, the bet is taken at once, and the bonus is credited only when the
 * round settles.
 */
using System;
using System.Linq;
using EvdeNor;
using EvdeNor.SlotConfig;
using slot.PirateLife;
using slotgame.toolkit;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;
using S = SimpleThemeTests;

// PirateLife chosen in the lobby (from level 8), its treasure map, and the rules of its lines and bonus.
public class PirateLifeTests
{
    [Fact]
    public void ThreeBonusSymbolsOpenTheTreasureMapWhosePicksAreShownAndCredited()
    {
        if (App.Start(this)) return;
        ChooseInLobby<PirateLifeScrop>(SlotsGameType.PirateLife, 8);
        PaylineBet bet = PaylineBet.GetSharedPaylineBet();
        long coins = GameData.Instance.Coins;
        SpinSeeded(223);  // three bonus symbols, no line
        string map = "FloatingOverlayCanvas/PirateTreasure(Clone)/";
        Assert.True(StandIn.RunUntil(() => Find(map + "Map") != null, 10));
        StandIn.RunSeconds(5);
        var picks = new PirateTreasureButton[3];
        for (int i = 0; i < 3; i++)
        {
            picks[i] = Find(map + "Map/" + i).GetComponent<PirateTreasureButton>();
            Play.Click(map + "Map/" + i);
        }
        // The map pays the sum of the picked coins times the product of the picked multipliers;
        // for example, 2,000 in coins with a ×3 pick gives 6,000.
        long coinsPicked = picks.Where(p => p.coinsReward > 0).Sum(p => p.coinsReward);
        float odds = picks.Where(p => p.coinsReward <= 0).Aggregate(1f, (m, p) => m * p.oddsReward);
        long result = (long)(coinsPicked * odds);
        Assert.True(result > 0);
        Assert.True(StandIn.RunUntil(() => Find(map + "Result/Total") != null, 5));
        Assert.Equal(result.ToString("N0"), Play.TextAt(map + "Result/Total"));
        // While the result shows, only the bet has been taken from the balance.
        Assert.Equal(coins - bet.Total, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(Settled, 10));
        Assert.Null(Find("FloatingOverlayCanvas/PirateTreasure(Clone)"));
        // After settling, both the shown win and the credit are 2 × 30 one-line bets for the bonus
        // symbols, plus the map result.
        long bonusPay = 2 * 30 * bet.OneLineBet;
        Assert.Equal(bonusPay + result, WinShown());
        Assert.Equal(coins - bet.Total + bonusPay + result, GameData.Instance.Coins);
    }

    [Fact]
    public void TheMapDealsMultipliersAndCoinsAndPaysThePickedCoinsTimesThePickedMultipliers()
    {
        if (App.Start(this)) return;
        // The PirateTreasure prefab is loaded from the piratelife bundle in streaming assets and
        // instantiated without the slot around it.
        var bundle = new WWW(Application.streamingAssetsPath + "/GameBundles/piratelife").assetBundle;
        var prefab = bundle.LoadAsset<GameObject>("Assets/_Slots/PirateLife/Prefab/PirateTreasure.prefab");
        var treasure = Object.Instantiate(prefab).GetComponent<PirateTreasure>();
        var bonus = new PirateTreasureBonus { select_item_number = 3, candidate_multiplier_number = 3, candidate_coin_number = 6,
                                              candidate_multipliers = new[] { 2f, 3f }, CoinRangMin = 1, CoinRangMax = 3 };
        long paid = -1;
        treasure.onResult = r => paid = r;
        // With 1000 passed to Show and a coin range of 1..3, the coin spots hold 1,000 to 3,000.
        // Three spots are multipliers, marked by a negative coinsReward, each taken from {2, 3}.
        treasure.Show(1000, bonus);
        StandIn.RunFrame();
        PirateTreasureButton[] spots = treasure.GetComponentsInChildren<PirateTreasureButton>();
        PirateTreasureButton[] multipliers = spots.Where(s => s.coinsReward < 0).ToArray();
        Assert.Equal(3, multipliers.Length);
        Assert.All(multipliers, m => Assert.Contains(m.oddsReward, bonus.candidate_multipliers));
        Assert.All(spots.Except(multipliers), s => Assert.InRange(s.coinsReward, 1000, 3000));

        PirateTreasureButton coin = spots.First(s => s.coinsReward > 0);
        PirateTreasureButton late = spots.Last(s => s.coinsReward > 0);  // a fourth pick, before the map shows the rest
        // Only select_item_number = 3 picks count, so the fourth click adds nothing. The pay is
        // the coin times both multipliers, for example 2,000 × 2 × 3 = 12,000, and the result
        // label shows it in N0.
        foreach (var spot in new[] { multipliers[0], coin, multipliers[1], late }) spot.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(StandIn.RunUntil(() => paid >= 0, 15));
        Assert.Equal((long)(coin.coinsReward * multipliers[0].oddsReward * multipliers[1].oddsReward), paid);
        Assert.Equal(paid.ToString("N0"), treasure.totalResult.text);
    }

    [Fact]
    public void MultiplierWildsMultiplyTheLineTheyPayOnAndThreeBonusSymbolsFindTheTreasure()
    {
        if (App.Start(this)) return;
        var c = new PirateSlotConfig();
        c.From(Resources.Load<TextAsset>("EvdeNor/Configs/PirateLife").text);
        // top evaluates payline 1 on a grid whose first row is given, passing Wild_1, Wild_2 and
        // Wild_3 to the feature.
        Func<string, int> top = row => new XnWildPaylineFeature().ComputeResult(S.Grid(c, row, "45678", "56783"), c.paylines[1], c.Wild_1, c.Wild_2, c.Wild_3).odds;
        int three = c[3].paytable[3];
        Assert.Equal(three, top("33374"));
        // A 1 in a line of 3s doubles the three-symbol pay and a 2 triples it; together they
        // multiply a four-symbol line by 6. Lines made only of 0, 1 and 2 pay from the Wild_1
        // table.
        Assert.Equal(three * 2, top("31374"));
        Assert.Equal(three * 3, top("32374"));
        Assert.Equal(c[3].paytable[4] * 2 * 3, top("31234"));
        Assert.Equal(c.Wild_1.paytable[3], top("00274"));
        Assert.Equal(c.Wild_1.paytable[5], top("01210"));

        Func<string, PirateLifeResult> result = row =>
        {
            var r = new PirateLifeResult { slotConfig = c, symbolGrid = S.Grid(c, row, "45678", "56783") };
            r.ComputeFinal();
            return r;
        };
        // Two 9s on the top row find no treasure. Three do, and then the total odds are the bonus
        // symbol's three-symbol pay times 30.
        Assert.False(result("39394").IsGotTreasure());
        PirateLifeResult treasure = result("39399");
        Assert.True(treasure.IsGotTreasure());
        Assert.Equal(c.Bounus.paytable[3] * 30, treasure.totalOdds);
    }
}
