// Stand-in for the GameAnalytics SDK for Unity (GameAnalyticsSDK, GameAnalyticsSDK.Events).
// Nothing is sent anywhere: every event and custom dimension the game gives is appended,
// as one line of text, to GameAnalytics.events, which a test can read (and clear).
// Line formats ("|" separates the parts; numbers in invariant culture):
//   "design|<eventName>"                 "design|<eventName>|<value>"
//   "resource|<Source or Sink>|<currency>|<amount>|<itemType>|<itemId>"
//   "business|<currency>|<amount>|<itemType>|<itemId>|<cartType>"
//   "dimension01|<value>" (also 02, 03)
// Only the members the game calls are here.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source,
        Sink
    }

    public class GameAnalytics : MonoBehaviour
    {
        // Every event given, in order.
        public static List<string> events = new List<string>();

        public static void NewDesignEvent(string eventName)
        {
            events.Add("design|" + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            events.Add("design|" + eventName + "|" + Number(eventValue));
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            events.Add("resource|" + flowType + "|" + currency + "|" + Number(amount) + "|" + itemType + "|" + itemId);
        }

        public static void NewBusinessEvent(string currency, int amount, string itemType, string itemId, string cartType)
        {
            events.Add("business|" + currency + "|" + amount.ToString(CultureInfo.InvariantCulture) + "|" + itemType + "|" + itemId + "|" + cartType);
        }

        public static void SetCustomDimension01(string customDimension)
        {
            events.Add("dimension01|" + customDimension);
        }

        public static void SetCustomDimension02(string customDimension)
        {
            events.Add("dimension02|" + customDimension);
        }

        public static void SetCustomDimension03(string customDimension)
        {
            events.Add("dimension03|" + customDimension);
        }

        private static string Number(float value)
        {
            return ((double)value).ToString("0.######", CultureInfo.InvariantCulture);
        }
    }
}

namespace GameAnalyticsSDK.Events
{
    // Added as a component by the game; does nothing here.
    public class GA_SpecialEvents : MonoBehaviour
    {
    }
}
