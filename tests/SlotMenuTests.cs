/*
 * Drives Leprechaun through seeded spins and clicks to check what follows a spin and what the HUD
 * buttons open: level-up rewards and unlocks, the big-win dialog, the paid multiplier wheel, the
 * rating prompt, the exit prompt and each slot's information window. Most tests enter the slot and
 * set state through GameData or PersistenceData. They then poll until a dialog appears or goes,
 * and compare a balance captured before a credit with the balance after it.
 * WheelAfterASuperHugeWin is shared by the two wheel tests and returns the balance taken before
 * the seed-15 win is paid.
 */
using System;
using System.Collections.Generic;
using EvdeNor;
using slot.Leprechaun;
using slotgame.toolkit;
using UnityAndroidTookit;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;
using static Play;
using Random = UnityEngine.Random;

// The dialogs around Leprechaun's spins and its HUD. Seeded first spins: 0 loses, 100 wins 17.25 times the total bet
// (a huge win), 15 wins 71.5 times (a super huge win, then the multiplier wheel); after 0, 1 wins exactly 10 times.
public class SlotMenuTests
{
    /// <summary>
    /// Hud and Wheel are path prefixes for GameObject.Find. TotalBet is 40 × 120 = 4800, the bet
    /// that the class comment's win multiples are taken of, so 10 × TotalBet is 48,000.
    /// </summary>
    const string Hud = "SlotGameUICanvas/", Wheel = "SlotMultiplierWheel(Clone)/";
    const int TotalBet = 40 * 120;

    /// <summary>
    /// Polls until an object exists at path (or, with shown false, until none does), giving up
    /// after the given seconds. GameObject.Find only returns active objects, so a deactivated
    /// dialog counts as gone.
    /// </summary>
    static bool Shown(string path, float seconds, bool shown = true)
    {
        return StandIn.RunUntil(() => (GameObject.Find(path) != null) == shown, seconds);
    }

    /// <summary>
    /// Puts the player one experience point short of the next level, so the losing seed-0 spin
    /// crosses the threshold with no win dialog in the way. The balance is returned right after the
    /// spin, before any level reward is paid.
    /// </summary>
    static long LevelUpOnALosingSpin(int level)
    {
        GameData.Instance.Level = level;
        GameData.Instance.ExperienceForNextLevel = (long)GameValueRule.Instance.ComputeNextLevelUpExp(level) - 1;
        SpinSeeded(0);
        return GameData.Instance.Coins;
    }

    [Fact]
    public void ALevelUpShowsItsRewardAndContinuePaysIt()
    {
        if (App.Start(this)) return;
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        long coins = LevelUpOnALosingSpin(6);
        // GetUnlockSlot(7) is None in the experience test, so going from level 6 to 7 opens the
        // plain reward dialog rather than the unlock one.
        Assert.True(Shown("LevelUpReward(Clone)", 8));
        StandIn.RunSeconds(2);
        Assert.Equal(7, GameData.Instance.Level);
        Play.Click("LevelUpReward(Clone)/Continue");
        Assert.True(Shown("LevelUpReward(Clone)", 8, false));
        // Continue adds 22,500 to the balance taken after the spin.
        Assert.Equal(coins + 22500, GameData.Instance.Coins);
        Assert.True(Settled());
    }

    [Fact]
    public void ALevelThatUnlocksASlotOffersGoSpinIntoIt()
    {
        if (App.Start(this)) return;
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        // Going from level 1 to 2 unlocks MerryChirsmas, matching GetUnlockSlot(2), so this
        // level-up opens the unlock dialog and names that slot.
        long coins = LevelUpOnALosingSpin(1);
        Assert.True(Shown("LevelUpUnlockSlot(Clone)", 8));
        Assert.Equal(SlotsGameType.MerryChirsmas, GameObject.Find("LevelUpUnlockSlot(Clone)").GetComponent<LevelUpUnlockSlot>().slotGameType);
        StandIn.RunSeconds(3);
        Play.Click("LevelUpUnlockSlot(Clone)/GoSpin");
        // The 20,000 reward is already in the balance while LoadSlot is up, before the unlocked
        // slot's scene Slot33_2 is reached.
        Assert.True(Play.InScene("LoadSlot", 8));
        Assert.Equal(coins + 20000, GameData.Instance.Coins);
        Assert.True(Play.InScene("Slot33_2", 5));
    }

