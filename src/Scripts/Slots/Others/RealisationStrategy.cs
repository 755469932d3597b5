/*
 * Chooses in-game actions from a JSON strategy config. Setup picks one strategy at random, reports
 * its report value as an analytics dimension, and keeps the situation lists for the spin_winning
 * and exit_slot occasions. A lookup runs in two stages: first the situation whose pay-ratio
 * conditions all hold, then the first of its sub-situations whose paid_user, region and
 * days_after_install conditions all hold. That sub-situation's actions become StrategyAction
 * objects. ConditionComputer evaluates each comparison from its relation code, and
 * ProbabilityUtils gives a weighted random index.
 */
using System;
using VeldaTix.Framework;
using SimpleJSON;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;


namespace EvdeNor
{
    public class RealisationStrategy
    {

        // spin win
        JSONNode situationsWinSpin;

        // exit slot
        JSONNode situationsExitSlot;

        /// <summary>
        /// One getter serves both occasions; the constructor hands it this subMeet, so both share
        /// one instance.
        /// </summary>
        SpinWinActionGetter spinWin = new SpinWinActionGetter ();
        MeetSubConditions subMeet = new MeetSubConditions ();


        public RealisationStrategy()
        {
            this.spinWin.subMeet = this.subMeet;
        }

        /// <summary>
        /// Must run before either Get method, since both read the situation fields it fills.
        /// </summary>
        public void Setup(string jsonStr)
        {
            var root = JSON.Parse(jsonStr);
            var strategys = root["strategies"].AsArray;
            // Each strategy has equal odds, and the choice is drawn again on every Setup call.
            var chosenStrategy = strategys[Random.Range(0, strategys.Count)];
            // setup dimesion or other parameter
            AccessStasticsSdk.ReportDimension(chosenStrategy["report"]);

            var occasions = chosenStrategy["occasions"].AsArray;
            // Occasions with other names are ignored, and a repeated name keeps the last one seen.
            for (int i = 0; i < occasions.Count; i++)
            {
                JSONNode occasion = occasions[i];
                string occasionName = occasion["occasion"].Value;
                var situations = occasion["situations"];
                if ("spin_winning" == occasionName)
                    situationsWinSpin = situations;
                else if ("exit_slot" == occasionName)
                    situationsExitSlot = situations;
            }
        }

        /// <summary>
        /// Gives RegionInfo's Name for the current region, or us when it yields none; region
        /// conditions compare this string exactly.
        /// </summary>
        private string GetCurrentRegion()
        {
            var regionInfo = RegionInfo.CurrentRegion;
            if (regionInfo == null)
                return "us";
            return regionInfo.Name;
        }

        public StrategyAction[] GetSpinWinActions(
            long win,
            long bet)
        {
            // Float division, so a bet of 0 gives Infinity (or NaN when win is also 0) instead of
            // throwing; a win of 500 on a bet of 100 gives 5.
            float pay_ratio = (float)win / (float)bet;
            string region = GetCurrentRegion();
            return GetSpinWinActions(pay_ratio, GameData.Instance.PaidPlayer, region, GameData.Instance.ActiveDay);
        }

        /// <summary>
        /// Returns null when no situation matches; otherwise the actions of the first matching
        /// sub-situation, or null if that list is empty.
        /// </summary>
        public StrategyAction[] GetSpinWinActions(
            float pay_ratio,
            bool paid_user,
            string region,
            int days_after_install)
        {
            var occasion = spinWin.GetFirstMeetSituation(situationsWinSpin.AsArray, pay_ratio);
            if (occasion == null)
                return null;
            var subSituation = spinWin.GetFirstMeetSubSituation(occasion["sub_situations"].AsArray,
                paid_user, region, days_after_install);
            if (subSituation == null)
                return null;
            var actionsNode = subSituation["actions"].AsArray;
            return StrategyAction.ToArray(actionsNode);
        }

