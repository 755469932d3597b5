/*
 * Plays Leprechaun at a 4,800 total bet, each test in a fresh app run. It checks coins, experience
 * and HUD texts as seeded spins, stops, auto spin, bet steps and features play out. A Spin title
 * of STOP is how a test tells that the reels still turn. The last two tests skip the reels: Round
 * writes a grid into the machine's cells and computes its result chained to a previous round, so
 * pay rules and feature flags are checked from exact symbols.
 */
using System;
using EvdeNor;
using EvdeNor.SlotConfig;
using slot.Leprechaun;
using slotgame.toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;
using static Play;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Leprechaun through the Slots scene and its HUD. A spin's reels are seeded just before its click; the RTP strategy
// stored as a first run's choice (day 0: level 2 strips) keeps each seeded round the same from run to run.
public class LeprechaunTests
{
    const string Hud = "SlotGameUICanvas/", Menus = "SlotGameMenus/";
    /// <summary>
    /// The bet is 40 lines at 120 each; the bet-ladder test shows 120 per line as the starting cap.
    /// </summary>
    const int TotalBet = 40 * 120;

    static LeprechaunScrop Enter() { return EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun); }
    static bool Spinning() { return TextAt(Spin + "/Title") == "STOP"; }

    // A press held for 0.6 s, then the click that ends it.
    static void Hold()
    {
        var button = Find(Spin).GetComponent<SpinButton>();
        button.OnPointerDown(null);
        StandIn.RunSeconds(0.6f);
        button.OnPointerUp(null);
        Click(Spin);
    }

    [Fact]
    public void SpinTakesTheBetTurnsTheReelsAndPaysTheLineWins()
    {
        if (App.Start(this)) return;
        // This is set before entering so the tournament panel is present to show this spin's win
        // at the end.
        PlayerPrefs.SetInt(Tournament.mainKey, 1);
        Enter();
        long coins = GameData.Instance.Coins, exp = GameData.Instance.ExperienceForNextLevel;
        SpinSeeded(8);
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        // Experience grows by a hundredth of the bet before the reels stop: 4,800 / 100 = 48.
        Assert.Equal(exp + TotalBet / 100, GameData.Instance.ExperienceForNextLevel);
        StandIn.RunSeconds(2.5f);
        Assert.True(Spinning());
        // At 2.5 s the reels still turn, yet a line win's text shows within the next second,
        // before the round settles.
        Assert.True(StandIn.RunUntil(() => TextAt(Hud + "SlotGameTip/WinText") != "", 1));
        Assert.Matches("^Line [0-9]+ wins [0-9,]+$", TextAt(Hud + "SlotGameTip/WinText"));
        Assert.True(StandIn.RunUntil(Settled, 5));
        // 7,200 is 1.5 times the 4,800 bet.
        Assert.Equal(7200, WinShown());
        Assert.Equal(coins - TotalBet + 7200, GameData.Instance.Coins);
        Assert.Equal(GameData.Instance.Coins, Find(Hud + "GameTop/Coins/Balance").GetComponent<JumpText>().endValue);
        Assert.Equal("7,200", TextAt("TournamentCanvas/Tournament/PlayerGet"));
    }

    [Fact]
    public void AHugeWinIsPaidThroughTheBigWinDialog()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        SpinSeeded(106);
        Assert.True(StandIn.RunUntil(() => Find(Hud + "UIMenus/NormalHugeWin(Clone)") != null, 4));
        // While the huge-win dialog shows, only the bet is gone; the 69,600 arrives when the round
        // settles.
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(Settled, 5));
        Assert.Equal(coins - TotalBet + 69600, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(() => Find(Hud + "UIMenus/NormalHugeWin(Clone)") == null, 2));
    }

    // The round's end then opens the level-up dialog, which comes with the level-up dialogs' issue.
    [Fact]
    public void ALevelUpInASpinShowsTheNewLevelAndItsTip()
    {
        if (App.Start(this)) return;
        Enter();
        GameData.Instance.ExperienceForNextLevel = 499;
        Click(Spin);
        // Both assertions run right after the click with no frames in between, so the new level
        // shows as the spin starts.
        Assert.Equal("LEVEL 2", TextAt(Hud + "GameTop/Level/LevelText"));
        Assert.NotNull(Find(Menus + "Tip_Level_Information(Clone)"));
    }

    [Fact]
    public void ASecondClickStopsTheReelsAtOnce()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        // Seed 0 loses, so after the stop only the bet is gone.
        SpinSeeded(0);
        StandIn.RunSeconds(0.3f);
        Click(Spin);
        Assert.True(StandIn.RunUntil(() => !Spinning(), 0.5f));
        Assert.True(StandIn.RunUntil(Settled, 2));
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
    }

    [Fact]
    public void ATapWhileARoundSettlesSkipsToTheNextSpinButNeverPaysTwice()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        SpinSeeded(0);
        // seeds 31 to 33 lose, 34 wins (not a huge win): each tap on a losing round spins at once
        for (int seed = 31; ; seed++)
        {
            Assert.True(StandIn.RunUntil(() => !Spinning(), 4));
            if (Find(Hud + "NormalWinTip/Tip") != null) break;
            SpinSeeded(seed);
            Assert.True(Spinning());
            // With seed 31 the balance is coins − 2 × 4,800, for the seed-0 spin and this one;
            // each later seed takes one more bet.
            Assert.Equal(coins - (seed - 29) * TotalBet, GameData.Instance.Coins);
        }
        coins = GameData.Instance.Coins;
        long win = long.Parse(TextAt(Hud + "NormalWinTip/Tip/Win").Replace(",", ""));
        // A tap while the win shows does not spin again; after five seconds the win has been paid
        // exactly once.
        Click(Spin);
        Assert.False(Spinning());
        StandIn.RunSeconds(5);
        Assert.True(Settled());
        Assert.Equal(win, WinShown());
        Assert.Equal(coins + win, GameData.Instance.Coins);
    }

    [Fact]
    public void TooFewCoinsToBetAsksForCoins()
    {
        if (App.Start(this)) return;
        Enter();
        int asked = 0;
        EventBus.bus.AddListener<LackCoinsEvent>(e => asked++);
        // One coin short of the bet: the click raises one LackCoinsEvent, opens the coin mall and
        // leaves the coins untouched.
        GameData.Instance.Coins = TotalBet - 1;
        Click(Spin);
        Assert.Equal(1, asked);
        Assert.NotNull(Find("SlotGameMenus/MallBuyCoins(Clone)"));
        Assert.False(Spinning());
        Assert.Equal(TotalBet - 1, GameData.Instance.Coins);
    }

    [Fact]
    public void BetButtonsClimbTheLadderUpToTheLevelsCap()
    {
        if (App.Start(this)) return;
        Enter();
        string bet = Hud + "GameBottom/TotalBet/";
        Click(bet + "-");
        Assert.Equal("2,400", TextAt(bet + "Bet"));
        Click(bet + "+");
        Assert.Null(Find(Menus + "Tip_Level_MaxBet(Clone)"));
        // The second plus tries to pass the starting cap: the bet stays at 4,800 and the max-bet
        // tip opens instead.
        Click(bet + "+");
        Assert.Equal("4,800", TextAt(bet + "Bet"));
        Assert.Equal("120 per line", TextAt(Menus + "Tip_Level_MaxBet(Clone)/MaxBet/Value"));

        int[] levels = { 5, 10, 20 };
        string[] caps = { "24,000", "120,000", "2,400,000" };
        for (int i = 0; i < levels.Length; i++)
        {
            // The level is raised directly, so MAX jumps to that level's cap with no spin in
            // between.
            GameData.Instance.Level = levels[i];
            Click(Hud + "GameBottom/MAX");
            Assert.Equal(caps[i], TextAt(bet + "Bet"));
        }
        Assert.NotNull(Find(Hud + "JackpotEnableDisable/TipJackpotEnable"));
        // Twelve steps down from 2,400,000 land on 4,800, where the jackpot tip switches to
        // disabled.
        for (int i = 0; i < 12; i++) Click(bet + "-");
        Assert.Equal("4,800", TextAt(bet + "Bet"));
        Assert.NotNull(Find(Hud + "JackpotEnableDisable/TipJackpotDisable"));
    }

    [Fact]
    public void HoldingSpinTurnsAutoSpinOnAndOff()
    {
        if (App.Start(this)) return;
        Enter();
        // The seed is set once, before auto spin starts; the later spins follow from it with no
        // more seeding.
        Random.InitState(0);
        Hold();
        Assert.Equal("HOLD TO CANCEL", TextAt(Spin + "/SubTitle"));
        StandIn.RunSeconds(20);
        int spins = GameData.Instance.HistorySpinCount;
        Assert.True(spins >= 3);
        Hold();
        Assert.Equal("HOLD FOR AUTO", TextAt(Spin + "/SubTitle"));
        StandIn.RunSeconds(20);
        Assert.True(Settled());
        // Cancelling lets at most the round already under way finish.
        Assert.True(GameData.Instance.HistorySpinCount <= spins + 1);
    }

    [Fact]
    public void WildsFillingTheLastReelStartAWildStreakThatSpreadsLeftWhileItWins()
    {
        if (App.Start(this)) return;
        LeprechaunScrop slot = Enter();
        long coins = GameData.Instance.Coins;
        string columns = "GameCanvas/Leprechaun(Clone)/Machine/WildColumns/", streak = Hud + "GameBottom/Feature/WildStreakUI(Clone)";
        SpinSeeded(399);
        Assert.True(StandIn.RunUntil(() => Find(streak) != null, 5));
        Assert.NotNull(Find(columns + "4"));
        Assert.True(StandIn.RunUntil(Spinning, 2));
        // The streak spreads left: reel 4's wild column joins reel 5's on the next spin.
        Assert.True(StandIn.RunUntil(() => Find(columns + "3") != null, 10));
        // The streak's respins take no further bet.
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(() => Find(streak) == null, 30));
        // Pick(x, y) is reel x + 1, so reels 4 and 5 end up all wild.
        for (int y = 0; y < 3; y++) Assert.Same(slot.symbols.slotConfig.Wild, slot.symbols.GetSymbols().Pick(3, y).symbol);
        for (int y = 0; y < 3; y++) Assert.Same(slot.symbols.slotConfig.Wild, slot.symbols.GetSymbols().Pick(4, y).symbol);
        Assert.True(StandIn.RunUntil(Settled, 5));
        Assert.True(WinShown() > 0);
        Assert.Equal(coins - TotalBet + WinShown(), GameData.Instance.Coins);
    }

    [Fact]
    public void TwoScattersStartFreeSpinsWithWildColumnRespinsAndTheirDialogs()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        string feature = Hud + "GameBottom/Feature/";
        SpinSeeded(220);
        Assert.True(StandIn.RunUntil(() => Find(Menus + "StartFreeSpinView(Clone)") != null, 10));
        Assert.Equal(8, Find(Menus + "StartFreeSpinView(Clone)/FreeSpinImgNumber/Count").GetComponent<ImageNmber>().number);
        StandIn.RunSeconds(1);
        Click(Menus + "StartFreeSpinView(Clone)/StartBtn");
        Assert.True(StandIn.RunUntil(() => Find(feature + "FreeSpinBottomUI(Clone)") != null, 2));
        Assert.True(StandIn.RunUntil(() => Find(feature + "WildReSpinUI(Clone)") != null, 120));
        Assert.True(StandIn.RunUntil(() => Find(Menus + "MoreFreeSpinView(Clone)") != null, 120));
        StandIn.RunSeconds(1);
        Click(Menus + "MoreFreeSpinView(Clone)/StartBtn");
        Assert.True(StandIn.RunUntil(() => Find(Menus + "FreeSpinWinDialog(Clone)") != null, 300));
        // The free-spin win is held back until the round settles; only the triggering bet is gone
        // so far.
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(Settled, 12));
        Assert.Null(Find(Hud + "GameBottom/Feature"));
        Assert.Equal(coins - TotalBet + WinShown(), GameData.Instance.Coins);
    }

    // Sets the reels' cells from three rows of symbol initials, row 0 first (W Wild, S Scatter, L Leprechaun, P Pot,
    // H Horseshoe, C Clover, A, K, Q, J, T Ten) and answers the round they make after the previous one.
    static LeprechaunResult Round(LeprechaunScrop slot, LeprechaunResult previous, params string[] rows)
    {
        // Each cell takes the config symbol at the initial's place in the string, so 'A' gives
        // slotConfig[6]. Cells are filled column by column, reading rows[y][x].
        for (int x = 0; x < 5; x++)
            for (int y = 0; y < 3; y++) slot.symbols.SetSymbol(x, y, slot.symbols.slotConfig["WSLPHCAKQJT".IndexOf(rows[y][x])]);
        LeprechaunResult round = slot.CreateEmpty();
        // Linking the previous round is what lets free spins and the wild streak carry on into
        // this one.
        round.previous = previous;
        round.ComputeFinal();
        return round;
    }

    [Fact]
    public void WildsSubstituteOnALineAndAnAllWildLinePaysTheWildsTable()
    {
        if (App.Start(this)) return;
        LeprechaunScrop slot = Enter();
        PowerfulSlotConfig c = slot.symbols.slotConfig;
        // Only the top row changes from call to call while the other two rows stay fixed. Each
        // call scores payline 1 with the config's Wild.
        Func<string, WildPaylineFeature> pay = top => new WildPaylineFeature().ComputeResult(Round(slot, null, top, "JQTAK", "TJQKQ").symbolGrid, c.paylines[1], c.Wild);
        // A W A counts as three As, and c[6] is A, matching the place of 'A' in Round's initials.
        Assert.Equal(c[6].paytable[3], pay("AWAKQ").odds);
        Assert.Equal(3, pay("AWAKQ").effectiveSymbolCount);
        Assert.Equal(c.Wild.paytable[3], pay("WWWKJ").odds);
        // A scatter at the start of the line stops it, even with wilds after it.
        Assert.Equal(0, pay("SWWAK").odds);
        // The run from reel 1 breaks at K, so the As after it do not count.
        Assert.Equal(0, pay("AKAAA").odds);
        Assert.Equal(c.Wild.paytable[5], pay("WWWWW").odds);
        // XnWildPaylineFeature, given Wild in all three places over a fresh grid, also pays the
        // five-wild entry.
        Assert.Equal(c.Wild.paytable[5], new XnWildPaylineFeature().ComputeResult(slot.CreateSymbolGrid(), c.paylines[1], c.Wild, c.Wild, c.Wild).odds);
    }

    [Fact]
    public void ScattersStartFreeSpinsAndAWildLastReelTheWildStreak()
    {
        if (App.Start(this)) return;
        LeprechaunScrop slot = Enter();
        PowerfulSlotConfig c = slot.symbols.slotConfig;
        LeprechaunResult free = Round(slot, null, "SAKQS", "JQTAK", "TJAKQ");
        Assert.Equal(c.freeSpinNum[2], free.freeSpinRemainCount);
        // Index 2 of both tables serves two scatters. The scatter odds count 40 times, once for
        // each line of the total bet.
        Assert.Equal(c.Scatter.paytable[2] * 40, free.totalOdds);
        Assert.False(Round(slot, null, "SAKQT", "JQTAK", "TJAKQ").isStartFreeSpin);
        // in free spins, a wild on a winning line makes its reel wild for one more spin
        LeprechaunResult inFree = Round(slot, free, "AWAKQ", "JQTAK", "TJQKQ");
        // The wild stands on reel 2, index 1, and the remaining count carries over from the
        // previous round unchanged.
        Assert.Equal(new[] { 1 }, inFree.FreeSpinReSpinWildColumns);
        Assert.Equal(c.freeSpinNum[2], inFree.freeSpinRemainCount);

        LeprechaunResult streak = Round(slot, null, "JAKQW", "QTJAW", "TJAKW");
        Assert.True(streak.isStartReSpin);
        Assert.False(Round(slot, null, "JAKQW", "QTJAW", "TJAKA").isStartReSpin);
        // With the streak running, wild reels 4 and 5 plus a winning A line continue it. A grid
        // whose reels 2 to 5 are all wild does not.
        Assert.True(Round(slot, streak, "AAAWW", "QTJWW", "TJAWW").isEmitReSpin);
        Assert.False(Round(slot, streak, "AWWWW", "QWWWW", "TWWWW").isEmitReSpin);
    }
}
