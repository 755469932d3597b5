/*
 * Schedules local notifications for a slot game: an hourly-bonus reminder, a daily-bonus reminder
 * at noon, and three evening invites on consecutive days, each with a message picked at random
 * from a fixed list. Each scheduler first cancels the notification whose id it saved earlier in
 * PersistenceData, then sends a new one and stores the returned id, so repeated UpdateTasks calls
 * replace pending notifications instead of piling them up. Set turns the feature on or off and
 * saves the choice in GameData, and UpdateTasks does nothing while that setting is off.
 */
using System;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using VeldaTix.Framework;

public class AccessAndroidNotification
{

	/// <summary>
	/// PersistenceData keys that keep the id of each scheduled notification between runs, so it can
	/// be cancelled later.
	/// </summary>
	static string key_daily_notification_id = "key_daily_notification_id";
	static string key_hourly_notification_id = "key_hourly_notification_id";
	static string key_invite_notification_id = "key_invite_notification_id";
	static string key_invite_notification_id2 = "key_invite_notification_id2";
	static string key_invite_notification_id3 = "key_invite_notification_id3";
	/// <summary>
	/// Single shared instance; the constructor is private.
	/// </summary>
	public static readonly AccessAndroidNotification Instance = new AccessAndroidNotification ();

	AccessAndroidNotification ()
	{

	}

	/// <summary>
	/// Message pools; RandomMessage draws one entry per notification sent.
	/// </summary>
	string[] hourlyMsg = {
		"Hey High Roller! Your FREE Bonus Chips are ready! Tap!",
		"Just for you! Come in to get your FREE Chips!",
		"Free credits! Your FREE coins is ready to collect!",
		"Don’t miss your chance to WIN BIG right now! Play with Hourly Free Coins!",
		"Hourly Free Coins is waiting for you! Maybe another chance to be a billionaire!",
		"Did you collect your FREE Daily Bonus today? Grab it right away and start spin!"
	};

	string[] dailyMsg = {
		"Knock Knock! Your Free Coins are waiting! Claim them & login daily for More Surprise. Tap!",
		"Your FREE Daily is ready NOW! Tap to SPIN and WIN BIG!",
		"Don’t Miss Your BONUS COINS! Tap to COLLECT NOW!",
		"Don’t Forget Your FREE CHIPS! Tap to CLAIM NOW!",
		"Forget Your BONUS COINS? CLAIM Right Now!",
		"The Reels are HOT-HOT-HOT… Ready, Set, SPIN-SPIN-SPIN with Free Coins! Tap & Win Now!" 
	};

	string[] inviteMsg = {
		"It’s SLOT TIME! Come and WIN with your favorite machine!",
		"WINNING HOUR! Have some fun with this HOT machine!",
		"Time to spin for surprising Wins! Tap to Play!",
		"Hard Working Day? Treat yourself with some BIG WINs!",
		"Don’t Miss your BIG WIN! It’s TIME to SPIN!",
		"Your BIG WIN is slipping! Catch it RIGHT NOW!",
		"FUN-tastic! Feel the thrill of Amazing JACKPOTS! Tap, Spin, Win!"
	};

	public void Set (bool on)
	{
		// Turning off cancels all pending notifications; turning on relies on UpdateTasks below to
		// schedule fresh ones.
		if (!on)
			NotificationManager.CancelAll ();
		GameData.Instance.NotificationSetting = on;
		// When switched off, this schedules nothing because UpdateTasks checks the setting just
		// saved.
		UpdateTasks ();
	}

	public void UpdateTasks ()
	{
		if (GameData.Instance.NotificationSetting) {
			UpdateHoulyRewardTask ();
			UpdateDailyRewardTask ();
			UpdateInviteTask ();
		}
	}

	public void UpdateHoulyRewardTask ()
	{
		// The default of -1, or an id of 0, means there is nothing to cancel.
		int id = PersistenceData.GetInt (key_hourly_notification_id, -1);
		if (id > 0)
			NotificationManager.Cancel (id);
		DateTime lastCollect = GameData.Instance.GetLastCollectTimeBonusDateTime ();
		DateTime now = DateTime.Now;
		// The reminder is due one hour after the last collection. For example, a collection 20
		// minutes ago gives ts = 20 min, so the notification fires in 40 minutes; if an hour or
		// more has passed, no new notification is sent.
		TimeSpan ts = now - lastCollect;
		if (ts.TotalSeconds < 3600) {
			id = NotificationManager.SendWithAppIcon (new TimeSpan (1, 0, 0) - ts, "Slots", RandomMessage (hourlyMsg), new Color (0f, 0.6f, 1f), NotificationIcon.Message);	
		}
		PersistenceData.SetInt (key_hourly_notification_id, id);
	}