        public StrategyAction[] GetExitActions()
        {

            // Exit lookups feed a fixed pay ratio of 10, so exit situations are filtered by
            // comparing their conditions against 10 rather than against a real win.
            var occasion = spinWin.GetFirstMeetSituation(situationsExitSlot.AsArray, 10f);
            if (occasion == null)
                return null;
            string region = GetCurrentRegion();
            var subSituation = spinWin.GetFirstMeetSubSituation(occasion["sub_situations"].AsArray,
                                   GameData.Instance.PaidPlayer, region, GameData.Instance.ActiveDay);
            if (subSituation == null)
                return null;
            var actionsNode = subSituation["actions"].AsArray;
            return StrategyAction.ToArray(actionsNode);
        }

        class SpinWinActionGetter
        {
            public MeetSubConditions subMeet;

            /// <summary>
            /// Conditions are ANDed and the loop stops at the first false one. A sub-situation with
            /// no conditions matches at once, and an unrecognised parament leaves meet unchanged,
            /// so that condition passes.
            /// </summary>
            public JSONNode GetFirstMeetSubSituation(JSONArray sub_situations,
                bool paid_user, string region, int days_after_install)
            {
                for (int i = 0; i < sub_situations.Count; i++)
                {
                    var meet = true;
                    var sub_situation = sub_situations[i];
                    var conditions = sub_situation["conditions"];
                    for (int j = 0; j < conditions.Count; j++)
                    {
                        JSONNode condition = conditions[j];
                        var parament = condition["parament"];
                        if (parament == "paid_user")
                            meet = subMeet.MeetBool(paid_user, condition);
                        else if (parament == "region")
                            meet = subMeet.MeetStringArray(region, condition);
                        else if (parament == "days_after_install")
                            meet = subMeet.MeetInt(days_after_install, condition);
                        if (!meet)
                            break;
                    }
                    if (meet)
                    {
                        return sub_situation;
                    }
                }
                return JSON.Parse(string.Empty);
            }

            /// <summary>
            /// List order decides between several matching situations, and a situation with an
            /// empty condition list always matches.
            /// </summary>
            public JSONNode GetFirstMeetSituation(JSONArray situations, float pay_ratio)
            {
                for (int i = 0; i < situations.Count; i++)
                {
                    bool ok = true;
                    JSONNode situation = situations[i];
                    var conditions = situation["conditions"].AsArray;
                    for (int j = 0; j < conditions.Count; j++)
                    {
                        JSONNode condition = conditions[j];
                        var value = condition["value"];
                        // pay_ratio is a float, so the float overload of Emit runs, with the JSON
                        // value and relation converted from their nodes.
                        if (!ConditionComputer.Emit(pay_ratio, value, condition["relation"]))
                        {
                            ok = false;
                            break;
                        }
                    }
                    if (ok)
                    {
                        return situation;
                    }
                }
                return null;
            }
        }

        class MeetSubConditions
        {

            /// <summary>
            /// Membership test: the relation field is ignored, and the value must equal one listed
            /// string exactly, case included.
            /// </summary>
            public bool MeetStringArray(string value, JSONNode condition)
            {
                var condition_value = condition["value"].AsArray;
                foreach (JSONNode item in condition_value)
                {
                    if (value == item.Value)
                        return true;
                }
                return false;
            }

            public bool MeetInt(int value, JSONNode condition)
            {
                return ConditionComputer.Emit(value, condition["value"], condition["relation"]);
            }

            public bool MeetLong(long value, JSONNode condition)
            {
                return ConditionComputer.Emit(value, condition["value"], condition["relation"]);
            }

            public bool MeetFloat(float value, JSONNode condition)
            {
                return ConditionComputer.Emit(value, condition["value"], condition["relation"]);
            }

            public bool MeetBool(bool value, JSONNode condition)
            {
                return ConditionComputer.Emit(value, condition["value"], condition["relation"]);
            }
        }
    }

    public class StrategyAction
    {
        public string type;
        public string content;

        /// <summary>
        /// Returns null for a missing or empty list, so callers cannot tell an empty action list
        /// from no match.
        /// </summary>
        public static StrategyAction[] ToArray(JSONArray array)
        {
            if (array == null || array.Count == 0)
                return null;

            StrategyAction[] ret = new StrategyAction[array.Count];
            for (int i = 0; i < ret.Length; i++)
            {
                JSONNode item = array[i];
                StrategyAction action = new StrategyAction();
                action.type = item["type"];
                action.content = item["content"];
                ret[i] = action;
            }
            return ret;
        }
        
