/*
 * Plays the 3x3 machines, mostly from their launcher scene and once from the lobby. Open boots
 * into the launcher, clicks a slot's button and waits for GUISlotMachine.Instance. Spin seeds
 * Random, clicks and returns the settled result once the state is GUINormalFSM again, where a
 * round ends. Tests that must see a pop-up or state appearing before that click Spin themselves.
 * Coins are checked as the start, less the 900 launcher bet, plus the round's reward.
 */
using System.Collections.Generic;
using System.Linq;
using EvdeNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;

// The 3x3 slots SlidingDiamond (launcher button "Diamond") and MerryChirsmas ("Chairsmas") in the scene Slot33_2.
// The RTP strategy is pinned to its first one (level 2 on the first day), so a seed gives the same reels.
public class Slot3x3Tests
{
    static GUISlotMachine Open(string slot)
    {
        // Pinning strategy index 0 before booting is what makes a seed give the same reels.
        PersistenceData.SetInt("rtp_strategy_index", 0);
        Program.Boot("TestOpenSlots3x3");
        Play.Click("TestOpenSlots3x3/" + slot);
        Assert.True(StandIn.RunUntil(() => GUISlotMachine.Instance != null, 5));
        StandIn.RunFrames(2);
        return GUISlotMachine.Instance;
    }

    static GUISlotResult Spin(int seed)
    {
        Random.InitState(seed);
        Play.Click("Canvas/Buttom/Spin");
        // Up to 60 seconds, since spin and settle, with any win shows, run before the normal state
        // returns.
        Assert.True(StandIn.RunUntil(() => GUISlotMachine.Instance.CurrentState is GUINormalFSM, 60));
        return GUISlotMachine.Instance.Settle.result;
    }