    [Fact]
    public void BetsClimbTheExperienceTableAndLevelsUnlockTheLobbySlots()
    {
        if (App.Start(this)) return;
        Program.Boot();
        Assert.True(Play.InScene("Lobby", 10));
        GameData data = GameData.Instance;
        // The assertions fit one experience point per 100. 49,999 leaves 499, one short of level
        // 1's 500. Adding 100 makes 500, which reaches level 2 with 0 left over. Then 1,504 points
        // pay level 2's 650 and level 3's 844, leaving 10 at level 4.
        data.UpdateLevel(49999);
        Assert.Equal(1, data.Level);
        Assert.Equal(499, data.ExperienceForNextLevel);
        data.UpdateLevel(100);
        Assert.Equal(2, data.Level);
        Assert.Equal(0, data.ExperienceForNextLevel);
        data.UpdateLevel((650 + 844 + 10) * 100);
        Assert.Equal(4, data.Level);
        Assert.Equal(10, data.ExperienceForNextLevel);
        Assert.Equal(40, data.VipPoint);
        Assert.Equal(SlotsGameType.MerryChirsmas, SlotData.Instance.GetUnlockSlot(2));
        Assert.Equal(SlotsGameType.SnowWhite, SlotData.Instance.GetUnlockSlot(16));
        Assert.Equal(SlotsGameType.None, SlotData.Instance.GetUnlockSlot(7));
    }

    [Fact]
    public void AWinAtTheHugeWinLineOpensTheBigWinAndSkipCollectsIt()
    {
        if (App.Start(this)) return;
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        string dialog = Hud + "UIMenus/NormalHugeWin(Clone)";
        // Waiting for Settled lets the seed-0 spin finish before seed 1 starts, the order that the
        // class comment's 10-times win depends on.
        SpinSeeded(0);
        Assert.True(StandIn.RunUntil(Settled, 8));
        SpinSeeded(1);
        // Spinning has already taken seed 1's bet here, and the win is held back while the dialog
        // counts up.
        long coins = GameData.Instance.Coins;
        Assert.True(Shown(dialog, 8));
        StandIn.RunSeconds(0.5f);
        // The count-up targets 10 × 4800 = 48,000 while the balance still lacks it.
        Assert.Equal(10 * TotalBet, GameObject.Find(dialog + "/Coins").GetComponent<JumpText>().endValue);
        Assert.Equal(coins, GameData.Instance.Coins);
        // Skip credits the 48,000 at once. The dialog then closes, and the balance is unchanged
        // after the spin settles, so the win is paid once.
        Play.Click(dialog + "/Skip");
        Assert.Equal(coins + 10 * TotalBet, GameData.Instance.Coins);
        Assert.True(Shown(dialog, 2, false));
        Assert.True(StandIn.RunUntil(Settled, 3));
        Assert.Equal(coins + 10 * TotalBet, GameData.Instance.Coins);
        // 47,999 against a 4,800 bet is not a huge win, while 48,000 opened the dialog. The null
        // arguments only build an instance to call IsHugWin on.
        Assert.False(new DecideWinDialog(null, null, null, null).IsHugWin(10 * TotalBet - 1, TotalBet));
    }

    // Seed 15's super huge win, then the wheel the strategy offers from 50 times the bet; answers the coins before.
    static long WheelAfterASuperHugeWin()
    {
        SpinSeeded(15);
        long coins = GameData.Instance.Coins;
        Assert.True(Shown(Hud + "UIMenus/SuperHugeWin(Clone)", 8));
        // The wheel follows the super huge win dialog without any click, within 20 seconds.
        Assert.True(Shown(Wheel, 20));
        StandIn.RunSeconds(1);
        return coins;
    }

