/*
 * Decides, for the exit_slot and spin_winning occasions, whether the selected realisation strategy
 * asks for an action, and dispatches those actions to the UI callbacks registered on the Show
 * delegate fields. A check finds the named occasion in RealisationController's selected strategy
 * and takes the first situation whose conditions all hold. It then takes the first of that
 * situation's sub-situations whose conditions all hold and stores it in Matched_Sub_situation.
 * handleAction, called afterwards with an action index, reads that stored sub-situation. payRatio
 * is shared state, set only by the spin-win check and read by pay_ratio conditions.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class SlotActionController : MonoBehaviour
{
    public delegate void SlotActionDelegate();

    public RealisationSubSituation Matched_Sub_situation;
    private static SlotActionController mIns = null;

    public string matchConditionString;
    private int payRatio;

    private const string OccasionExitSlot = "exit_slot";
    private const string OccasionSpinWinning = "spin_winning";
    private const string ConditionPayRatio = "pay_ratio";
    private const string ConditionPaidUser = "paid_user";
    private const string ConditionRegion = "region";
    private const string ConditionDayAfterInstall = "days_after_install";
    private const string RelationGE = "GE";
    private const string RelationLT = "LT";
    private const string ActionTypeShow = "show";
    private const string ActionTypeShowIfPreviousClose = "show_if_previous_close";
    private const string ActionContentSmallMultiplierWheel = "small_multiplier_wheel";
    private const string ActionContentInterstitialAD = "charboost_interstitialAD";
    private const string ActionContentHighMultiplierWheel = "high_multiplier_wheel";
    private const string ActionContentCharboostRewardAD = "charboost_rewardAD";
    private const string ActionContentSmallPackCoins = "small_pack_coins";

    /// <summary>
    /// Each handler receives the action index and the continuation to run next; the two wheel
    /// handlers also get the win amount.
    /// </summary>
    public Action<int, Action, int> ShowHighMulWheelAction;
    public Action<int, Action, int> ShowSmallMulWheelAction;
    public Action<int, Action> ShowSmallPackCoinAction;
    public Action<int, Action> ShowRewardADAction;
    public Action<int, Action> ShowInterstitialADAction;

    public static SlotActionController Instance
    {
        get
        {
            if (mIns == null)
            {
                var singletionRoot = GameObject.Find("MonoSingletionRoot");
                mIns = singletionRoot.AddComponent<SlotActionController>();
            }
            return mIns;
        }
    }

    /// <summary>
    /// Stores the pay ratio first, since pay_ratio conditions compare against this field.
    /// </summary>
    public bool IfSpinWinActionNeedPerfrom(int payratio)
    {
        payRatio = payratio;
        return checkShouldPerfromActionForOccasion(OccasionSpinWinning);
    }

    /// <summary>
    /// payRatio keeps whatever the last spin-win check stored, so pay_ratio conditions under
    /// exit_slot compare against that value.
    /// </summary>
    public bool IfExitSlotActionNeedPerfrom()
    {
        return checkShouldPerfromActionForOccasion(OccasionExitSlot);
    }

    private bool checkShouldPerfromActionForOccasion(string occasionName)
    {
        // Reset on each check so it lists only the current situation's conditions.
        matchConditionString = string.Empty;
        var tempOccasion = findOccasionByName(occasionName);
        if (tempOccasion == null)
        {
            return false;
        }

        RealisationSituation tempSituation = null;
        // Situations are tried in configuration order and the first match wins; a situation with
        // no conditions matches as soon as it is reached.
        for (var i = 0; i < tempOccasion.situations.Length; i++)
        {
            if (MatchSituationConditions(tempOccasion.situations[i]))
            {
                tempSituation = tempOccasion.situations[i];
                break;
            }
        }

        if (tempSituation == null)
        {
            return false;
        }

        if (tempSituation.conditions != null)
        {
            for (var i = 0; i < tempSituation.conditions.Length; i++)
            {
                // Conditions with an empty value, such as region lists held in valueArray, are
                // left out. Example output: pay_ratio GE 10, days_after_install LT 3.
                if (tempSituation.conditions[i].value != null && tempSituation.conditions[i].value != string.Empty)
                {
                    matchConditionString += matchConditionString.Length > 0 ? ", " : string.Empty;
                    matchConditionString += tempSituation.conditions[i].parament;
                    matchConditionString += " ";
                    matchConditionString += tempSituation.conditions[i].relation;
                    matchConditionString += " ";
                    matchConditionString += tempSituation.conditions[i].value;
                }
            }
        }

        RealisationSubSituation tempSubSituation = null;
        // Sub-situations are also tried in order, and the first match wins.
        for (var i = 0; i < tempSituation.sub_situations.Length; i++)
        {
            if (MatchSubSituationConditions(tempSituation.sub_situations[i]))
            {
                tempSubSituation = tempSituation.sub_situations[i];
                break;
            }
        }

        if (tempSubSituation == null)
        {
            return false;
        }
        Matched_Sub_situation = tempSubSituation;
        return true;
    }

    /// <summary>
    /// Exact, case-sensitive match on the occasion name; returns null when the strategy has no such
    /// occasion.
    /// </summary>
    private RealisationOccasion findOccasionByName(string occastionName)
    {
        for (var i = 0; i < RealisationController.Instance.selectedStrategie.occasions.Length; i++)
        {
            if (string.Equals(RealisationController.Instance.selectedStrategie.occasions[i].occasion, occastionName))
            {
                return RealisationController.Instance.selectedStrategie.occasions[i];
            }
        }
        return null;
    }

    /// <summary>
    /// All conditions must hold; a null condition list counts as a match.
    /// </summary>
    private bool MatchSubSituationConditions(RealisationSubSituation subSituation)
    {
        if (subSituation.conditions != null)
        {
            for (var i = 0; i < subSituation.conditions.Length; i++)
            {
                if (!MatchCondition(subSituation.conditions[i]))
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// All conditions must hold; a null condition list counts as a match.
    /// </summary>
    private bool MatchSituationConditions(RealisationSituation situation)
    {
        if (situation.conditions != null)
        {
            for (var i = 0; i < situation.conditions.Length; i++)
            {
                if (!MatchCondition(situation.conditions[i]))
                {
                    return false;
                }
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// A parameter name not listed here makes the condition fail, and with it the whole situation
    /// or sub-situation.
    /// </summary>
    private bool MatchCondition(RealisationCondition condition)
    {
        if (string.Equals(condition.parament, ConditionPayRatio))
        {
            return MatchConditionPayRatio(condition);
        }
        if (string.Equals(condition.parament, ConditionPaidUser))
        {
            return MatchConditionPaidUser(condition);
        }
        if (string.Equals(condition.parament, ConditionRegion))
        {
            return MatchConditionRegion(condition);
        }
        if (string.Equals(condition.parament, ConditionDayAfterInstall))
        {
            return MatchConditionInstallDays(condition);
        }
        return false;
    }

    /// <summary>
    /// GE holds when the current ratio is at least the value, and LT when it is below. With value
    /// 10, a ratio of 12 passes GE and fails LT. Any other relation fails.
    /// </summary>
    private bool MatchConditionPayRatio(RealisationCondition condition)
    {
        var payRatioValue = int.Parse(condition.value);
        if (string.Equals(condition.relation, RelationGE))
        {
            return payRatioValue <= payRatio;
        }
        if (string.Equals(condition.relation, RelationLT))
        {
            return payRatioValue > payRatio;
        }
        return false;
    }

    private bool MatchConditionRegion(RealisationCondition condition)
    {
        if (condition.valueArray == null)
        {
            return false;
        }

        for (var i = 0; i < condition.valueArray.Length; i++)
        {
            // Without a stored countryCode the player counts as CN. Only the configured entries
            // are upper-cased; the stored code is compared as stored.
            var countryCodeString = "CN";
            if (PlayerPrefs.HasKey("countryCode"))
            {
                countryCodeString = PlayerPrefs.GetString("countryCode", "CN");
            }

            if (string.Equals(condition.valueArray[i].ToUpper(), countryCodeString))
            {
                return true;
            }
        }
        return false;
    }

    private bool MatchConditionPaidUser(RealisationCondition condition)
    {

        // The value is compared case-insensitively to true or false; a player with at least one
        // recorded purchase counts as paid.
        if (string.Equals(condition.value.ToLower(), "true"))
        {
            return MonoSingletion<PlayerData>.Instance.IAPCount > 0;
        }
        if (string.Equals(condition.value.ToLower(), "false"))
        {
            return MonoSingletion<PlayerData>.Instance.IAPCount <= 0;
        }

        return false;
    }

    private bool MatchConditionInstallDays(RealisationCondition condition)
    {
        // Uses whole days since first launch: with value 3, day 3 passes GE and fails LT.
        var daysAfterInstall = MonoSingletion<PlayerData>.Instance.LaunchDaysCnt;
        var daysLimit = int.Parse(condition.value);

        if (string.Equals(condition.relation, RelationGE))
        {
            return daysAfterInstall >= daysLimit;
        }
        if (string.Equals(condition.relation, RelationLT))
        {
            return daysAfterInstall < daysLimit;
        }
        return false;
    }

    /// <summary>
    /// Runs the action at actionIndex of the matched sub-situation. With no stored match it returns
    /// without calling actionToDo. With no actions, an index past the end or an unknown content,
    /// actionToDo runs directly. Wheel, coin pack and ad contents are passed to their handler
    /// together with actionToDo.
    /// </summary>
    public void handleAction(int actionIndex, Action actionToDo, int WinMoney = 0)
    {
        if (Matched_Sub_situation == null)
        {
            return;
        }

        if (Matched_Sub_situation.actions == null)
        {
            actionToDo();
            return;
        }

        if (actionIndex >= Matched_Sub_situation.actions.Length)
        {
            actionToDo();
            return;
        }

        if (string.Equals(Matched_Sub_situation.actions[actionIndex].content, ActionContentHighMultiplierWheel))
        {
            handleHighMulWheelAction(actionIndex, actionToDo, WinMoney);
        }
        else if (string.Equals(Matched_Sub_situation.actions[actionIndex].content, ActionContentSmallMultiplierWheel))
        {
            handleSmallMulWheelAction(actionIndex, actionToDo, WinMoney);
        }
        else if (string.Equals(Matched_Sub_situation.actions[actionIndex].content, ActionContentSmallPackCoins))
        {
            handleSmallPackCoinsAction(actionIndex, actionToDo);
        }
        else if (string.Equals(Matched_Sub_situation.actions[actionIndex].content, ActionContentCharboostRewardAD))
        {
            handleRewardADAction(actionIndex, actionToDo);
        }
        else if (string.Equals(Matched_Sub_situation.actions[actionIndex].content, ActionContentInterstitialAD))
        {
            handleInterstitialADAction(actionIndex, actionToDo);
        }
        else
        {
            actionToDo();
        }
    }

    /// <summary>
    /// Like the other handle methods below, this does nothing when no handler is registered, and
    /// actionToDo is then not run here.
    /// </summary>
    private void handleHighMulWheelAction(int actionIndex, Action actionToDo, int WinMoney = 0)
    {
        if (ShowHighMulWheelAction != null)
        {
            ShowHighMulWheelAction(actionIndex, actionToDo, WinMoney);
        }
    }

    private void handleSmallMulWheelAction(int actionIndex, Action actionToDo, int WinMoney = 0)
    {
        if (ShowSmallMulWheelAction != null)
        {
            ShowSmallMulWheelAction(actionIndex, actionToDo, WinMoney);
        }
    }

    private void handleSmallPackCoinsAction(int actionIndex, Action actionToDo)
    {
        if (ShowSmallPackCoinAction != null)
        {
            ShowSmallPackCoinAction(actionIndex, actionToDo);
        }
    }

    private void handleRewardADAction(int actionIndex, Action actionToDo)
    {
        if (ShowRewardADAction != null)
        {
            ShowRewardADAction(actionIndex, actionToDo);
        }
    }

    private void handleInterstitialADAction(int actionIndex, Action actionToDo)
    {
        if (ShowInterstitialADAction != null)
        {
            ShowInterstitialADAction(actionIndex, actionToDo);
        }
    }

}
