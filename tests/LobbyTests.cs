/*
 * Drives the lobby through play-mode helpers. Each test boots or enters the lobby, clicks UI
 * paths, advances time with StandIn, and then checks GameData, GameContext and the scene
 * hierarchy. The tests cover the tap-coins intro, guest and Facebook login, the welcome music
 * fade, the slot list and its page dots, the hourly time bonus and daily wheel, the top bar, and
 * choosing a slot and bet. Tests that need particular coins, VIP points or bonus times set them on
 * GameData before entering the lobby. Every test returns at once when App.Start reports true.
 */
using System;
using System.Linq;
using EvdeNor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void GuestEntersAndTheTapCoinsArePaid()
    {
        // When App.Start reports true, the test body ends here without running; every test in
        // these files opens the same way.
        if (App.Start(this)) return;
        Program.Boot();
        // Three taps on the tap-coins button. The collected amount is read back from
        // playerTapCollectCoins rather than predicted, and is only bounded to 60..6000.
        for (int i = 0; i < 3; i++) Play.Click("TapCanvas/TapCoins/Button");
        long tapped = GameContext.Instance.playerTapCollectCoins.Peek;
        Assert.InRange(tapped, 60, 6000);
        // The total label uses the N0 pattern, so 1234 tapped would read "Total: 1,234".
        Assert.Equal("Total: " + tapped.ToString("N0"), Play.TextAt("TapCanvas/TapCoins/Total"));
        // InScene waits up to ten seconds for the Lobby scene; one more frame lets its UI appear
        // before the login buttons are looked up.
        Assert.True(Play.InScene("Lobby", 10));
        StandIn.RunFrame();
        Assert.NotNull(GameObject.Find("EnterLobbyCanvas/EnterLobby/Login/WithFacebook"));
        Play.Click("EnterLobbyCanvas/EnterLobby/Login/AsGuest");
        StandIn.RunSeconds(6);
        Assert.Null(GameObject.Find("EnterLobbyCanvas/EnterLobby"));
        // The balance ends at 1,000,000 plus exactly what was tapped; for example, 240 tapped
        // gives 1,000,240.
        Assert.Equal(1000000 + tapped, GameData.Instance.Coins);
    }

    [Fact]
    public void AFailedFacebookLoginKeepsTheLoginPaysNothingAndIsNotAskedAgain()
    {
        if (App.Start(this)) return;
        Program.Boot();
        Play.InScene("Lobby", 10);
        StandIn.RunFrame();
        Play.Click("EnterLobbyCanvas/EnterLobby/Login/WithFacebook");
        StandIn.RunSeconds(6);
        // After the Facebook attempt fails, the login panel stays and the balance is still
        // 1,000,000.
        Assert.NotNull(GameObject.Find("EnterLobbyCanvas/EnterLobby/Login"));
        Assert.Equal(1000000, GameData.Instance.Coins);
        // Reloading the lobby passes through the LoadLobby scene within a second, then reaches
        // Lobby within ten.
        GameRouting.LoadSceneWithLoading(GameRouting.Lobby);
        Assert.True(Play.InScene("LoadLobby", 1));
        Assert.True(Play.InScene("Lobby", 10));
        StandIn.RunFrame();
        // On the second visit the login choice is not shown at all, and the whole EnterLobby panel
        // is gone after six seconds.
        Assert.Null(GameObject.Find("EnterLobbyCanvas/EnterLobby/Login"));
        StandIn.RunSeconds(6);
        Assert.Null(GameObject.Find("EnterLobbyCanvas/EnterLobby"));
    }

    [Fact]
    public void TheWelcomeMusicStartedAgainWhileFadingOutPlaysOnAtFullVolume()
    {
        if (App.Start(this)) return;
        Program.Boot();
        Play.InScene("Lobby", 10);
        StandIn.RunFrame();
        // The welcome loop is picked from the AudioSources on slotAudios by its clip name suffix;
        // it is already playing after the lobby's first frame.
        AudioSource music = GameContext.slotAudios.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name.EndsWith("loop_welcome_fb_login"));
        Assert.True(music.isPlaying);
        // Passing false starts the fade-out. Asking to play again 0.3 seconds into it is expected
        // to win over the fade, so a second later the source still plays at volume 1.
        GameContext.slotAudios.Play_loop_welcome_fb_login(false);
        StandIn.RunSeconds(0.3f);
        GameContext.slotAudios.Play_loop_welcome_fb_login(true);
        StandIn.RunSeconds(1);
        Assert.True(music.isPlaying);
        Assert.Equal(1, music.volume);
    }

    [Fact]
    public void SlotListFollowsTheConfigAndLocksByLevel()
    {
        if (App.Start(this)) return;
        Play.EnterLobby();
        Transform content = GameObject.Find("GameCanvas/SlotList/ContentViewport/ContentParent/Content").transform;
        // The list has 14 entries: Leprechaun first and CannonFire last. Leprechaun has no lock
        // but carries a jackpot child, while OceanWorld's lock label names level 3.
        Assert.Equal(14, content.childCount);
        Assert.Equal("Leprechaun", content.GetChild(0).name);
        Assert.Equal("CannonFire", content.GetChild(13).name);
        Assert.Null(content.Find("Leprechaun/Locked"));
        Assert.NotNull(content.Find("Leprechaun/Jackpot(Clone)"));
        Assert.Equal("Unlock At\nLevel 3", content.Find("OceanWorld/Locked").GetComponentInChildren<Text>().text);
        var panel = content.GetComponent<SelectSlotPanel>();
        // The panel reports these three types as available, in this order.
        Assert.Equal(new[] { SlotsGameType.Leprechaun, SlotsGameType.GemsWorld, SlotsGameType.SlidingDiamond }, panel.avaiableGameTypes);
        // The indicator holds two children more than the panel's page count.
        Assert.Equal(panel.pageCount + 2, GameObject.Find("GameCanvas/SlotList/Indicator").transform.childCount);
    }

    [Fact]
    public void PageDotsMoveTheListToTheirPage()
    {
        if (App.Start(this)) return;
        Play.EnterLobby();
        var dots = GameObject.Find("GameCanvas/SlotList/Indicator").GetComponent<Indicator>();
        Transform list = Play.Find("GameCanvas/SlotList/ContentViewport/ContentParent/Content");
        // There are three pages. Next moves to index 1 and shifts the content one page width, to x
        // = -1920; Previous brings it back to index 0 and x = 0.
        Assert.Equal(3, dots.GetPageCount());
        Play.Click("GameCanvas/SlotList/Indicator/Next");
        Assert.Equal(1, dots.GetNowIndex());
        Assert.Equal(-1920, list.localPosition.x);
        Play.Click("GameCanvas/SlotList/Indicator/Previous");
        Assert.Equal(0, dots.GetNowIndex());
        Assert.Equal(0, list.localPosition.x);
    }

    [Fact]
    public void PageDotsAreNumberedAfterFewerPagesAndCountOnlyTheKeptOnes()
    {
        if (App.Start(this)) return;
        Play.EnterLobby();
        var dots = GameObject.Find("GameCanvas/SlotList/Indicator").GetComponent<Indicator>();
        // After SetPageCount(2) and a frame, the dot labels read 1 and 2. Shrinking to 1 and
        // growing to 3 before the next frame must leave exactly labels 1, 2, 3, with no dot left
        // over from the earlier counts.
        dots.SetPageCount(2);
        StandIn.RunFrame();
        Assert.Equal(new[] { "1", "2" }, dots.GetComponentsInChildren<Text>().Select(t => t.text));
        dots.SetPageCount(1);
        dots.SetPageCount(3);
        StandIn.RunFrame();
        Assert.Equal(new[] { "1", "2", "3" }, dots.GetComponentsInChildren<Text>().Select(t => t.text));
    }

    [Fact]
    public void TimeBonusPaysEachStageAfterItsHourThenOpensTheWheel()
    {
        if (App.Start(this)) return;
        // Setting the last collect 61 minutes back makes the first hourly stage due on entry, so
        // the button offers 5,000.
        GameData.Instance.SetLastCollectTimeBonusDateTime(DateTime.Now.AddMinutes(-61));
        Play.EnterLobby();
        StandIn.RunSeconds(1);
        Assert.Equal("COLLECT 5,000 COINS", Play.TextAt("SlotGameUICanvas/TimeBonus/Image/Collect/Text"));
        long before = GameData.Instance.Coins;
        Play.Click("SlotGameUICanvas/TimeBonus/Image/Collect");
        StandIn.RunSeconds(6);
        Assert.Equal(before + 5000, GameData.Instance.Coins);
        // After one collect the stage count is 1, and the button turns into a countdown to the
        // next stage of 12,000. Clicking it then leaves the balance unchanged.
        Assert.Equal(1, GameData.Instance.CollectedTimeBonusCount);
        Assert.StartsWith("12,000 COINS IN ", Play.TextAt("SlotGameUICanvas/TimeBonus/Image/Collect/Text"));
        Play.Click("SlotGameUICanvas/TimeBonus/Image/Collect");
        StandIn.RunSeconds(6);
        Assert.Equal(before + 5000, GameData.Instance.Coins);
    }

    [Fact]
    public void AfterTheFourthStageTheHourlyWheelOpens()
    {
        if (App.Start(this)) return;
        // With four stages already collected and the hour passed, the collect opens the daily
        // wheel's hourly intro instead and resets the stage count to 0.
        GameData.Instance.SetLastCollectTimeBonusDateTime(DateTime.Now.AddMinutes(-61));
        GameData.Instance.CollectedTimeBonusCount = 4;
        GameData.Instance.UpdateCollectDailyBonusTime();
        Play.EnterLobby();
        Play.Click("SlotGameUICanvas/TimeBonus/Image/Collect");
        StandIn.RunSeconds(3);
        Assert.NotNull(GameObject.Find("DailyWheel(Clone)/Main/HorylyIntroduce"));
        Assert.Equal(0, GameData.Instance.CollectedTimeBonusCount);
    }

    [Fact]
    public void DailyWheelPilesThenPaysWhatItShowsWithTheVipOdds()
    {
        if (App.Start(this)) return;
        // With VipPoint at 2000, the test expects the wheel's total to be (20000 + wheel bonus) ×
        // 2; for example, a bonus of 5,000 shows 50,000.
        GameData.Instance.VipPoint = 2000;
        Play.EnterLobby();
        StandIn.RunSeconds(2);
        Play.Click("DailyWheel(Clone)/Main/Wheel/Spin");
        StandIn.RunSeconds(10);
        int bonus = GameObject.Find("DailyWheel(Clone)/Main/Wheel/Cells").GetComponent<DailyBonusLayout>().GetBonus();
        long shown = GameObject.Find("DailyWheel(Clone)/Main/DailyIntroduce/Values/Total").GetComponent<JumpText>().endValue;
        Assert.Equal((20000 + bonus) * 2, shown);
        long before = GameData.Instance.Coins;
        Play.Click("DailyWheel(Clone)/Main/DailyIntroduce/Collect");
        StandIn.RunSeconds(8);
        // Collecting drops a pile of 20 animated coins and credits exactly the shown total.
        // Afterwards another daily collect is refused and the wheel is closed.
        Assert.Equal(20, Play.Find("FloatingOverlayCanvas/CollectPileCoins/Pile/Coins").GetComponentsInChildren<Animator>().Length);
        Assert.Equal(before + shown, GameData.Instance.Coins);
        Assert.False(GameData.Instance.CanCollectDailyBonus());
        Assert.Null(GameObject.Find("DailyWheel(Clone)"));
    }

    [Fact]
    public void TopBarFollowsCoinsAndLevelAndShowsTheLevelTip()
    {
        if (App.Start(this)) return;
        Play.EnterLobby();
        GameContext.Instance.UpdateCoins(12345);
        // The balance label's target value follows GameData.Coins after UpdateCoins(12345).
        Assert.Equal(GameData.Instance.Coins, GameObject.Find("SlotGameUICanvas/GameTop/Coins/Balance").GetComponent<JumpText>().endValue);
        Play.Click("SlotGameUICanvas/GameTop/Level/LevelButton");
        Assert.Equal("Next Level", Play.TextAt("SlotGameUICanvas/LevelTip/Tip_Level_Information(Clone)/Title"));
        // UpdateLevel(100000) on a fresh player leads the top bar to LEVEL 2.
        GameData.Instance.UpdateLevel(100000);
        Assert.Equal("LEVEL 2", Play.TextAt("SlotGameUICanvas/GameTop/Level/LevelText"));
    }

    [Fact]
    public void ChoosingASlotAndBetGoesToTheSlotWithThatBet()
    {
        if (App.Start(this)) return;
        Play.EnterLobby();
        Play.Click("GameCanvas/SlotList/ContentViewport/ContentParent/Content/Leprechaun");
        StandIn.RunSeconds(1);
        Transform bets = GameObject.Find("SlotGameMenus/SelectSlotBet/Contents/Mid/BetList").transform;
        Assert.Equal("Leprechaun's Treasure", Play.TextAt("SlotGameMenus/SelectSlotBet/Contents/Mid/Name"));
        // Bet rows: the first is locked until level 5, the second plays 4,800 and the third 2,400.
        // Invoking the second loads LoadSlot with Leprechaun and a shared payline total of 4,800.
        Assert.Equal("LV5", bets.GetChild(0).Find("Lock/Level").GetComponent<Text>().text);
        Assert.Equal("PLAY 4,800", bets.GetChild(1).Find("Bet").GetComponent<Text>().text);
        Assert.Equal("PLAY 2,400", bets.GetChild(2).Find("Bet").GetComponent<Text>().text);
        bets.GetChild(1).GetComponent<Button>().onClick.Invoke();
        Assert.True(Play.InScene("LoadSlot", 1));
        Assert.Equal(SlotsGameType.Leprechaun, GameContext.Instance.slotToLoad.slotGameType);
        Assert.Equal(4800, PaylineBet.GetSharedPaylineBet().Total);
    }

    [Fact]
    public void ARichPlayerIsRecommendedNoBetAboveTheLevelsCap()
    {
        if (App.Start(this)) return;
        // With 100,000,000 coins the offered rows are the same as for a new player, so the level
        // cap, not the balance, bounds the bets.
        GameData.Instance.Coins = 100000000;
        Play.EnterLobby();
        Play.Click("GameCanvas/SlotList/ContentViewport/ContentParent/Content/Leprechaun");
        StandIn.RunSeconds(1);
        Transform bets = GameObject.Find("SlotGameMenus/SelectSlotBet/Contents/Mid/BetList").transform;
        Assert.Equal("LV5", bets.GetChild(0).Find("Lock/Level").GetComponent<Text>().text);
        Assert.Equal("PLAY 4,800", bets.GetChild(1).Find("Bet").GetComponent<Text>().text);
    }
}
