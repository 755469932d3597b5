/*
 * Checks the simple-theme slots in two ways. Through the player, it chooses a slot in the lobby
 * and clicks seeded spins, watching the HUD, the pop-up views and the coins. Directly, it loads a
 * theme's config from Resources and computes results on grids built from rows of digit ids. Coins
 * are compared with the start less one bet plus the win the HUD shows, and only once Settled
 * reports the round over.
 */
using System;
using EvdeNor;
using EvdeNor.SlotConfig;
using slot.SimpleTheme;
using slotgame.toolkit;
using UnityEngine;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;
using static Play;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The six simple-theme slots (SimpleThemeSlotScrop) chosen in the lobby. Spins are seeded just before the click; the
// RTP strategy kept from a first run (day 0: level 2 strips) makes the seeds' rounds the same on every run.
public class SimpleThemeTests
{
    /// <summary>
    /// Path prefixes: HUD objects sit under the UI canvas, pop-up views under the menus root.
    /// </summary>
    internal const string Hud = "SlotGameUICanvas/", Menus = "SlotGameMenus/";

    [Fact]
    public void GemsWorldSetsUpItsThemePaysLinesAndItsBonusSymbolsStartFreeSpins()
    {
        if (App.Start(this)) return;
        var slot = ChooseInLobby<SimpleThemeSlotScrop>(SlotsGameType.GemsWorld, 1);
        Assert.Equal(SlotsGameType.GemsWorld, slot.gameType);
        Assert.NotNull(slot.transform.Find("Machine/theme").GetComponent<SimpleSlotData>());
        Assert.Equal("gw_bg", slot.transform.Find("Background").GetComponent<Image>().sprite.name);
        // The theme's own gw_ sprites replace the prefab's in the background and the paytable
        // tips.
        Assert.Equal("gw_9", slot.transform.Find("SlotTip/2/Image").GetComponent<Image>().sprite.name);
        long bet = PaylineBet.GetSharedPaylineBet().Total, coins = GameData.Instance.Coins;
        JumpText[] jackpots = GameObject.Find(Hud + "JackpotPrize/Jackpot3Prizes/Prizes").GetComponentsInChildren<JumpText>();
        Assert.Contains(bet * 50, Array.ConvertAll(jackpots, j => j.endValue));  // GemsWorld's Major: 50 bets
        Assert.InRange(bet, 3600, 17999);  // plays for the Major and the Minor (50, 20 bets), not the Grand: it shows disabled
        // Each jackpot's Disable child is active exactly when its prize is neither 50 nor 20 bets,
        // so at this bet only the Grand shows disabled.
        Assert.All(jackpots, j => Assert.Equal(j.endValue != bet * 50 && j.endValue != bet * 20, j.transform.parent.Find("Disable").gameObject.activeSelf));

        SpinSeeded(13);  // a Wild_2 on a paying line
        // The bet is taken at the click, before the reels stop.
        Assert.Equal(coins - bet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(Settled, 10));
        Assert.True(WinShown() > 0);
        // Once settled, the coins gained equal the shown win.
        Assert.Equal(coins - bet + WinShown(), GameData.Instance.Coins);

        coins = GameData.Instance.Coins;
        SpinSeeded(21);  // three bonus symbols
        // Three bonus symbols open StartFreeSpinView granting 8 free spins.
        Assert.True(StandIn.RunUntil(() => Find(Menus + "StartFreeSpinView(Clone)") != null, 10));
        Assert.Equal(8, Find(Menus + "StartFreeSpinView(Clone)/FreeSpinImgNumber/Count").GetComponent<ImageNmber>().number);
        StandIn.RunSeconds(1);
        // The base-game win already shown, so the first free spin's win is the later difference.
        long won = WinShown();
        Random.InitState(1);  // the first free spin: two lines of three, 4 odds each
        Play.Click(Menus + "StartFreeSpinView(Clone)/StartBtn");
        Assert.True(StandIn.RunUntil(() => Find(Hud + "GameBottom/Feature/FreeSpinBottomUI(Clone)") != null, 2));
        Assert.Equal("x2", Play.TextAt(Hud + "GameBottom/Feature/FreeSpinBottomUI(Clone)/Multipiler"));
        Assert.True(StandIn.RunUntil(() => WinShown() != won, 10));
        // Worked: two lines of three at 4 odds make 8, times the one-line bet, times the x2
        // multiplier.
        Assert.Equal(8 * PaylineBet.GetSharedPaylineBet().OneLineBet * 2, WinShown() - won);  // odds x line bet x2
        Assert.True(StandIn.RunUntil(() => Find(Menus + "FreeSpinWinDialog(Clone)") != null, 120));
        // Free-spin wins are not credited until the round settles: the coins still show only the
        // bet taken.
        Assert.Equal(coins - bet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(Settled, 12));
        Assert.Equal(coins - bet + WinShown(), GameData.Instance.Coins);
        // The feature bar under GameBottom is gone once free spins end.
        Assert.Null(Find(Hud + "GameBottom/Feature"));
    }

