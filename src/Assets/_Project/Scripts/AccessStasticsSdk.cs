/*
 * Wraps StasticsReporter calls for store and purchase events, tagging each with a string built
 * from which store was shown and why. reportShowStore sets the shared storeType, and the close,
 * click and purchase reports reuse it, so it must run first for those events to carry the right
 * tag. It also sends a one-time report, with a snapshot of the player's progress, the first time
 * the player opens the store by clicking buy. Custom dimension values are forwarded by number.
 */
using UnityEngine;
using VeldaTix.Framework;

public class AccessStasticsSdk
{
	public AccessStasticsSdk ()
	{
	}

	public enum ShowStoreReason
	{
		ClickBuy,
		WinX10,
		CollectHourlyBunus,
		CollectNoneHourlyBonus,
		CollectDailyBonus,
		LackCoins,
		CloseBuyCoinsWithNoBuy,
		WinX10MultiplyWheel,
		ExpirseWhenLuanch,
	}

	public enum RewardType
	{
		LevelUp,
		Daily,
		Hourly,
		Facebook,
		TapCoins,
	}

	public enum Store
	{
		Normal,
		Promotion_0d99,
		Promotion_1d99,
		Promotion_4d99,
		Promotion_8d99,
		MultiplyWheel
	}

	/// <summary>
	/// Tag of the store shown most recently; it is empty until reportShowStore runs and is shared
	/// by all later reports.
	/// </summary>
	public static string storeType = string.Empty;

	/// <summary>
	/// Example: Store.Promotion_1d99 with ShowStoreReason.LackCoins gives
	/// "Promotion_1d99_LackCoins".
	/// </summary>
	public static string GetStoreType (Store store, ShowStoreReason reason)
	{
		return string.Format ("{0}_{1}", store.ToString (), reason.ToString ());
	}

	public static void reportShowStore (Store store, ShowStoreReason reason)
	{
		// Only buy clicks count as the player opening the store. The count is kept in GameData,
		// and the detailed first-open report is sent only when the count was zero.
		if (reason == ShowStoreReason.ClickBuy) {
			GameData gd = GameData.Instance;
			int count = gd.ManualOpenStoreCount;
			if (count == 0) {
				int balance = (int)gd.Coins;
				int spinCout = gd.HistorySpinCount;
				int activeDay = gd.ActiveDay;
				int level = gd.Level;
				int visitedSlatCount = gd.VisitedSlotCount ();
				bool paid = gd.PaidPlayer;
				StasticsReporter.reportFirstActivelyOpenStore (balance,
					activeDay, spinCout, level, visitedSlatCount, paid);
			}
			GameData.Instance.ManualOpenStoreCount = count + 1;
		}
		storeType = GetStoreType (store, reason);
		StasticsReporter.reportShowStore (storeType);
	}

	public static void reportCloseStore ()
	{
		StasticsReporter.reportCloseStore (storeType);
	}

	public static void reportClickStoreItem ()
	{
		StasticsReporter.reportClickStoreItem (storeType);
	}

	public static void reportPurchaseDoneAfterValidation (string currencyCode, int realCurrency, int virtualCurrency, string itemID)
	{
		StasticsReporter.reportPurchaseDoneAfterValidation (currencyCode, realCurrency, virtualCurrency, itemID, storeType);
	}

	public static void reportPurchaseDoneBeforeValidation (string currencyCode, int realCurrency, int virtualCurrency, string itemID)
	{
		StasticsReporter.reportPurchaseDoneBeforeValidation (currencyCode, realCurrency, virtualCurrency, itemID, storeType);
	}

	public static void reportPurchaseValidationResult (bool success, string itemID)
	{
		StasticsReporter.reportPurchaseValidationResult (success, itemID, storeType);
	}

	public static void ReportDimension (SimpleJSON.JSONNode node)
	{
		// Expects a node with an integer "dimension" and a string "value".
		ReportDimension ((int)node ["dimension"], node ["value"].Value);
	}

	public static void ReportDimension (int dimension, string value)
	{
		// Only dimensions 1 to 3 are forwarded; any other number is ignored.
		if (dimension == 1) {
			StasticsReporter.setDimension_1 (value);
		} else if (dimension == 2) {
			StasticsReporter.setDimension_2 (value);
		} else if (dimension == 3) {
			StasticsReporter.setDimension_3 (value);
		}
	}
}