        /// <summary>
        /// Logs each action's type and content, or a single marker line when the array is null.
        /// </summary>
        public static void DebugLog(StrategyAction[] actions)
        {
            if (actions == null)
            {
                DLog.Log("empty=======================");
                return;
            }
            foreach (var item in actions)
            {
                DLog.Log("==========================type{0},content{1}", item.type, item.content);
            }
        }
    }

    public class ConditionComputer
    {

        /// <summary>
        /// Only EQ is supported for booleans, and any other relation returns false before the value
        /// is parsed. With EQ, bool.Parse accepts true or false in any case and throws
        /// FormatException for other text.
        /// </summary>
        public static bool Emit(bool value, string condition, string relationDes)
        {
            if (relationDes == "EQ")
                return value == bool.Parse(condition);
            return false;
        }

        /// <summary>
        /// Relation codes are GE, EQ, LT, GT and LE; any other code, including a misspelling or a
        /// different case, returns false, so that condition fails. The float, double and long
        /// overloads below use the same table.
        /// </summary>
        public static bool Emit(int value, int condition, string relationDes)
        {
            if (relationDes == "GE")
                return value >= condition;
            else if (relationDes == "EQ")
                return value == condition;
            else if (relationDes == "LT")
                return value < condition;
            else if (relationDes == "GT")
                return value > condition;
            else if (relationDes == "LE")
                return value <= condition;
            return false;
        }

        /// <summary>
        /// EQ compares exactly, so it only matches ratios that floats represent exactly, such as 2
        /// or 2.5.
        /// </summary>
        public static bool Emit(float value, float condition, string relationDes)
        {
            if (relationDes == "GE")
                return value >= condition;
            else if (relationDes == "EQ")
                return value == condition;
            else if (relationDes == "LT")
                return value < condition;
            else if (relationDes == "GT")
                return value > condition;
            else if (relationDes == "LE")
                return value <= condition;
            return false;
        }

        public static bool Emit(double value, double condition, string relationDes)
        {
            if (relationDes == "GE")
                return value >= condition;
            else if (relationDes == "EQ")
                return value == condition;
            else if (relationDes == "LT")
                return value < condition;
            else if (relationDes == "GT")
                return value > condition;
            else if (relationDes == "LE")
                return value <= condition;
            return false;
        }

        public static bool Emit(long value, long condition, string relationDes)
        {
            if (relationDes == "GE")
                return value >= condition;
            else if (relationDes == "EQ")
                return value == condition;
            else if (relationDes == "LT")
                return value < condition;
            else if (relationDes == "GT")
                return value > condition;
            else if (relationDes == "LE")
                return value <= condition;
            return false;
        }
    }

    public class ProbabilityUtils
    {
        public static int GetIndexWithProbability(float[] probabilitysOrigin)
        {
            // Turns per-index weights into running totals and forces the last total to 1, so any
            // leftover or excess weight goes to the last index; [0.2, 0.3, 0.5] becomes [0.2, 0.5,
            // 1].
            var probabilitys = new float[probabilitysOrigin.Length];
            for (int i = 0; i < probabilitysOrigin.Length; i++)
            {
                if (i == 0)
                    probabilitys[i] = probabilitysOrigin[i];
                else if (i < probabilitysOrigin.Length - 1)
                    probabilitys[i] = probabilitys[i - 1] + probabilitysOrigin[i];
                else
                    probabilitys[i] = 1f;
            }
            // Random.Range with float bounds can return 1 itself, which passes no bucket and keeps
            // the default; with [0.2, 0.5, 1] a draw of 0.4 picks index 1.
            float value = Random.Range(0f, 1f);
            // Defaults to the last index, so an empty array gives -1.
            int select = probabilitys.Length - 1;
            for (int i = 0; i < probabilitys.Length; i++)
            {
                if (value < probabilitys[i])
                {
                    select = i;
                    break;
                }
            }
            return select;
        }
    }
}