    [Fact]
    public void SpinTakesTheBetStopsTheReelsInTurnSlidesTheDiamondAndPaysTheLine()
    {
        if (App.Start(this)) return;
        GUISlotMachine slot = Open("Diamond");
        Assert.Equal("900", Play.TextAt("Canvas/Buttom/Bet"));
        var stops = new List<int>();
        // Reel indices recorded as each reel stops, to prove they stop in turn 0, 1, 2.
        GameEventHandler.Instance.onSingleLineFinishSpin += line => stops.Add(line);
        long coins = GameData.Instance.Coins;
        GUISlotResult result = Spin(7);
        Assert.Equal(new[] { 0, 1, 2 }, stops);
        // the first reel stopped on a blank above an up-sliding diamond, which slid onto the payline: bars with a wild x2
        SlotLine first = slot.AllLines[0];
        // The blank the first reel stopped on stays second from the end of its line results.
        Assert.Equal(0, first.LineResultList[first.LineResultList.Count - 2]);
        // Middle row after the slide: a wild x2 (2) and two bars (5), paying 5400, six times the
        // 900 bet.
        Assert.Equal(new[] { 2, 5, 5 }, result.raw_outcome_matrix.Select(reel => reel[1]));
        Assert.Equal(5400, result.rewardMoney);
        Assert.Equal(coins - 900 + 5400, GameData.Instance.Coins);
        Assert.Equal(5400, GUIBottomBarController.Instance.currentWin);
        StandIn.RunSeconds(1);
        // A second later the top bar shows the coins with thousands separators.
        Assert.Equal(GameData.Instance.Coins.ToString("N0"), Play.TextAt("Canvas/TopBar/Money"));

        // back returns to the launcher scene within one frame.
        Play.Click("Canvas/Top/back");
        StandIn.RunFrame();
        Assert.Equal("TestOpenSlots3x3", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ABigWinShowsItsBoardBeforeTheNextSpin()
    {
        if (App.Start(this)) return;
        GUISlotMachine slot = Open("Diamond");
        Random.InitState(5);
        Play.Click("Canvas/Buttom/Spin");
        // The big-win board shows while the machine is still in its settle state.
        Assert.True(StandIn.RunUntil(() => GameObject.Find("Canvas/L1Animation(Clone)") != null, 10));
        Assert.IsType<GUISettleFSM>(slot.CurrentState);
        Assert.True(StandIn.RunUntil(() => slot.CurrentState is GUINormalFSM, 10));
        Assert.Null(GameObject.Find("Canvas/L1Animation(Clone)"));
        // The board is gone once the normal state returns; this win is 16 bets.
        Assert.Equal(16 * 900, slot.Settle.result.rewardMoney);
    }

    [Fact]
    public void AWinOfTwentyTimesTheBetShowsTheSmallPackAndTheMachineGoesOn()
    {
        if (App.Start(this)) return;
        GUISlotMachine slot = Open("Diamond");
        long coins = GameData.Instance.Coins;
        Random.InitState(0);
        Play.Click("Canvas/Buttom/Spin");
        // Seed 0 wins 32 bets, past the 20 the small pack needs.
        Assert.True(StandIn.RunUntil(() => GameObject.Find("SlotGameMenus/SmallPackCoins(Clone)") != null, 30));
        Play.Click("SlotGameMenus/SmallPackCoins(Clone)/Close");
        Assert.True(StandIn.RunUntil(() => slot.CurrentState is GUINormalFSM, 30));
        // The win is paid only after the pack is closed and the machine goes on.
        Assert.Equal(coins - 900 + 32 * 900, GameData.Instance.Coins);
    }

    [Fact]
    public void PaylineWinsFollowThePaywaysAndWildsMultiply()
    {
        if (App.Start(this)) return;
        GUISlotMachine slot = Open("Diamond");
        // SlidingDiamond: 0 blank, 1-3 wilds x2, 4 seven, 5 bar, 6 double bar; pays per total bet of 900
        int Pay(int a, int b, int c)
        {
            int[] middle = { a, b, c };
            // Sets each of the three reels to its given middle symbol between blanks and computes
            // the reward without spinning, in bets of 900.
            for (int i = 0; i < 3; i++) slot.AllLines[i].OutCome = new List<int> { 0, middle[i], 0 };
            return slot.CalculateReward().rewardMoney / 900;
        }
        // Worked: three sevens pay 8; one wild x2 makes 16; two wilds make 8x2x2 = 32.
        Assert.Equal(8, Pay(4, 4, 4));
        Assert.Equal(16, Pay(4, 1, 4));
        Assert.Equal(32, Pay(2, 4, 3));
        Assert.Equal(2, Pay(5, 6, 1));
        Assert.Equal(80, Pay(1, 2, 3));
        Assert.Equal(3, slot.CalculateReward().winLevel);
        // Two wilds around a blank still pay 4, while two sevens and a blank pay nothing.
        Assert.Equal(4, Pay(1, 0, 3));
        Assert.Equal(0, Pay(4, 4, 0));
    }

    [Fact]
    public void LongPressSpinsOnItsOwnUntilCancelled()
    {
        if (App.Start(this)) return;
        GUISlotMachine slot = Open("Diamond");
        int spins = 0;
        GameEventHandler.Instance.onGamePrepareSpin += () => spins++;
        Random.InitState(1);
        GUISpinBtnController button = GameObject.Find("Canvas/Buttom/Spin").GetComponent<GUISpinBtnController>();
        button.TouchDown();
        // Held for 31 frames, the press turns into auto spin.
        StandIn.RunFrames(31);
        Assert.Equal(GUIFSM.ProcessState.AutoSpin, slot.Spin.fromState.stateType);
        // Three spins run on their own; AutoSpin clicked during the third cancels, so the round
        // ends and no fourth starts in the next five seconds.
        Assert.True(StandIn.RunUntil(() => spins == 3 && slot.CurrentState is GUISpinFSM, 60));
        Play.Click("Canvas/Buttom/AutoSpin");
        Assert.True(StandIn.RunUntil(() => slot.CurrentState is GUINormalFSM, 60));
        StandIn.RunSeconds(5);
        Assert.Equal(3, spins);
    }

    [Fact]
    public void BetButtonsChangeTheBetUpToTheLevelCapAndLockWhileSpinning()
    {
        if (App.Start(this)) return;
        // Level 5 sets the cap: MaxBet gives 18000, and BetPlus at the cap stays there.
        GameData.Instance.Level = 5;
        Open("Diamond");
        Play.Click("Canvas/Buttom/BetPlus");
        Assert.Equal("1800", Play.TextAt("Canvas/Buttom/Bet"));
        Play.Click("Canvas/Buttom/MaxBet");
        Play.Click("Canvas/Buttom/BetPlus");
        Assert.Equal("18000", Play.TextAt("Canvas/Buttom/Bet"));
        // One step down from the 18000 cap is 9000.
        Play.Click("Canvas/Buttom/BetMinus");
        Assert.Equal(9000, SlotBetInfo.TotalBet);
        Button betPlus = GameObject.Find("Canvas/Buttom/BetPlus").GetComponent<Button>();
        Random.InitState(7);  // a win of 6 times: no small pack holds the round
        Play.Click("Canvas/Buttom/Spin");
        // One frame after the click the bet buttons are locked; they unlock when the round ends.
        StandIn.RunFrame();
        Assert.False(betPlus.interactable);
        Assert.True(StandIn.RunUntil(() => betPlus.interactable, 60));
    }

    [Fact]
    public void PaytableTurnsItsPagesAndCloses()
    {
        if (App.Start(this)) return;
        Open("Chairsmas");
        Play.Click("Canvas/Buttom/Paytable");
        StandIn.RunFrame();
        Image page = GameObject.Find("Canvas/Paytable(Clone)/Content/Page").GetComponent<Image>();
        Assert.Equal("01", page.sprite.name);
        // From page 01 three clicks right stop at 03, so the pages do not wrap; left goes back
        // one.
        for (int i = 0; i < 3; i++) Play.Click("Canvas/Paytable(Clone)/Content/Right");
        Assert.Equal("03", page.sprite.name);
        Play.Click("Canvas/Paytable(Clone)/Content/Left");
        Assert.Equal("02", page.sprite.name);
        // Close destroys the paytable, and the button opens a new one.
        Play.Click("Canvas/Paytable(Clone)/Content/Close");
        Assert.Null(GameObject.Find("Canvas/Paytable(Clone)"));
        Play.Click("Canvas/Buttom/Paytable");
        Assert.NotNull(GameObject.Find("Canvas/Paytable(Clone)"));
    }

    [Fact]
    public void TooFewCoinsShowsTheOutOfMoneyPanelInsteadOfSpinning()
    {
        if (App.Start(this)) return;
        GUISlotMachine slot = Open("Diamond");
        // 500 coins is under the 900 bet: the click stays in the normal state, takes nothing and
        // shows the panel under a shadow.
        GameData.Instance.Coins = 500;
        Play.Click("Canvas/Buttom/Spin");
        Assert.IsType<GUINormalFSM>(slot.CurrentState);
        Assert.Equal(500, GameData.Instance.Coins);
        Assert.NotNull(GameObject.Find("Canvas/Shadow(Clone)/OutofMoneyPanel(Clone)"));
        // Clicking the shadow closes it together with the panel.
        Play.Click("Canvas/Shadow(Clone)");
        Assert.Null(GameObject.Find("Canvas/Shadow(Clone)"));
        StandIn.RunSeconds(1);
        // BetMinus stays usable; the panel returns on each spin without enough coins.
        Assert.True(GameObject.Find("Canvas/Buttom/BetMinus").GetComponent<Button>().interactable);
        Play.Click("Canvas/Buttom/Spin");
        Assert.NotNull(GameObject.Find("Canvas/Shadow(Clone)/OutofMoneyPanel(Clone)"));
    }

    [Fact]
    public void AViewShowsAtItsPositionAndIsStoredUnderItsKeyAgainOnceGone()
    {
        if (App.Start(this)) return;
        Open("Diamond");
        const string panel = "fire_cannon/Prefabs/OutofMoneyPanel";
        Transform canvas = Play.Find("Canvas");
        // The panel comes wrapped in a shadow, placed at the point in the canvas's local space.
        GameObject shadow = GUIView.DisplayAtPosition("Canvas", panel, new Vector3(100, 50, 0));
        Assert.Equal(canvas.TransformPoint(new Vector3(100, 50, 0)), shadow.transform.GetChild(0).position);
        // Destroy takes effect at the end of the frame, so the frame run lets the key be stored
        // again; subviews then holds the new view.
        Object.Destroy(GUIView.DisplayAndStoreToSubviews("alert", "Canvas", panel));
        StandIn.RunFrame();
        GameObject again = GUIView.DisplayAndStoreToSubviews("alert", "Canvas", panel);
        Assert.Same(again.GetComponent<RectTransform>(), GUIView.subviews["alert"]);
    }

    [Fact]
    public void LevelUpPopsTheRewardAndPaysItOnce()
    {
        if (App.Start(this)) return;
        GUISlotMachine slot = Open("Diamond");
        // 495 experience left, so one spin's experience reaches level 2.
        GameData.Instance.ExperienceForNextLevel = 495;
        long coins = GameData.Instance.Coins;
        Random.InitState(1);
        Play.Click("Canvas/Buttom/Spin");
        Assert.True(StandIn.RunUntil(() => GameObject.Find("Canvas/LevelUpBg33(Clone)") != null, 30));
        // The 1000-coin level reward is added once, on top of the round's win.
        Assert.Equal("+1000 coins", Play.TextAt("Canvas/LevelUpBg33(Clone)/Panel/Coins"));
        Play.Click("Canvas/LevelUpBg33(Clone)/Panel/OK");
        Assert.True(StandIn.RunUntil(() => slot.CurrentState is GUINormalFSM, 10));
        Assert.Equal(2, GameData.Instance.Level);
        Assert.Equal(coins - 900 + slot.Settle.result.rewardMoney + 1000, GameData.Instance.Coins);
    }

    [Fact]
    public void OpensFromTheLobbyWithItsBetReportsTheSpinsAndGoesBackToTheLobby()
    {
        if (App.Start(this)) return;
        Play.ChooseInLobby<GUISlotMachine>(SlotsGameType.MerryChirsmas, 2);
        // Chosen in the lobby at level 2, the slot opens at the recommended bet of 3600 instead of
        // the launcher's 900.
        Assert.Equal("MerryChirsmas", GUISlotMachine.Instance.SlotScene);
        Assert.Equal(3600, SlotBetInfo.TotalBet);
        long coins = GameData.Instance.Coins;
        GUISlotResult result = Spin(5);
        Assert.True(result.rewardMoney > 0);
        Assert.Equal(coins - 3600 + result.rewardMoney, GameData.Instance.Coins);
        // Each spin reports its bet, and its win as a resource source event.
        Assert.Contains("design|SpinBet:MerryChirsmas|3600", GameAnalyticsSDK.GameAnalytics.events);
        Assert.Contains("resource|Source|Coins|" + result.rewardMoney + "|Win|MerryChirsmas", GameAnalyticsSDK.GameAnalytics.events);

        // The dash buy button opens the store; back then offers the small pack, and closing that
        // goes on to the lobby.
        Play.Click("Canvas/Buttom/Dash/buy/Button");
        StandIn.RunSeconds(1);
        Assert.NotNull(GameObject.Find("MallBuyCoins(Clone)"));
        Play.Click("Canvas/Top/back");
        StandIn.RunSeconds(1);
        Play.Click("SmallPackCoins(Clone)/Close");
        Assert.True(Play.InScene("Lobby", 10));
    }

    [Fact]
    public void GiftBoxesOnThePaylineAreCollectedAndKeptPerBet()
    {
        if (App.Start(this)) return;
        // Gift box counts are kept per bet index in PlayerPrefs: 3 at the first bet, 6 at the
        // second.
        PlayerPrefs.SetInt("CurrentgiftBoxNumber0", 3);
        PlayerPrefs.SetInt("CurrentgiftBoxNumber1", 6);
        Open("Chairsmas");
        presentCollectView gifts = presentCollectView.Instance;
        Spin(12);
        // Seed 12 lands one gift box on the payline: 3 becomes 4, saved under index 0.
        Assert.Equal(4, gifts.currentGiftBox);
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentgiftBoxNumber0"));
        // Changing the bet shows that bet's own saved count.
        Play.Click("Canvas/Buttom/BetPlus");
        Assert.Equal(6, gifts.currentGiftBox);
        Play.Click("Canvas/Buttom/BetMinus");
        Assert.Equal(4, gifts.currentGiftBox);
        // Four boxes open no bonus game.
        Assert.Null(GameObject.Find("Canvas/BonusGame(Clone)"));
    }

    [Fact]
    public void SantaGreetsOnAPaylineWildOnceTheSoundIsTurnedOnAfterTheSlotOpenedWithout()
    {
        if (App.Start(this)) return;
        // Sound is off when the slot opens and is turned on by the event afterwards; Santa's voice
        // must still play on a payline wild.
        GameData.Instance.SoundSetting = false;
        Open("Chairsmas");
        GameEvents.SoundSetting(true);
        Spin(0);  // a wild on the payline
        Assert.Contains(MerryChirsmasAnimationController.Instance.SantaSayMerryChrismasVoices, v => v.isPlaying);
    }

    [Fact]
    public void TheEighthGiftBoxOpensTheBonusGameThatPaysBetTimesBoxTimesWheel()
    {
        if (App.Start(this)) return;
        // Seven boxes saved, so seed 12's box is the eighth and opens the bonus game.
        PlayerPrefs.SetInt("CurrentgiftBoxNumber0", 7);
        GUISlotMachine slot = Open("Chairsmas");
        long coins = GameData.Instance.Coins;
        Random.InitState(12);
        Play.Click("Canvas/Buttom/Spin");
        Assert.True(StandIn.RunUntil(() => GameObject.Find("Canvas/BonusGame(Clone)") != null, 30));
        StandIn.RunFrame();
        ChrismasBonusGame game = Object.FindObjectOfType<ChrismasBonusGame>();
        Play.Click("Canvas/BonusGame(Clone)/Boxes/Box1");
        Assert.True(StandIn.RunUntil(() => GameObject.Find("Canvas/BonusGame(Clone)/Turntable") != null, 10));
        Play.Click("Canvas/BonusGame(Clone)/Turntable/Spin");
        // Worked: the bonus is the 900 bet times the box's multiplier (2, 3 or 5) times the
        // wheel's.
        Assert.Contains(game.selectBoxMultiplier, new[] { 2, 3, 5 });
        int bonus = 900 * game.selectBoxMultiplier * game.selectWheelMul;
        Assert.True(StandIn.RunUntil(() => slot.CurrentState is GUINormalFSM, 60));
        // The line win is 0: only the bonus is credited and shown as the win, and the box count
        // resets to 0.
        Assert.Equal(0, slot.Settle.result.rewardMoney);
        Assert.Equal(coins - 900 + bonus, GameData.Instance.Coins);
        Assert.Equal(bonus, GUIBottomBarController.Instance.currentWin);
        Assert.Equal(0, presentCollectView.Instance.currentGiftBox);
    }
}
