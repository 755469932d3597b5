/*
 * Drives the GuardianTreasure slot with seeded spins and reads the results from scene objects and
 * GameData: line and scatter pays, the free-spin choice with its retriggers and wild symbols, and
 * the collect meter. Every bet feeds the meter's reward, but a step counts only on some spins.
 * Each test starts its own fresh run through App.Start, or chains two App.Run calls over one data
 * directory so that the saved meter is checked the way a restart sees it. The helpers wait for an
 * object's path to appear before any assertion reads it.
 */
using System.IO;
using System.Linq;
using EvdeNor;
using slot.DuradianTreasure;
using UnityEngine;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;
using static Play;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// GuardianTreasure's jobs: a player at level 5 chooses it in the lobby and plays the first recommended bet (24,000).
// Each spin's reels are seeded just before the click; the RTP strategy kept from a first run gives the level 2 strips.
public class GuardianTreasureTests
{
    const string Hud = "SlotGameUICanvas/", Spin = Hud + "GameBottom/GameSpin", Menus = "SlotGameMenus/";
    /// <summary>
    /// Meter is the collect meter under the slot's instance, and Bottom is the free-spin bar shown
    /// while free spins run. Both end in '/' so child names can be appended directly.
    /// </summary>
    const string Meter = "GameCanvas/GuardianTreasure(Clone)/CollectFire/", Bottom = Hud + "GameBottom/Feature/FreeSpinBottomUI(Clone)/";
    const int Bet = 24000;

    static GuardianTreasureScrop Enter() { return ChooseInLobby<GuardianTreasureScrop>(SlotsGameType.GuardianTreasure, 5); }

    /// <summary>
    /// The test fails if the object never appears within the time limit. Once it appears, one more
    /// second of frames runs before the caller reads it or clicks it.
    /// </summary>
    static void Shows(string path, float seconds)
    {
        Assert.True(StandIn.RunUntil(() => GameObject.Find(path) != null, seconds));
        StandIn.RunSeconds(1);
    }

    static long Number(string path)
    {
        return GameObject.Find(path).GetComponent<ImageNmber>().number;
    }

    static void AssertMeter(string progress, string reward)
    {
        Assert.Equal(progress, Play.TextAt(Meter + "Progress"));
        Assert.Equal(reward, Play.TextAt(Meter + "Reward"));
    }

    // The grid by symbol initials, row 0 first: W Wild, D Dragon, G Guardian, C Chest, S Scatter, A, K, Q, J, T Ten.
    static string Grid(GuardianTreasureScrop slot)
    {
        // The result has 15 characters with index y * 5 + x, so i % 5 gives the reel; the
        // free-spin checks rely on this. Each character is the symbol id used as an index into the
        // initials.
        string rows = "";
        for (int y = 0; y < 3; y++)
            for (int x = 0; x < 5; x++) rows += "WDGCSAKQJT"[slot.symbols.GetSymbols().Pick(x, y).symbol.id];
        return rows;
    }

    [Fact]
    public void BaseSpinsPayLinesAndScattersAndFeedTheMeter()
    {
        if (App.Start(this)) return;
        Enter();
        AssertMeter("0/15", "0");
        long coins = GameData.Instance.Coins;
        SpinSeeded(59);  // two scatters (40 line bets) and three lines of three Ks (18); no Chest
        Assert.Equal(coins - Bet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(Settled, 8));
        // 600 is 24,000 / 40, the line bet, so 58 line bets pay 58 × 600 = 34,800.
        Assert.Equal(58 * 600, WinShown());
        Assert.Equal(coins - Bet + 58 * 600, GameData.Instance.Coins);
        // Every bet feeds the reward even when no step counts: 24,000 × 8 + 2% of 24,000 =
        // 192,480.
        AssertMeter("0/15", "192,480");
        coins = GameData.Instance.Coins;
        SpinSeeded(28);  // Dragon, Guardian and Chest all on the grid, and a line win
        StandIn.RunSeconds(1.6f);
        Play.Click(Spin);  // a stop while every reel already stops does nothing more
        Assert.True(StandIn.RunUntil(Settled, 8));
        Assert.Equal(coins - Bet + 4800, GameData.Instance.Coins);
        // There are two bets now: their average of 24,000 × 8 is 192,000, plus 2% of 48,000, which
        // is 960.
        AssertMeter("1/15", "192,960");
    }