    [Fact]
    public void TheWheelAsksToBuyAndUnpaidCloseCreditsTheWinOnce()
    {
        if (App.Start(this)) return;
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        long coins = WheelAfterASuperHugeWin();
        // The wheel shows the unmultiplied win, 71.5 × 4800 = 343,200, and cell 0 reads x50.
        Assert.Equal("343,200", Play.TextAt(Wheel + "Win"));
        Assert.Equal("x50", Play.TextAt(Wheel + "Wheel/Cells/0"));
        Play.Click(Wheel + "Spin");
        StandIn.RunSeconds(3);
        // Without a successful purchase, Spin asks for exactly one purchase, leaves the wheel at
        // rest and pays nothing.
        Assert.Single(StandInBilling.purchasesAsked);
        Assert.Equal(Quaternion.Euler(0, 0, 0), GameObject.Find(Wheel + "Wheel").transform.localRotation);
        Assert.Equal(coins, GameData.Instance.Coins);
        // Closing unpaid credits the plain 343,200, with no multiplier.
        Play.Click(Wheel + "Close");
        Assert.True(Shown(Wheel, 3, false));
        StandIn.RunSeconds(3);
        Assert.Equal(coins + 343200, GameData.Instance.Coins);
    }

    [Fact]
    public void APaidWheelTurnsOnceAndMultipliesTheWinByTheCellItStopsOn()
    {
        if (App.Start(this)) return;
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        long coins = WheelAfterASuperHugeWin();
        // With purchases succeeding, the first Spin click buys a pack whose coins reach the
        // balance at once; pack is that amount.
        StandInBilling.succeedPurchases = true;
        Play.Click(Wheel + "Spin");
        long pack = GameData.Instance.Coins - coins;
        Assert.True(pack > 0);
        WheelRewardLayout layout = GameObject.Find(Wheel + "Wheel/Cells").GetComponent<WheelRewardLayout>();
        int cell = -1;
        // The game's own handler is kept and called from the wrapper, so the win is still paid
        // while the test learns which cell the wheel stopped on.
        Action<int> complete = layout.onTurnComplete;
        layout.onTurnComplete = i => { cell = i; complete(i); };
        StandIn.RunSeconds(0.5f);
        // This second click turns the wheel without asking for another purchase.
        Play.Click(Wheel + "Spin");
        Assert.Single(StandInBilling.purchasesAsked);
        Assert.True(Shown(Wheel, 20, false));
        Assert.True(StandIn.RunUntil(Settled, 3));
        Assert.NotEqual(cell, layout.rewards[cell]);
        // Balance = coins before + pack + the stopped cell's reward × 343,200. A cell worth 50
        // would add 17,160,000.
        Assert.Equal(coins + pack + layout.rewards[cell] * 343200, GameData.Instance.Coins);
    }

    [Fact]
    public void AHugeWinOnALaterOpenAsksForARatingAndRateOpensTheStore()
    {
        if (App.Start(this)) return;
        // Presetting key_open_game_count to 1 sets up the later-open case, in which seed 100's
        // huge win is followed by the rating dialog.
        PersistenceData.SetInt("key_open_game_count", 1);
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        SpinSeeded(100);
        Assert.True(Shown("Rtpj(Clone)", 15));
        // Rating calls out through TookitManager, whose calls list records "Rtpj", and sets
        // Rtpjed.
        Play.Click("Rtpj(Clone)/Rtpj");
        Assert.Contains("Rtpj", TookitManager.calls);
        Assert.True(GameData.Instance.Rtpjed);
        Assert.True(Shown("Rtpj(Clone)", 2, false));
        long coins = GameData.Instance.Coins;
        // A losing spin after the dialog closes takes just the 4,800 bet, so nothing else changes
        // the balance.
        SpinSeeded(0);
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
    }

