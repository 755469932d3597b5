using System;
using System.Linq;
using AccessAdsSdk;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Purchasing;
using VeldaTix.Framework;
using Xunit;

public class ShopTests
{
    // The launch promotion was seen two hours ago: none pops now.
    static void NoLaunchPromotion()
    {
        // Two hours back is outside the promotion's window: the launch-promotion test shows that 9
        // minutes back pops and 11 minutes back does not.
        PersistenceData.SetDate(ExpiresTime.key_expires_time, DateTime.Now.AddHours(-2));
        // The launch-promotion test makes the same call before it sets its own date.
        GameData.Instance.UpdateCollectDailyBonusTime();
    }

    [Fact]
    public void ClosingTheStoreOffersThePromotionAndAnUnpaidPurchaseCreditsNothing()
    {
        if (App.Start(this)) return;
        NoLaunchPromotion();
        Play.EnterLobby();
        Play.Click("SlotGameUICanvas/GameTop/Coins/Buy");
        StandIn.RunSeconds(1);
        // The store's packs are children Items/0, Items/1 and on, each showing its coin count with
        // thousands separators.
        Assert.Equal("250,000,000", Play.TextAt("MallBuyCoins(Clone)/Items/0/Coins"));
        // Closing the store without buying replaces it with the 0d99 promotion.
        Play.Click("MallBuyCoins(Clone)/Close");
        StandIn.RunSeconds(1);
        Assert.Null(GameObject.Find("MallBuyCoins(Clone)"));
        Assert.NotNull(GameObject.Find("MallPromotion_0d99(Clone)"));
        Play.Click("SlotGameUICanvas/GameTop/Coins/Buy");
        StandIn.RunSeconds(1);
        // StandInBilling.succeedPurchases is not set here, so the product is asked for but never
        // completed: coins stay at the starting 1,000,000, NoAds stays off and the store stays
        // open.
        Play.Click("MallBuyCoins(Clone)/Items/5/BuyBtn");
        StandIn.RunSeconds(1);
        Assert.Equal(1000000, GameData.Instance.Coins);
        Assert.False(GameData.Instance.NoAds);
        Assert.Contains("com.slot.jackpot.bonus.chips2", StandInBilling.purchasesAsked);
        Assert.NotNull(GameObject.Find("MallBuyCoins(Clone)"));
        // The buy click is reported on its own, whether or not the purchase completes.
        Assert.Contains("design|Purchase:Normal_ClickBuy:Show", GameAnalytics.events);
    }

    [Fact]
    public void PaidPurchaseCreditsCoinsWithTheVipAdditionAndReportsFailedValidation()
    {
        if (App.Start(this)) return;
        NoLaunchPromotion();
        GameData.Instance.VipPoint = 2000;
        Play.EnterLobby();
        // Set before the buy click so that this purchase completes.
        StandInBilling.succeedPurchases = true;
        Play.Click("SlotGameUICanvas/GameTop/Coins/Buy");
        StandIn.RunSeconds(1);
        // With 2000 VIP points item 5 shows 1,100,000 coins, and that shown amount is what gets
        // credited.
        Assert.Equal("1,100,000", Play.TextAt("MallBuyCoins(Clone)/Items/5/Coins"));
        Play.Click("MallBuyCoins(Clone)/Items/5/BuyBtn");
        StandIn.RunSeconds(2);
        Assert.Equal(1000000 + 1100000, GameData.Instance.Coins);
        // The purchase also adds 400 VIP points, taking 2000 to 2400.
        Assert.Equal(2400, GameData.Instance.VipPoint);
        // A completed purchase turns NoAds on and closes the store without the promotion that
        // closing it by hand brings.
        Assert.True(GameData.Instance.NoAds);
        Assert.Null(GameObject.Find("MallBuyCoins(Clone)"));
        Assert.Null(GameObject.Find("MallPromotion_0d99(Clone)"));
        // Receipt validation is reported as failed and no business event is sent, yet the coins
        // are still credited.
        Assert.Contains("design|Validation:com.slot.jackpot.bonus.chips2:NO", GameAnalytics.events);
        Assert.DoesNotContain(GameAnalytics.events, e => e.StartsWith("business|"));
    }

    [Fact]
    public void LaunchPromotionPopsInItsWindowAndRerollsAfterThreeHours()
    {
        if (App.Start(this)) return;
        // This test does not call NoLaunchPromotion, so the stored expiry date below decides
        // whether a promotion pops.
        GameData.Instance.UpdateCollectDailyBonusTime();
        // Four hours back is past the three-hour reroll, so entering the lobby pops a promotion
        // and restarts the expiry time at now.
        PersistenceData.SetDate(ExpiresTime.key_expires_time, DateTime.Now.AddHours(-4));
        Play.EnterLobby();
        // Any one of the three promotions may pop, so the test accepts whichever is found.
        GameObject promotion = GameObject.Find("MallPromotion_1d99(Clone)") ?? GameObject.Find("MallPromotion_4d99(Clone)") ?? GameObject.Find("MallPromotion_8d99(Clone)");
        Assert.NotNull(promotion);
        // The countdown starts just under ten minutes.
        Assert.StartsWith("00:09:", promotion.transform.Find("Center/CountDown/Text").GetComponent<UnityEngine.UI.Text>().text);
        // The last expiry time was reset within the last minute, by the pop.
        Assert.True((DateTime.Now - new ExpiresTime().GetLastExpiresTime()).TotalMinutes < 1);

        var expires = new ExpiresTime();
        // NeedPopExpiresStore reads the stored time on each call: 11 minutes back is outside the
        // ten-minute window.
        PersistenceData.SetDate(ExpiresTime.key_expires_time, DateTime.Now.AddMinutes(-11));
        Assert.False(expires.NeedPopExpiresStore());
        // Nine minutes back is still inside the window.
        PersistenceData.SetDate(ExpiresTime.key_expires_time, DateTime.Now.AddMinutes(-9));
        Assert.True(expires.NeedPopExpiresStore());
    }