    [Fact]
    public void ThreeScattersOpenTheChoiceAndTheChosenFreeSpinsPayTheirTotal()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        SpinSeeded(943);  // three scatters; the free spins bring one retrigger
        Shows(Menus + "GuardianDecideFreeSpin(Clone)", 10);
        Play.Click(Menus + "GuardianDecideFreeSpin(Clone)/Button4");
        Shows(Bottom, 2);
        // Four spins were chosen, and the remaining count already reads 3 once the first of them
        // runs.
        Assert.Equal("3", Play.TextAt(Bottom + "Remain"));
        // The meter's fire is hidden through the free spins and is back once they end.
        Assert.Null(GameObject.Find(Meter + "Fire"));
        Shows(Menus + "MoreFreeSpinView(Clone)", 60);  // a retrigger adds the chosen count again
        Assert.Equal(4, Number(Menus + "MoreFreeSpinView(Clone)/FreeSpinImgNumber/Count"));
        Play.Click(Menus + "MoreFreeSpinView(Clone)/StartBtn");
        Shows(Menus + "FreeSpinWinDialog(Clone)", 60);
        Assert.Equal(8, Number(Menus + "FreeSpinWinDialog(Clone)/FreeCountNumber/Count"));
        // While the win dialog shows, the free-spin wins are not yet credited; only the triggering
        // spin's bet has left the balance.
        Assert.Equal(coins - Bet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(Settled, 12));
        Assert.Equal(441000, WinShown());
        Assert.Equal(coins - Bet + 441000, GameData.Instance.Coins);
        Assert.NotNull(GameObject.Find(Meter + "Fire"));
        Assert.Null(GameObject.Find(Hud + "GameBottom/Feature"));
    }

    [Fact]
    public void ThreeScattersOnTheLastFreeSpinAddTheChosenCountAgain()
    {
        if (App.Start(this)) return;
        Enter();
        SpinSeeded(52);
        Shows(Menus + "GuardianDecideFreeSpin(Clone)", 10);
        Play.Click(Menus + "GuardianDecideFreeSpin(Clone)/Button4");
        Assert.True(StandIn.RunUntil(() => GameObject.Find(Bottom) != null && Play.TextAt(Bottom + "Remain") == "1", 60));
        // The last free spin starts on its own with no click, so only the seed is set while the
        // count reads 1.
        Random.InitState(78);  // the last free spin: three scatters
        Shows(Menus + "MoreFreeSpinView(Clone)", 30);
        // The retrigger arrives with the count at 0 and still adds four, so the final total is 4 +
        // 4 = 8 spins.
        Assert.Equal("0", Play.TextAt(Bottom + "Remain"));
        Assert.Equal(4, Number(Menus + "MoreFreeSpinView(Clone)/FreeSpinImgNumber/Count"));
        Play.Click(Menus + "MoreFreeSpinView(Clone)/StartBtn");
        Shows(Menus + "FreeSpinWinDialog(Clone)", 60);
        Assert.Equal(8, Number(Menus + "FreeSpinWinDialog(Clone)/FreeCountNumber/Count"));
    }

    [Fact]
    public void TheFifteenthStepOpensTheCollectDialogWhoseRewardIsCreditedAndClearsTheMeter()
    {
        if (App.Start(this)) return;
        // The stored value holds the collected bets, then the step count. 12,000 and 36,000
        // average 24,000; × 8 gives 192,000, and 2% of 48,000 adds 960.
        PersistenceData.SetString(GameData.key_guardian_treasure_collect, "12000,36000,14");
        Enter();
        AssertMeter("14/15", "192,960");
        long coins = GameData.Instance.Coins;
        SpinSeeded(0);  // the three symbols, no win
        Shows(Menus + "GuardianSettleCollect(Clone)", 8);
        AssertMeter("15/15", "193,440");  // (12,000 + 36,000 + 24,000) / 3 x 8 + 2% of 72,000
        Play.Click(Menus + "GuardianSettleCollect(Clone)/Collect");
        Assert.True(StandIn.RunUntil(Settled, 5));
        Assert.Equal(193440, WinShown());
        Assert.Equal(coins - Bet + 193440, GameData.Instance.Coins);
        AssertMeter("0/15", "0");
        Assert.Equal("", PersistenceData.GetString(GameData.key_guardian_treasure_collect));
    }

    [Fact]
    public void TheMeterRewardsEightAverageBetsAndTwoPercentAndIsFullAtFifteenSteps()
    {
        if (App.Start(this)) return;
        var meter = new CollectFireFeature();
        Assert.Equal(0, meter.GetReward());
        // A bet collected with false adds to the reward but counts no step.
        meter.Collect(1000, false);
        meter.Collect(2501, true);
        Assert.Equal("1/15", meter.GetProgressText());
        // The result only matches if the average is kept as a fraction: 1,750.5 × 8 = 14,004, plus
        // 70.02 gives 14,074.02. An average rounded to 1,750 would give 14,070.
        Assert.Equal(14074, meter.GetReward());  // 3,501 / 2 x 8 + 2% of 3,501, truncated
        for (int i = 0; i < 13; i++) meter.Collect(1000, true);
        Assert.False(meter.CollectOver());
        meter.Collect(1000, true);
        // After 1 + 13 steps the meter is not yet full; the fifteenth step fills it.
        Assert.True(meter.CollectOver());
        Assert.Equal(1f, meter.GetProgress());
    }

    [Fact]
    public void TheMeterIsSavedWhenTheSlotIsLeftAndRestoredWhenEnteredAgain()
    {
        string dir = App.NewDir();
        App.Run(this, nameof(StepAndLeave), dir);
        App.Run(this, nameof(EnterAgain), dir);
    }

    void StepAndLeave()
    {
        Enter();
        SpinSeeded(37);
        Assert.True(StandIn.RunUntil(Settled, 8));
        Play.Click(Hud + "GameTop/Lobby");
        Shows(Menus + "SmallPackCoins(Clone)", 2);
        Play.Click(Menus + "SmallPackCoins(Clone)/Close");
        Assert.True(Play.InScene("Lobby", 10));
        // Leaving the slot wrote the meter: one bet of 24,000 and one step.
        Assert.Equal("24000,1", PersistenceData.GetString(GameData.key_guardian_treasure_collect));
        StandIn.Quit();
    }

    void EnterAgain()
    {
        Enter();
        AssertMeter("1/15", "192,480");
    }

    [Fact]
    public void TheMeterIsKeptAcrossAQuitInsideTheSlotAndARestart()
    {
        string dir = App.NewDir();
        App.Run(this, nameof(StepAndQuit), dir);
        App.Run(this, nameof(EnterAgain), dir);
    }

    void StepAndQuit()
    {
        Enter();
        SpinSeeded(37);
        Assert.True(StandIn.RunUntil(Settled, 8));
        // This run ends from inside the slot without visiting the lobby. EnterAgain still expects
        // the step, so the meter survives this kind of quit too.
        StandIn.Quit();
    }

    [Fact]
    public void EachChoiceGivesItsFreeSpinsAndTurnsItsSymbolsIntoWildsOnReelsTwoToFive()
    {
        foreach (string choice in new[] { "16", "8", "4" })
        {
            string dir = App.NewDir();
            Directory.CreateDirectory(dir);
            // Each run learns its choice from a file in its data directory. Choose finds it under
            // Application.persistentDataPath, which the run points at that directory.
            File.WriteAllText(Path.Combine(dir, "choice"), choice);
            App.Run(this, nameof(Choose), dir);
        }
    }

    void Choose()
    {
        string choice = File.ReadAllText(Path.Combine(Application.persistentDataPath, "choice"));
        string wilds = choice == "16" ? "C" : choice == "8" ? "CG" : "CGD";  // Chest, Guardian, Dragon
        GuardianTreasureScrop slot = Enter();
        SpinSeeded(52);
        Shows(Menus + "GuardianDecideFreeSpin(Clone)", 10);
        Play.Click(Menus + "GuardianDecideFreeSpin(Clone)/Button" + choice);
        Shows(Bottom, 2);
        Assert.Equal((int.Parse(choice) - 1).ToString(), Play.TextAt(Bottom + "Remain"));
        // TempWilds holds one child for each cell that turns wild in the current spin.
        Transform shown = GameObject.Find("GameCanvas/GuardianTreasure(Clone)/Machine/TempWilds").transform;
        string before = null;
        int spins = 0;
        Assert.True(StandIn.RunUntil(() =>
        {
            // Each spin's wilds are checked in two phases. When markers appear, the grid is kept
            // and the marker count must equal the chosen symbols on reels 2 to 5 (i % 5 > 0 drops
            // reel 1). When the markers are gone, those cells must read W. For wilds "C", a row
            // "CACKC" counts 2 and becomes "CAWKW".
            if (before == null && shown.childCount > 0)
            {
                before = Grid(slot);
                Assert.Equal(before.Where((s, i) => i % 5 > 0 && wilds.Contains(s)).Count(), shown.childCount);
            }
            else if (before != null && shown.childCount == 0)
            {
                Assert.Equal(new string(before.Select((s, i) => i % 5 > 0 && wilds.Contains(s) ? 'W' : s).ToArray()), Grid(slot));
                before = null;
                spins++;
            }
            return spins == 3;
        }, 60));
    }
}