    [Fact]
    public void OnTheFirstOpenTheSecondAndFifthAskForARatingLaterAsksAgainNotRealyNever()
    {
        if (App.Start(this)) return;
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        var answers = new List<bool>();
        // A null entry means no dialog is expected for that call, so nothing is clicked. Each
        // DecideRtpj call adds one entry to answers through the callback.
        foreach (string button in new[] { null, "Later", null, null, "NotRealy" })
        {
            AccessRtpj.DecideRtpj(answers.Add);
            if (button == null) continue;
            Play.Click("Rtpj(Clone)/" + button);
            StandIn.RunSeconds(1);
        }
        // Calls 2 and 5 show the dialog. Later on call 2 lets it return, and NotRealy on call 5
        // sets NotWantRtpj; WelcomeRtCount matches the two dialogs shown.
        Assert.Equal(new[] { false, true, false, false, true }, answers);
        Assert.True(GameData.Instance.NotWantRtpj);
        Assert.Equal(2, GameData.Instance.WelcomeRtCount);
        // After NotRealy, even a direct ShowRtDlg answers false and opens nothing.
        AccessRtpj.ShowRtDlg(answers.Add);
        Assert.False(answers[5]);
        Assert.Null(GameObject.Find("Rtpj(Clone)"));
    }

    [Fact]
    public void EscapeInTheSlotAsksAndYesGoesToTheLobbyThroughTheSmallPackOnDayZero()
    {
        if (App.Start(this)) return;
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        // Escape opens ExitToLobby. No closes it and keeps the slot, so a second Escape is needed
        // to reach Yes.
        StandIn.PressKey(KeyCode.Escape);
        StandIn.RunSeconds(1);
        Play.Click("ExitToLobby(Clone)/No");
        Assert.True(Shown("ExitToLobby(Clone)", 1, false));
        StandIn.PressKey(KeyCode.Escape);
        StandIn.RunSeconds(1);
        Play.Click("ExitToLobby(Clone)/Yes");
        // On day zero, Yes goes through SmallPackCoins first. Only its Close moves on through
        // LoadLobby to Lobby.
        Assert.True(Shown("SmallPackCoins(Clone)", 1));
        Play.Click("SmallPackCoins(Clone)/Close");
        Assert.True(Play.InScene("LoadLobby", 2));
        Assert.True(Play.InScene("Lobby", 10));
    }

    // The three places a slot's window is loaded from: Introduce<Slot> (Leprechaun), a simple theme's and PirateLife's
    // <Slot>_Introduce; the level-up's Go Spin goes from slot to slot as GoSlotScene does here.
    [Fact]
    public void TheInformationButtonOpensTheSlotsOwnWindowAndItsCloseButtonClosesIt()
    {
        if (App.Start(this)) return;
        EnterSlot<LeprechaunScrop>(SlotsGameType.Leprechaun);
        foreach (var slot in new[] { "IntroduceLeprechaun", "GemsWorld_Introduce", "PirateLife_Introduce" })
        {
            // Leprechaun is already loaded, so only the other two entries route to their slot
            // first.
            if (!slot.StartsWith("Introduce"))
            {
                // The enum name is the part before '_', for example GemsWorld from
                // "GemsWorld_Introduce".
                var type = (SlotsGameType)Enum.Parse(typeof(SlotsGameType), slot.Split('_')[0]);
                GameRouting.GoSlotScene(SlotData.Instance.GetInformation(type), PaylineBet.GetSharedPaylineBet());
                Assert.True(Play.InScene("Slots", 10));
                StandIn.RunSeconds(2);
            }
            Play.Click(Hud + "GameBottom/i");
            // The window opens under SlotGameMenus. The check that it closed uses the bare name,
            // which GameObject.Find matches at any depth.
            Assert.True(Shown("SlotGameMenus/" + slot + "(Clone)", 1));
            Play.Click("SlotGameMenus/" + slot + "(Clone)/YellowGradientCloseBtn");
            Assert.True(Shown(slot + "(Clone)", 1, false));
        }
    }
}