    [Fact]
    public void SmallPackOnLeavingOffersThreePacksAndMoreOpensTheStore()
    {
        if (App.Start(this)) return;
        NoLaunchPromotion();
        Play.EnterLobby();
        // Going home from the lobby shows the small pack instead of leaving at once.
        UIHandlers.Instance.OnBackHome();
        StandIn.RunSeconds(1);
        Assert.Equal("500,000", Play.TextAt("SmallPackCoins(Clone)/Items/0/Coins"));
        Assert.Equal("4,500,000", Play.TextAt("SmallPackCoins(Clone)/Items/2/Coins"));
        // More opens the full store on top while the small pack stays open.
        Play.Click("SmallPackCoins(Clone)/More");
        StandIn.RunSeconds(1);
        Assert.NotNull(GameObject.Find("MallBuyCoins(Clone)"));
        // Only closing the small pack goes on, to LoadLobby within two seconds.
        Play.Click("SmallPackCoins(Clone)/Close");
        Assert.True(Play.InScene("LoadLobby", 2));
    }

    [Fact]
    public void InterstitialsAskOnlyPlayersWithoutPurchaseAfterThreeDaysAndTheLobbyButtonGoesOnWithout()
    {
        if (App.Start(this)) return;
        // Before the first launch date is moved back, no interstitial is wanted.
        Assert.False(GameAds.SharedAds.NeedPop);
        GameData.Instance.NoAds = true;
        // Four days back passes the three-day threshold; from here NeedPop follows NoAds alone.
        PersistenceData.SetDate("key_first_launch_time", DateTime.Now.AddDays(-4));
        Assert.False(GameAds.SharedAds.NeedPop);
        GameData.Instance.NoAds = false;
        Assert.True(GameAds.SharedAds.NeedPop);
        Play.EnterSlot<slot.Leprechaun.LeprechaunScrop>(EvdeNor.SlotsGameType.Leprechaun);
        // The lobby button reaches LoadLobby within a second and then Lobby, so the interstitial
        // it asks for does not hold it up.
        Play.Click("SlotGameUICanvas/GameTop/Lobby");
        Assert.True(Play.InScene("LoadLobby", 1));
        Assert.True(Play.InScene("Lobby", 10));
    }

    [Fact]
    public void AnalyticsReceiveTheGamesEvents()
    {
        if (App.Start(this)) return;
        // 61 minutes since the last hourly collect makes the time bonus collectable.
        GameData.Instance.SetLastCollectTimeBonusDateTime(DateTime.Now.AddMinutes(-61));
        NoLaunchPromotion();
        Play.EnterLobby();
        Play.Click("SlotGameUICanvas/TimeBonus/Image/Collect");
        StandIn.RunSeconds(6);
        Assert.Contains("design|EnterApp:From:Desktop", GameAnalytics.events);
        // The hourly reward of 5000 is reported with its amount.
        Assert.Contains("design|Reward:Hourly|5000", GameAnalytics.events);
        // At least one event beginning with "dimension" is sent.
        Assert.Contains(GameAnalytics.events, e => e.StartsWith("dimension"));
    }

    [Fact]
    public void ABigEnoughWinOffersTheSmallPackAndPaysTheWinWhenItCloses()
    {
        if (App.Start(this)) return;
        Play.EnterSlot<slot.Leprechaun.LeprechaunScrop>(EvdeNor.SlotsGameType.Leprechaun);
        long coins = GameData.Instance.Coins;
        // EnterSlot pinned the RTP strategy, so seed 249 always gives this win, big enough for the
        // small pack.
        Play.SpinSeeded(249);
        Assert.True(StandIn.RunUntil(() => GameObject.Find("SmallPackCoins(Clone)") != null, 8));
        // The 4800 bet is taken, but the win is not paid while the pack is open.
        Assert.Equal(coins - 4800, GameData.Instance.Coins);
        Play.Click("SmallPackCoins(Clone)/Close");
        StandIn.RunSeconds(3);
        // After closing, the win paid is at least 20 times the 4800 bet.
        Assert.True(GameData.Instance.Coins - coins + 4800 >= 20 * 4800);
    }

    [Fact]
    public void AStrategyOfTwoWinActionsOffersOnePackAndPaysTheWinOnce()
    {
        if (App.Start(this)) return;
        // Written before booting: on spin_winning with a condition value of 20 under GE, the one
        // sub-situation lists the small pack twice.
        System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "realisation_strategy.json"),
            "{\"strategies\":[{\"occasions\":[{\"occasion\":\"spin_winning\",\"situations\":[{\"conditions\":[{\"value\":20,\"relation\":\"GE\"}]," +
            "\"sub_situations\":[{\"actions\":[{\"content\":\"small_pack_coins\"},{\"content\":\"small_pack_coins\"}]}]}]}]}]}");
        Play.EnterSlot<slot.Leprechaun.LeprechaunScrop>(EvdeNor.SlotsGameType.Leprechaun);
        long coins = GameData.Instance.Coins;
        Play.SpinSeeded(249);
        Assert.True(StandIn.RunUntil(() => GameObject.Find("SmallPackCoins(Clone)") != null, 8));
        Play.Click("SmallPackCoins(Clone)/Close");
        StandIn.RunSeconds(3);
        // Only one pack is shown, and closing it leaves none.
        Assert.Null(GameObject.Find("SmallPackCoins(Clone)"));
        // Seed 249's win of 118800 is credited once, not once per action.
        Assert.Equal(coins - 4800 + 118800, GameData.Instance.Coins);
    }
}