    [Fact]
    public void OceanWorldOverlaysTheMultiplierOfAPayingWildAndItsBonusSymbols()
    {
        if (App.Start(this)) return;
        var slot = ChooseInLobby<SimpleThemeSlotScrop>(SlotsGameType.OceanWorld, 3);
        string machine = "GameCanvas/OceanWorld(Clone)/Machine/";
        SpinSeeded(26);  // a line paid through a Wild_3
        // A wild on a paying line gets an overlay cell under WildCells.
        Assert.True(StandIn.RunUntil(() => Find(machine + "WildCells").childCount > 0, 5));
        Transform overlay = Find(machine + "WildCells").GetChild(0);
        Assert.Equal("ow_x3", overlay.Find("Multiplier").GetComponent<Image>().sprite.name);
        SlotGameSymbol wild = Array.Find(slot.symbols.GetComponentsInChildren<SlotGameSymbol>(), s => s.symbol.name == "Wild_3");
        // The wild's own image is hidden while the overlay, with its ow_x3 multiplier, shows in
        // its place.
        Assert.False(wild.GetComponentInChildren<Image>().enabled);
        Assert.True(StandIn.RunUntil(Settled, 10));

        SpinSeeded(21);
        // Each of the three bonus symbols gets its own overlay under BonusCells.
        Assert.True(StandIn.RunUntil(() => Find(machine + "BonusCells").childCount == 3, 10));
        Assert.True(StandIn.RunUntil(() => Find(Menus + "StartFreeSpinView(Clone)") != null, 10));
        StandIn.RunSeconds(1);
        Play.Click(Menus + "StartFreeSpinView(Clone)/StartBtn");
        // Starting free spins switches the machine to its feature look: a Feature payline tag and
        // the ow_reel_feature reel background.
        Assert.True(StandIn.RunUntil(() => Find(machine + "PaylineTags/Feature") != null, 2));
        Assert.Equal("ow_reel_feature", Find(machine + "ReelsBackground/0").GetComponent<Image>().sprite.name);
    }

    /// <summary>
    /// The config text asset is named after the game type.
    /// </summary>
    static SimpleSlotConfig Config(SlotsGameType type)
    {
        var config = new SimpleSlotConfig();
        config.From(Resources.Load<TextAsset>("EvdeNor/Configs/" + type).text);
        return config;
    }

    // Rows of symbol ids: 0 Wild_1, 1 Wild_2, 2 Wild_3, 3..8, 9 Bounus.
    internal static SymbolGrid Grid(PowerfulSlotConfig config, params string[] rows) { return Play.Grid(config, "0123456789", rows); }

    [Fact]
    public void ThreeOrMoreBonusSymbolsStartFreeSpinsWithTheirCountsMultiplier()
    {
        if (App.Start(this)) return;
        SimpleSlotConfig c = Config(SlotsGameType.GemsWorld);
        // Chains each result to the previous one, so free-spin counts and multipliers carry over
        // from spin to spin.
        Func<SimpleThemeSlotResult, string[], SimpleThemeSlotResult> result = (previous, rows) =>
        {
            var r = new SimpleThemeSlotResult { slotConfig = c, symbolGrid = Grid(c, rows), previous = previous };
            r.ComputeFinal();
            return r;
        };
        // Only two 9s (Bounus): no free spins.
        Assert.False(result(null, new[] { "93456", "45678", "67839" }).isStartFreeSpin);
        // Three 9s start free spins with freeSpinNum[3] spins and the multiplier for three.
        SimpleThemeSlotResult start = result(null, new[] { "93456", "45978", "67839" });
        Assert.True(start.isStartFreeSpin);
        Assert.Equal(c.freeSpinNum[3], start.freeSpinRemainCount);
        // totalOdds is the Bounus paytable entry for three, times 30.
        Assert.Equal(c.Bounus.paytable[3] * 30, start.totalOdds);
        Assert.Equal(c.freeSpinMultipilier[3], start.GetFreeSpinStartMultiply());
        // Four 9s pick the multiplier for four.
        Assert.Equal(c.freeSpinMultipilier[4], result(null, new[] { "93496", "45978", "67839" }).GetFreeSpinStartMultiply());

        // A result chained to the start counts as a free spin and uses one of them.
        SimpleThemeSlotResult free = result(start, new[] { "34567", "45678", "56783" });
        Assert.True(free.IsFreeSpinResult);
        Assert.Equal(c.freeSpinNum[3] - 1, free.freeSpinRemainCount);
        // Three 9s inside free spins add freeSpinNumInFreeSpin[3] after this spin's own one is
        // used; two spins have been played by then.
        SimpleThemeSlotResult more = result(free, new[] { "93456", "45978", "67839" });
        Assert.True(more.isEmitFreeSpinInFreeSpin);
        Assert.Equal(c.freeSpinNum[3] - 2 + c.freeSpinNumInFreeSpin[3], more.freeSpinRemainCount);
        Assert.Equal(2, more.ComputeFreeSpinedCount());
        Assert.Equal(c.freeSpinMultipilier[3], more.GetFreeSpinStartMultiply());
    }

    [Fact]
    public void EachThemePaysAsManyLinesAsItsBetHasOnTheSharedSymbols()
    {
        if (App.Start(this)) return;
        foreach (SlotsGameType type in new[] { SlotsGameType.GemsWorld, SlotsGameType.OceanWorld, SlotsGameType.DragonLegend,
                                               SlotsGameType.LuxuriousLife, SlotsGameType.MagicParadise, SlotsGameType.PartyOfFruit })
        {
            SimpleSlotConfig c = Config(type);
            // For every theme the config's paylines match the bet's count, the four special
            // symbols share their names, and there are three wheel sets.
            Assert.Equal(SlotData.Instance.GetInformation(type).paylineCount, c.paylines.Length);
            Assert.Equal(new[] { "Wild_1", "Wild_2", "Wild_3", "Bounus" }, new[] { c.Wild_1.name, c.Wild_2.name, c.Wild_3.name, c.Bounus.name });
            Assert.Equal(3, c.allWheels.Length);
        }
    }
}
