/*
 * Static helpers that turn gameplay, store and settings actions into GameAnalytics events, so
 * callers pass raw values and never build event names themselves. Coin movements go out as
 * resource events in a "Coins" currency: Sink for wagers, and Source for wins, jackpots, rewards
 * and purchases. Most methods also send a design event whose colon-separated name encodes the
 * context. Several reports put a raw number into a coarse band, use that band in the event name
 * and send the exact number as the event value. The class keeps no state, so its methods can be
 * called in any order.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class StasticsReporter : Object
{
    /// <summary>
    /// Passes the value straight to custom dimension 01; the setters for dimensions 02 and 03 below
    /// work the same way.
    /// </summary>
    public static void setDimension_1(string demensionValue)
    {
        GameAnalytics.SetCustomDimension01(demensionValue);
    }

    public static void setDimension_2(string demensionValue)
    {
        GameAnalytics.SetCustomDimension02(demensionValue);
    }

    public static void setDimension_3(string demensionValue)
    {
        GameAnalytics.SetCustomDimension03(demensionValue);
    }

    /// <summary>
    /// Called when a paid spin starts. The bet leaves the player's coins as a Sink resource event
    /// with item type Wager. Two per-slot design events then record whether the spin was automatic
    /// (1 or 0) and the bet size.
    /// </summary>
    public static void reportBoughtSpinBegin(int totalBet, string slotID, bool autoSpin)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coins", totalBet, "Wager", slotID);
        GameAnalytics.NewDesignEvent("AutoSpin:" + slotID, autoSpin ? 1 : 0);
        GameAnalytics.NewDesignEvent("SpinBet:" + slotID, totalBet);
    }

    public static void reportQuicklyEnd(string slotID, bool yes)
    {
        // Sends 1 or 0 under a per-slot QuicklyEnd event name.
        GameAnalytics.NewDesignEvent(string.Format("QuicklyEnd:{0}", slotID), yes ? 1 : 0);
    }

    public static void reportBoughtSpinEnd(string slotID, long totalWin, long totalBet)
    {
        // The win is recorded as a Coins Source first. The design event below then sorts the spin
        // into one of six win-to-bet bands in its name, while its value stays the exact win.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", totalWin, "Win", slotID);

        // Unknown is only a starting value, because the else-if chain below always ends in an else
        // that overwrites it.
        string winLevel = "Unknown";
        // The cast to double keeps fractions. A win of 250 on a bet of 100 gives 2.5, which fails
        // the <=0 and <=1 tests and lands in 1<Win<=3, so the event sent is Win:1<Win<=3:<slotID>.
        double ratio = (double) totalWin/totalBet;
        if (ratio <= 0)
        {
            winLevel = "Win==0";
        }
        else if (ratio <= 1)
        {
            winLevel = "0<Win<=1";
        }
        else if (ratio <= 3)
        {
            winLevel = "1<Win<=3";
        }
        else if (ratio <= 5)
        {
            winLevel = "3<Win<=5";
        }
        else if (ratio <= 10)
        {
            winLevel = "5<Win<=10";
        }
        else
        {
            winLevel = "Win>10";
        }
        GameAnalytics.NewDesignEvent("Win:" + winLevel + ":" + slotID, totalWin);
    }

    public static void reportEnterGame(string from)
    {
        GameAnalytics.NewDesignEvent("EnterApp:From:" + from);
    }

    public static void reportEnterSlot(string slotID)
    {
        GameAnalytics.NewDesignEvent("Enter:" + slotID);
    }

    public static void reportExitSlot(string slotID, int duration, int betCnt, long currentBalance)
    {
        // Duration and bet count are logged as Source resource events under their own currency
        // names, keyed by slot and kept apart from coins.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "GameDuration", duration, "GameDuration", slotID);
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "BetCnt", betCnt, "BetCnt", slotID);
        GameAnalytics.NewDesignEvent("GameDuration:" + slotID, duration);
        GameAnalytics.NewDesignEvent("ExitBalance", currentBalance);

        // Puts the balance under the largest power of ten it strictly exceeds, from 10 up to
        // 100,000,000. For example, 45,000 becomes 10000 and exactly 100 becomes 10. Anything at
        // or below 10, negatives included, stays 0.
        int currentBalanceLevel = 0;
        if (currentBalance > 100000000)
        {
            currentBalanceLevel = 100000000;
        }
        else if (currentBalance > 10000000)
        {
            currentBalanceLevel = 10000000;
        }
        else if (currentBalance > 1000000)
        {
            currentBalanceLevel = 1000000;
        }
        else if (currentBalance > 100000)
        {
            currentBalanceLevel = 100000;
        }
        else if (currentBalance > 10000)
        {
            currentBalanceLevel = 10000;
        }
        else if (currentBalance > 1000)
        {
            currentBalanceLevel = 1000;
        }
        else if (currentBalance > 100)
        {
            currentBalanceLevel = 100;
        }
        else if (currentBalance > 10)
        {
            currentBalanceLevel = 10;
        }
        // The band goes into the event name and the exact balance into the value.
        GameAnalytics.NewDesignEvent("ExitBalance_2:" + currentBalanceLevel.ToString(), currentBalance);
    }

    public static void reportJackpot(string slotID, string jackpotID, int amount)
    {
        // A jackpot win counts as a Coins Source with item type Jackpot, and its design event
        // names both the slot and the jackpot.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", amount, "Jackpot", slotID);
        GameAnalytics.NewDesignEvent("Jackpot:" + slotID + ":" + jackpotID, amount);
    }

    public static void reportReward(string rewardType, int amount)
    {
        // rewardType is both the resource item id and the suffix of the design event;
        // GameContext.RewardLevelUp passes the LevelUp enum name.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", amount, "Reward", rewardType);
        GameAnalytics.NewDesignEvent("Reward:" + rewardType, amount);
    }

    public static void reportLevelUp()
    {
        GameAnalytics.NewDesignEvent("Levelup");
        // Each level-up adds one unit of a Level currency, so summing Level sources counts
        // level-ups.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Level", 1, "Level", "Level");
    }

    /// <summary>
    /// Sends one design event per player attribute, each named
    /// FirstActivelyOpenStore:&lt;attribute&gt;:&lt;band&gt; with the raw figure as its value, plus
    /// a value-less Paid:YES or Paid:NO event. Each attribute uses its own bands.
    /// </summary>
    public static void reportFirstActivelyOpenStore(int balance, int installDay, int spinCnt, int level, int visitSlot,
        bool purchased)
    {
        // Uses the same power-of-ten bands as reportExitSlot but goes one step higher, to
        // 1,000,000,000, which is the largest power of ten an int balance can exceed.
        int currentBalanceLevel = 0;
        if (balance > 1000000000)
        {
            currentBalanceLevel = 1000000000;
        }
        else if (balance > 100000000)
        {
            currentBalanceLevel = 100000000;
        }
        else if (balance > 10000000)
        {
            currentBalanceLevel = 10000000;
        }
        else if (balance > 1000000)
        {
            currentBalanceLevel = 1000000;
        }
        else if (balance > 100000)
        {
            currentBalanceLevel = 100000;
        }
        else if (balance > 10000)
        {
            currentBalanceLevel = 10000;
        }
        else if (balance > 1000)
        {
            currentBalanceLevel = 1000;
        }
        else if (balance > 100)
        {
            currentBalanceLevel = 100;
        }
        else if (balance > 10)
        {
            currentBalanceLevel = 10;
        }
        GameAnalytics.NewDesignEvent(string.Format("FirstActivelyOpenStore:Balance:{0}", currentBalanceLevel), balance);

        // Install days up to 30 keep their own label and 31 or more share "30+", so 45 sends
        // FirstActivelyOpenStore:InstallDay:30+ with value 45.
        GameAnalytics.NewDesignEvent(
            string.Format("FirstActivelyOpenStore:InstallDay:{0}", installDay > 30 ? "30+" : installDay.ToString()),
            installDay);

        // The same variable is reused for the spin band. The thresholds are 10, 50, 100, 200, 500,
        // 800, 1000, 2000, 5000 and 10000, and a count must strictly exceed one to reach it: 600
        // spins gives 500, and 10 or fewer give 0.
        currentBalanceLevel = 0;
        if (spinCnt > 10000)
        {
            currentBalanceLevel = 10000;
        }
        else if (spinCnt > 5000)
        {
            currentBalanceLevel = 5000;
        }
        else if (spinCnt > 2000)
        {
            currentBalanceLevel = 2000;
        }
        else if (spinCnt > 1000)
        {
            currentBalanceLevel = 1000;
        }
        else if (spinCnt > 800)
        {
            currentBalanceLevel = 800;
        }
        else if (spinCnt > 500)
        {
            currentBalanceLevel = 500;
        }
        else if (spinCnt > 200)
        {
            currentBalanceLevel = 200;
        }
        else if (spinCnt > 100)
        {
            currentBalanceLevel = 100;
        }
        else if (spinCnt > 50)
        {
            currentBalanceLevel = 50;
        }
        else if (spinCnt > 10)
        {
            currentBalanceLevel = 10;
        }
        GameAnalytics.NewDesignEvent(string.Format("FirstActivelyOpenStore:SpinCnt:{0}", currentBalanceLevel), spinCnt);

        currentBalanceLevel = 0;
        // Level bands go in steps of 10 up to 100, then in steps of 200 from 200 to 1000. For
        // example, 85 gives 80 and 350 gives 200.
        if (level > 1000)
        {
            currentBalanceLevel = 1000;
        }
        else if (level > 800)
        {
            currentBalanceLevel = 800;
        }
        else if (level > 600)
        {
            currentBalanceLevel = 600;
        }
        else if (level > 400)
        {
            currentBalanceLevel = 400;
        }
        else if (level > 200)
        {
            currentBalanceLevel = 200;
        }
        else if (level > 100)
        {
            currentBalanceLevel = 100;
        }
        else if (level > 90)
        {
            currentBalanceLevel = 90;
        }
        else if (level > 80)
        {
            currentBalanceLevel = 80;
        }
        else if (level > 70)
        {
            currentBalanceLevel = 70;
        }
        else if (level > 60)
        {
            currentBalanceLevel = 60;
        }
        else if (level > 50)
        {
            currentBalanceLevel = 50;
        }
        else if (level > 40)
        {
            currentBalanceLevel = 40;
        }
        else if (level > 30)
        {
            currentBalanceLevel = 30;
        }
        else if (level > 20)
        {
            currentBalanceLevel = 20;
        }
        else if (level > 10)
        {
            currentBalanceLevel = 10;
        }
        else
        {
            // Levels of 10 or below are not banded, so level 7 is sent under the name ending :7.
            currentBalanceLevel = level;
        }
        GameAnalytics.NewDesignEvent(string.Format("FirstActivelyOpenStore:Level:{0}", currentBalanceLevel), level);

        // The visit count is not banded, so each distinct count gets its own event name.
        GameAnalytics.NewDesignEvent(string.Format("FirstActivelyOpenStore:VisitSlotCnt:{0}", visitSlot), visitSlot);
        GameAnalytics.NewDesignEvent(string.Format("FirstActivelyOpenStore:Paid:{0}", purchased ? "YES" : "NO"));
    }

    public static void reportShowStore(string storeType)
    {
        // Show, Close and Click here, and Pay in the validated purchase report, share the
        // Purchase:<storeType> prefix, so one store's steps group under one name root.
        GameAnalytics.NewDesignEvent("Purchase:" + storeType + ":Show");
    }

    public static void reportCloseStore(string storeType)
    {
        GameAnalytics.NewDesignEvent("Purchase:" + storeType + ":Close");
    }

    public static void reportClickStoreItem(string storeType)
    {
        GameAnalytics.NewDesignEvent("Purchase:" + storeType + ":Click");
    }

    public static void reportPurchaseDoneAfterValidation(string currencyCode, int realCurrency, int virtualCurrency,
        string itemID, string storeType)
    {
        // Sends a business event in real currency, then three design events: the store's Pay step,
        // the item within that store and a store-item success tally. The coins granted are logged
        // by reportPurchaseDoneBeforeValidation, not here.
        GameAnalytics.NewBusinessEvent(currencyCode, realCurrency, "Coins", itemID, storeType);
        GameAnalytics.NewDesignEvent("Purchase:" + storeType + ":Pay");
        GameAnalytics.NewDesignEvent("Purchase:" + storeType + ":" + itemID);
        GameAnalytics.NewDesignEvent("PurchaseSucceed:" + storeType + "-" + itemID);
    }

    public static void reportPurchaseDoneBeforeValidation(string currencyCode, int realCurrency, int virtualCurrency,
        string itemID, string storeType)
    {
        // Logs the purchased coins as a Source resource event with item type Purchase, keyed by
        // store type.
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coins", virtualCurrency, "Purchase", storeType);
    }

    public static void reportPurchaseValidationResult(bool success, string itemID, string storeType)
    {
        // The first event tallies the validation outcome per item as YES or NO; the second counts
        // validations per store and item whatever the outcome.
        GameAnalytics.NewDesignEvent("Validation:" + itemID + ":" + (success ? "YES" : "NO"));
        GameAnalytics.NewDesignEvent("Validation:" + storeType + ":" + itemID);
    }

    public static void reportChangeSound(bool soundOn)
    {
        GameAnalytics.NewDesignEvent("Sound:" + (soundOn ? "On" : "Off"));
    }

    public static void reportMultiplierWheelL1Show(string multiplierWheelID)
    {
        // The multiplier wheel reports all build MultiplierWheel_<id>:<stage>:<action>. Stage L1
        // has the actions Show, SpinClick and Skip; stage L2 has Show, FreeSpin, Buy and Close.
        GameAnalytics.NewDesignEvent(string.Format("MultiplierWheel_{0}:L1:Show", multiplierWheelID));
    }

    public static void reportMultiplierWheelL1SpinClick(string multiplierWheelID)
    {
        GameAnalytics.NewDesignEvent(string.Format("MultiplierWheel_{0}:L1:SpinClick", multiplierWheelID));
    }

    public static void reportMultiplierWheelL1Skip(string multiplierWheelID)
    {
        GameAnalytics.NewDesignEvent(string.Format("MultiplierWheel_{0}:L1:Skip", multiplierWheelID));
    }

    public static void reportMultiplierWheelL2Show(string multiplierWheelID)
    {
        GameAnalytics.NewDesignEvent(string.Format("MultiplierWheel_{0}:L2:Show", multiplierWheelID));
    }

    public static void reportMultiplierWheelL2FreeSpin(string multiplierWheelID)
    {
        GameAnalytics.NewDesignEvent(string.Format("MultiplierWheel_{0}:L2:FreeSpin", multiplierWheelID));
    }

    public static void reportMultiplierWheelL2Buy(string multiplierWheelID)
    {
        GameAnalytics.NewDesignEvent(string.Format("MultiplierWheel_{0}:L2:Buy", multiplierWheelID));
    }

    public static void reportMultiplierWheelL2Close(string multiplierWheelID)
    {
        GameAnalytics.NewDesignEvent(string.Format("MultiplierWheel_{0}:L2:Close", multiplierWheelID));
    }
}