	public void UpdateDailyRewardTask ()
	{
		int id = PersistenceData.GetInt (key_daily_notification_id, -1);
		if (id > 0)
			NotificationManager.Cancel (id);
		DateTime now = DateTime.Now;
		// Noon today, local time.
		DateTime noon = new DateTime (now.Year, now.Month, now.Day, 12, 0, 0);
		if (GameData.Instance.CanCollectDailyBonus ()) {
			// The bonus is available now, so notify at the next noon: today's if it is still
			// ahead, otherwise tomorrow's. For example, at 15:00 the delay is 21 hours.
			if (noon < now)
				noon += new TimeSpan (24, 0, 0);
			id = NotificationManager.SendWithAppIcon (noon - now, "Slots", RandomMessage (dailyMsg), new Color (0f, 0.6f, 1f), NotificationIcon.Message); 
		} else {
			// The bonus is not yet available, so noon moves ahead one day at a time, at most
			// twice, while it is still before the time the bonus unlocks. For example, an unlock
			// at 18:00 today moves it to noon tomorrow.
			DateTime nextNoon = GameData.Instance.NextCanCollectDailyTime;
			if (noon < nextNoon) {
				noon += new TimeSpan (24, 0, 0);
				if (noon < nextNoon)
					noon += new TimeSpan (24, 0, 0);
			}
			id = NotificationManager.SendWithAppIcon (noon - now, "Slots", RandomMessage (dailyMsg), new Color (0f, 0.6f, 1f), NotificationIcon.Message); 
		}
		PersistenceData.SetInt (key_daily_notification_id, id);
	}

	public void UpdateInviteTask ()
	{
		int id = PersistenceData.GetInt (key_invite_notification_id, -1);
		int id2 = PersistenceData.GetInt (key_invite_notification_id2, -1);
		int id3 = PersistenceData.GetInt (key_invite_notification_id3, -1);
		// The three invite ids are cancelled together, gated on the first one.
		if (id > 0) {
			NotificationManager.Cancel (id);
			NotificationManager.Cancel (id2);
			NotificationManager.Cancel (id3);
		}
		DateTime now = DateTime.Now;
		// Next 20:00 local time: today's if it is not yet 20:00, otherwise tomorrow's.
		DateTime eightPm = new DateTime (now.Year, now.Month, now.Day, 20, 0, 0);
		if (now.Hour >= 20) 
			eightPm += new TimeSpan (24, 0, 0);
		TimeSpan eight = eightPm - now;
		// The same evening time is used three times, one day apart, each with its own random
		// message. For example, at 21:30 the invites land at 20:00 on each of the next three days.
		id = NotificationManager.SendWithAppIcon (eight, "Slots", RandomMessage (inviteMsg), new Color (0f, 0.6f, 1f), NotificationIcon.Message);
		id2 = NotificationManager.SendWithAppIcon (eight + new TimeSpan (1, 0, 0, 0), "Slots", RandomMessage (inviteMsg), new Color (0f, 0.6f, 1f), NotificationIcon.Message);
		id3 = NotificationManager.SendWithAppIcon (eight + new TimeSpan (2, 0, 0, 0), "Slots", RandomMessage (inviteMsg), new Color (0f, 0.6f, 1f), NotificationIcon.Message);

		PersistenceData.SetInt (key_invite_notification_id, id);
		PersistenceData.SetInt (key_invite_notification_id2, id2);
		PersistenceData.SetInt (key_invite_notification_id3, id3);
	}

	string RandomMessage (string[] msgs)
	{
		// The int overload of Range excludes the upper bound, so every index can be picked; msgs
		// must not be empty.
		return msgs [UnityEngine.Random.Range (0, msgs.Length)];
	}

	/// <summary>
	/// Sends a one-off notification after a delay given in ticks (100 ns units). Its id is not
	/// stored, so none of the Update methods cancel it.
	/// </summary>
	public void FakeFeatureMessage (string message, long ticks)
	{
		TimeSpan span = new TimeSpan (ticks);
		NotificationManager.SendWithAppIcon (span, "Slots", message, new Color (0f, 0.6f, 1f), NotificationIcon.Message);
	}
}
