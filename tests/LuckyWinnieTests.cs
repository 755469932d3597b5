/*
 * Enters LuckyWinnie from the lobby, plays seeded spins and checks reel-stop sounds, held respin
 * wilds, free-spin dialogs, reel background swaps and the credited balance. It then checks the
 * same rules directly on LuckyWinnieResult objects built from the config and letter grids. The
 * play tests share the static coins field: EnterAndSpin records it before the spin and
 * AssertCredited compares against it, so EnterAndSpin must come first in each test. The rule tests
 * chain results through previous to model a respin or a run of free spins.
 */
using System;
using EvdeNor;
using EvdeNor.SlotConfig;
using slot.LuckyWinnie;
using slotgame.toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;
using static Play;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// LuckyWinnie's jobs through the Slots scene and its HUD, each round seeded just before the spin click (the RTP
// strategy kept from a first run plays the level 2 strips on day 0), and its rules on grids of symbol initials.
public class LuckyWinnieTests
{
    const string Hud = "SlotGameUICanvas/", Menus = "SlotGameMenus/";
    const string Machine = "GameCanvas/LuckyWinnie(Clone)/Machine/";
    /// <summary>
    /// 50 × 120 = 6,000 is taken from the balance by every spin, as EnterAndSpin checks right after
    /// the click.
    /// </summary>
    const int TotalBet = 50 * 120;

    // Boots, waits for the Lobby and enters LuckyWinnie as choosing it in the lobby does, then spins.
    static LuckyWinnieScrop EnterAndSpin(int seed)
    {
        EnterSlot<LuckyWinnieScrop>(SlotsGameType.LuckyWinnie);
        coins = GameData.Instance.Coins;
        SpinSeeded(seed);
        // The bet is taken at the spin click, before any win is credited.
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        return Object.FindObjectOfType<LuckyWinnieScrop>();
    }

    static long coins;

    static void AssertCredited(long win)
    {
        // Settled must come within 15 seconds. Then the win label targets the win, and the balance
        // equals the pre-spin coins minus 6,000 plus the win; a 4,200 win is a net loss of 1,800.
        Assert.True(StandIn.RunUntil(Settled, 15));
        Assert.Equal(win, Find(Hud + "GameBottom/TotalWin/Win").GetComponent<JumpText>().endValue);
        Assert.Equal(coins - TotalBet + win, GameData.Instance.Coins);
    }

    static int Played(string sound)
    {
        // Counts the recorded entries equal to the full resource path, so Played("reel_stop")
        // matches only "Sounds/reel_stop.mp3".
        return AudioCenter.playedSounds.FindAll(s => s == "Sounds/" + sound + ".mp3").Count;
    }

    static Sprite ReelBackground()
    {
        // The sprite of reel background 4 tells whether the normal or the feature background is
        // showing.
        return Find(Machine + "ReelBgs/4").GetComponent<Image>().sprite;
    }

    static long Number(string path)
    {
        return Find(path).GetComponent<ImageNmber>().number;
    }

    // Waits for a start or more-free-spins dialog, checks its count and starts.
    static void StartFreeSpins(string view, int count, float seconds)
    {
        // Waits for the dialog's start button, checks the spin count drawn by its number image,
        // then waits a second before clicking.
        Assert.True(StandIn.RunUntil(() => Find(Menus + view + "/StartBtn") != null, seconds));
        Assert.Equal(count, Number(Menus + view + "/FreeSpinImgNumber/Count"));
        StandIn.RunSeconds(1);
        Play.Click(Menus + view + "/StartBtn");
    }

    [Fact]
    public void SpinPaysTheLinesAndStopsTheLastReelsSlowlyAfterTwoScatters()
    {
        if (App.Start(this)) return;
        EnterAndSpin(228);
        AssertCredited(4200);
        // Scatters on reels 1 and 3: reels 4 and 5, which could bring the third, stop late; two give no free spins.
        Assert.Equal(2, Played("reel_expecting_normal_stop"));
        Assert.Equal(1, Played("reel_stop"));
        Assert.Null(Find(Menus + "StartFreeSpinView(Clone)"));
    }

    [Fact]
    public void FourWildsBindTheFirstReelAndRespinWhileNewWildsStay()
    {
        if (App.Start(this)) return;
        LuckyWinnieScrop slot = EnterAndSpin(408);
        Image vines = Find(Machine + "Vines").GetComponent<Image>();
        // Seed 408: the vines turn on once four wilds land, one reel slows in expectation, four
        // wilds are held and the feature background is up.
        Assert.True(StandIn.RunUntil(() => vines.enabled, 8));
        Assert.Equal(1, Played("reel_expecting_normal_stop"));
        Assert.Equal(4, Find(Machine + "RespinWilds").childCount);
        Assert.Same(slot.featureReelBg, ReelBackground());
        // A respin adds a fifth held wild while reel 0 keeps looping. Nothing is credited until
        // the respins end with 17,520.
        Assert.True(StandIn.RunUntil(() => Find(Machine + "RespinWilds").childCount == 5, 6));
        Assert.True(slot.machineReels.IsLoopTurning(0));
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        AssertCredited(17520);
        Assert.False(vines.enabled);
        Assert.Same(slot.normalReelBg, ReelBackground());
        // The next spin clears the held wilds.
        Play.Click(Spin);
        Assert.Equal(0, Find(Machine + "RespinWilds").childCount);
    }

    [Fact]
    public void ThreeScattersGiveFreeSpinsWithGrowingWildsARetriggerAndTheTotal()
    {
        if (App.Start(this)) return;
        LuckyWinnieScrop slot = EnterAndSpin(1424);
        // Seed 1424 gives 5 free spins, then a retrigger of 3, then a ×2 wild. The win dialog
        // shows 8 spins and 33,360, and the balance only gets that after the dialog.
        StartFreeSpins("StartFreeSpinView(Clone)", 5, 10);
        Assert.True(StandIn.RunUntil(() => Find(Hud + "GameBottom/Feature/FreeSpinBottomUI(Clone)") != null, 2));
        Assert.Same(slot.featureReelBg, ReelBackground());
        StartFreeSpins("MoreFreeSpinView(Clone)", 3, 60);
        Func<bool> doubled = () =>
        {
            foreach (Transform cell in Find(Machine + "FreeSpinWilds"))
                if (cell.Find("Mul/2(Clone)").gameObject.activeSelf) return true;
            return false;
        };
        Assert.True(StandIn.RunUntil(doubled, 60));
        string dialog = Menus + "FreeSpinWinDialog(Clone)/";
        Assert.True(StandIn.RunUntil(() => Find(dialog) != null, 60));
        StandIn.RunFrames(2);
        Assert.Equal(8, Number(dialog + "FreeCountNumber/Count"));
        Assert.Equal(33360, Number(dialog + "WinCoinsNumber/Count"));
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        AssertCredited(33360);
        Assert.Null(Find(Hud + "GameBottom/Feature/FreeSpinBottomUI(Clone)"));
        Assert.Same(slot.normalReelBg, ReelBackground());
    }

    static LuckyWinnieSlotConfig Config()
    {
        var config = new LuckyWinnieSlotConfig();
        // Parses the LuckyWinnie text asset from Resources into a fresh config for the rule tests.
        config.From(Resources.Load<TextAsset>("EvdeNor/Configs/LuckyWinnie").text);
        return config;
    }

    // Rows of symbol initials: W Wild, S Scatter, L Lucky, N Winnie, B Bone, O Bowl, A, K, Q, J, T Ten.
    const string Keys = "WSLNBOAKQJT";

    static Func<LuckyWinnieResult, string[], LuckyWinnieResult> Results(LuckyWinnieSlotConfig c)
    {
        // Each call builds a result from a letter grid and the given previous result, then runs
        // ComputeFinal. Null means no earlier round; a result continues its respin or free spins.
        return (previous, rows) =>
        {
            var r = new LuckyWinnieResult { slotConfig = c, symbolGrid = Grid(c, Keys, rows), previous = previous };
            r.ComputeFinal();
            return r;
        };
    }

    [Fact]
    public void FourWildsStartTheRespinAndOnlyANewWildOnReelsTwoToFiveGoesOn()
    {
        if (App.Start(this)) return;
        LuckyWinnieSlotConfig c = Config();
        var result = Results(c);
        string[] four = { "AWKQJ", "TWJAK", "QKWJT", "JAQWK" };
        Func<LuckyWinnieResult> start = () => result(null, four);
        // Four wilds start the respin and three do not. In the respin, a new wild on reel 4 emits
        // another respin; an unchanged grid or a new wild on reel 1 does not.
        Assert.True(start().isStartReSpin);
        Assert.False(result(null, new[] { "AWKQJ", "TWJAK", "QKWJT", "JAQTK" }).isStartReSpin);
        Assert.True(result(start(), new[] { "AKKQJ", "TJJWK", "QKQJT", "JAQTK" }).isEmitReSpin);
        Assert.False(result(start(), new[] { "AWKQJ", "TWJAK", "QKWJT", "JAQWK" }).isEmitReSpin);
        Assert.False(result(start(), new[] { "AKKQJ", "WJJAK", "QKQJT", "JAQTK" }).isEmitReSpin);
        // The held wilds pay on: A W A on row 1 with the wild of the start.
        LuckyWinnieResult held = result(start(), new[] { "JKKQJ", "AQAKT", "QKQJT", "TAQTK" });
        Assert.Equal(c[Keys.IndexOf('A')].paytable[3], held.effectivePayline.Find(f => f.payline == c.paylines[1]).odds);
    }

    [Fact]
    public void InFreeSpinsAWildLandingAgainGrowsToX2ThenX3AndScattersRetrigger()
    {
        if (App.Start(this)) return;
        LuckyWinnieSlotConfig c = Config();
        var result = Results(c);
        LuckyWinnieResult free = result(null, new[] { "SAKQJ", "TJSAK", "QKQJS", "JAQTK" });
        Assert.True(free.isStartFreeSpin);
        // Three scatters in one grid start free spins with freeSpinNum[3] spins.
        Assert.Equal(c.freeSpinNum[3], free.freeSpinRemainCount);
        string[] rows = { "AWAKQ", "KQJTN", "QJTNB", "JTNBO" };
        int a3 = c[Keys.IndexOf('A')].paytable[3];
        LuckyWinnieResult r = free;
        // The same wild on reel 2, row 1 lands four spins running. The A W A line on payline 0
        // pays the three-A odds times 1, 2, 3 and then stays at 3, and each spin uses one free
        // spin.
        foreach (int times in new[] { 1, 2, 3, 3 })
        {
            r = result(r, rows);
            Assert.Equal(a3 * times, r.effectivePayline.Find(f => f.payline == c.paylines[0]).odds);
        }
        Assert.Equal(c.freeSpinNum[3] - 4, r.freeSpinRemainCount);
        LuckyWinnieResult more = result(r, new[] { "SAKQJ", "TJSAK", "QKQJS", "JAQTK" });
        Assert.True(more.isEmitFreeSpinInFreeSpin);
        // Three scatters during free spins retrigger: this spin is used and
        // freeSpinNumInFreeSpin[3] are added, for example 6 left becomes 6 − 1 + added.
        Assert.Equal(r.freeSpinRemainCount - 1 + c.freeSpinNumInFreeSpin[3], more.freeSpinRemainCount);
    }
}
