/*
 * Singleton that keeps the player's progress and settings (coins, level, experience, VIP points,
 * launch and bonus times, purchase flags, visited slots, spin counts) in PersistenceData under
 * string keys. Most properties read through to storage on every get, returning a default when the
 * key is absent. Setup must run before LevelUpProgress is used, because it fills the in-memory
 * nextLevelFullExperience. Launch updates first-launch and streak dates, which ActiveDay and
 * ContinuoslyLaunchCount later read. UpdateLevel turns bet amounts into experience and levels, and
 * raises events through GameEvents.
 */
using System;
using UnityEngine;
using VeldaTix.Framework;
using EvdeNor;

public class GameData {

	private static string key_user_name = "key_user_name";
	public static string key_coins = "key_coins";
	private static string key_level = "key_level";
	private static string key_next_level_experience = "key_next_level_experience";
	private static string key_vip_point = "key_vip_point";
	private static string key_first_launch_time = "key_first_launch_time";
	private static string key_previous_launch_time = "key_previous_launch_time";
	private static string key_first_continuosly_launch_time = "key_first_continuosly_launch_time";
	private static string key_daily_bonus_collect_time = "key_daily_bonus_collect_time";
	private static string key_time_bonus_collect_count = "key_time_bonus_collect_count";
	private static string key_time_bonus_collect_time = "key_time_bonus_collect_time";
	private static string key_sound_setting = "key_sound_setting";
	private static string key_notification_setting = "key_notification_setting";
	private static string key_no_ads = "key_no_ads";
	private static string key_paid_player = "key_paid_player";
	private static string key_rtpjed = "key_rtpjed";
	private static string key_not_want_rtpjed = "key_not_want_rtpjed";
	private static string key_open_game_count = "key_open_game_count";
	private static string key_welcome_rt_count = "key_welcome_rt_count";

	private static string key_multiply_wheel_count = "key_multiply_wheel_count";

	public static string key_user_facebook_information = "key_user_facebook_information";

	public static string key_guardian_treasure_collect = "key_guardian_treasure_collect";

	public static GameData Instance = new GameData();

	/// <summary>
	/// Experience needed to finish the current level; kept in memory only, and set by Setup and
	/// UpdateLevel.
	/// </summary>
	public long nextLevelFullExperience;
	
	private GameData() {}

	/// <summary>
	/// Clear deletes exactly these keys; keys not listed, such as key_paid_player,
	/// key_welcome_rt_count and key_lobby_index, survive a Clear.
	/// </summary>
	string[] keys = new string[] {key_user_name, key_coins, key_level, key_next_level_experience, 
								 key_vip_point, key_first_launch_time, key_previous_launch_time, 
								 key_first_continuosly_launch_time, key_daily_bonus_collect_time, 
								 key_time_bonus_collect_count, key_time_bonus_collect_time,
								 key_sound_setting, key_notification_setting,
								 key_no_ads, key_rtpjed, key_not_want_rtpjed, key_open_game_count, key_multiply_wheel_count, key_user_facebook_information};
	
		
	public void Setup() {
		// When no paid-player flag is stored yet, it is set from NoAds; when one is stored, it is
		// reset to false.
		if(!PersistenceData.HasKey(key_paid_player)) {
			this.PaidPlayer = this.NoAds;
		} else {
			this.PaidPlayer = false;
		}
		
		// Any day after the first-launch day resets the lobby selection to 0.
		if(this.ActiveDay > 0) {
			this.LobbyIndex = 0;
		}
		
		nextLevelFullExperience = (int)GameValueRule.Instance.ComputeNextLevelUpExp(this.Level);
	}

	public static string key_lobby_index = "key_lobby_index";

	public long Coins {
		get {
			// A player with no stored balance starts with 1,000,000 coins.
			return PersistenceData.GetLong(key_coins, 1000000);
		}
		set {
			PersistenceData.SetLong(key_coins, value);	
		}	
	}

	public long ExperienceForNextLevel {
		get {
			return PersistenceData.GetLong(key_next_level_experience, 0);
		}
		set {
			PersistenceData.SetLong(key_next_level_experience, value);
		}
	}

	public int Level {
		get {
			return PersistenceData.GetInt(key_level, 1);
		}
		set {
			PersistenceData.SetInt(key_level, value);
		}
	}

	/// <summary>
	/// Fraction of the current level completed, e.g. 300 of 1200 gives 0.25.
	/// </summary>
	public float LevelUpProgress {
		get {
			return (float)ExperienceForNextLevel / (float)nextLevelFullExperience;
		}
	}

	public long VipPoint {
		get {
			return PersistenceData.GetLong(key_vip_point);
		}
		set {
			PersistenceData.SetLong(key_vip_point, value);
		}
	}

	public VipFeature.VipLevel VipLevel {
		get {
			return GameValueRule.VipFeature.ComputeVipLevel(this.VipPoint);
		}
	}

	public string UserName {
		get {
			var userName = PersistenceData.GetString(key_user_name);
			// An empty stored name is replaced by "Lucky" plus five random digits from 0 to 9, and
			// the result is saved, so later reads return the same name.
			if(userName == string.Empty) {
				var randomValue = string.Format("Lucky{0}{1}{2}{3}{4}", 
				                           UnityEngine.Random.Range(0, 10),
				                           UnityEngine.Random.Range(0, 10),
				                           UnityEngine.Random.Range(0, 10),
				                           UnityEngine.Random.Range(0, 10),
				                           UnityEngine.Random.Range(0, 10));
				PersistenceData.SetString(key_user_name, randomValue);
				return randomValue;
			}
			return userName;
		}

		set {
			PersistenceData.SetString(key_user_name, value);
		}
	}

	public int MultiplyWheelCount {
		get {
			return PersistenceData.GetInt(key_multiply_wheel_count, 1);
		}

		set {
			PersistenceData.SetInt(key_multiply_wheel_count, value);
		}
	}

	public bool PaidPlayer {
		get {
			return PersistenceData.GetBool(key_paid_player, false);
		}
		set {
			PersistenceData.SetBool(key_paid_player, value);
		}
	}
	
	public int OpenGameCount {
		get {
			return PersistenceData.GetInt(key_open_game_count, 0);
		}
	}

	public bool NotWantRtpj {
		get {
			return PersistenceData.GetBool(key_not_want_rtpjed, false);
		}
		set {
			PersistenceData.SetBool(key_not_want_rtpjed, value);
		}
	}
	
	#region TimeBonus

	public static long[] TimeBonusTable = new long[] {5000, 12000, 20000, 28000};

	/// <summary>
	/// The first call, with nothing stored, saves the current time, so the time-bonus wait starts
	/// from that call.
	/// </summary>
	public DateTime GetLastCollectTimeBonusDateTime() {
		var curTime = DateTime.Now;
		if(!PersistenceData.HasKey(key_time_bonus_collect_time)) {
			PersistenceData.SetDate(key_time_bonus_collect_time, curTime);
			return curTime;
		}
		
		return PersistenceData.GetDate(key_time_bonus_collect_time, DateTime.Now);
	}

	public int CollectedTimeBonusCount {
		get {
			return PersistenceData.GetInt(key_time_bonus_collect_count);
		}

		set {
			PersistenceData.SetInt(key_time_bonus_collect_count, value);
		}
	}

	/// <summary>
	/// Also reschedules the hourly reward notification, so the notification tracks the stored time.
	/// </summary>
	public void SetLastCollectTimeBonusDateTime(DateTime lastCollect) {
		PersistenceData.SetDate(key_time_bonus_collect_time, lastCollect);
		AccessAndroidNotification.Instance.UpdateHoulyRewardTask();
	} 

	#endregion

	#region Recharge

	public bool Rtpjed {
		get {
			return PersistenceData.GetBool(key_rtpjed, false);
		}

		set {
			PersistenceData.SetBool(key_rtpjed, value);
		}
	}

	public int WelcomeRtCount {
		get {
			return PersistenceData.GetInt(key_welcome_rt_count, 0);
		}

		set {
			PersistenceData.SetInt(key_welcome_rt_count, value);
		}
	}

	public bool NoAds {
		get {
			return PersistenceData.GetBool(key_no_ads, false);
		}

		set {
			PersistenceData.SetBool(key_no_ads, value);
		}
	}
	#endregion
	
	/// <summary>
	/// Whole days since first launch; 0 before the first Launch, and never negative if the clock
	/// moved backwards.
	/// </summary>
	public int ActiveDay {
		get {
			if(!PersistenceData.HasKey(key_first_launch_time)) {
				return 0;
			}
			var currentTime = DateTime.Now;
			var firstLaunchTime = PersistenceData.GetDate(key_first_launch_time, currentTime);
			var diff = (currentTime - firstLaunchTime).Days;
			return Mathf.Max(0, diff);
		}
	}

	/// <summary>
	/// TimeSpan.Days counts only full days, so a bonus collected at 23:00 cannot be collected again
	/// at 22:59 the next day, because 0.99 days gives 0.
	/// </summary>
	public bool CanCollectDailyBonus() {
		if(!PersistenceData.HasKey(key_daily_bonus_collect_time)) {
			return true;
		}
 		var currentTime = DateTime.Now;
		var lastCollectTime = PersistenceData.GetDate(key_daily_bonus_collect_time, currentTime);
		var diff = (currentTime - lastCollectTime).Days;

		return diff >= 1;
	}

	public DateTime NextCanCollectDailyTime {
		get {
			DateTime lastCollectTime = PersistenceData.GetDate(key_daily_bonus_collect_time, DateTime.Now);
			return lastCollectTime + new TimeSpan(1, 0, 0, 0);
		}
	}

	public DateTime LastCollectDailyBonusTime {
		get {
			// With no stored time, this reports 24 hours ago, so the last collection appears to be
			// a full day old.
			return PersistenceData.GetDate(key_daily_bonus_collect_time, DateTime.Now - new TimeSpan(24, 0, 0));
		}
		set {
			PersistenceData.SetDate(key_daily_bonus_collect_time, value);
		}
	}

	/// <summary>
	/// Also reschedules the daily reward notification.
	/// </summary>
	public void UpdateCollectDailyBonusTime() {
		PersistenceData.SetDate(key_daily_bonus_collect_time, DateTime.Now);
		AccessAndroidNotification.Instance.UpdateDailyRewardTask();
	}
	

	public bool SoundSetting {
		get {
			return PersistenceData.GetBool(key_sound_setting, true);
		}
		set {
			PersistenceData.SetBool(key_sound_setting, value);
		}
	}

	public bool NotificationSetting {
		get {
			return PersistenceData.GetBool(key_notification_setting, true);
		}
		set {
			PersistenceData.SetBool(key_notification_setting, value);
		}
	}

	/// <summary>
	/// Days since the current streak started, plus 1, so the first day counts as 1.
	/// </summary>
	public int ContinuoslyLaunchCount {
		get {
			var currentTime = DateTime.Now;
			var firstLaunchTime = PersistenceData.GetDate(key_first_continuosly_launch_time, currentTime);
			return (currentTime - firstLaunchTime).Days + 1;
		}
	}
	
	public void OpenGame() {
		PersistenceData.SetInt(key_open_game_count, this.OpenGameCount + 1);
	}
	
	/// <summary>
	/// Increments the open count, then records the first launch once. A gap of 2 or more whole days
	/// since the previous launch restarts the streak, e.g. 36 hours keeps it (Days 1) and 49 hours
	/// resets it (Days 2).
	/// </summary>
	public void Launch() {
		this.OpenGame();
		var currentTime = DateTime.Now;
		if(!PersistenceData.HasKey(key_first_launch_time)) {
			PersistenceData.SetDate(key_first_launch_time, currentTime);
		}
		
		if(!PersistenceData.HasKey(key_previous_launch_time)) {
			PersistenceData.SetDate(key_previous_launch_time, currentTime);
			PersistenceData.SetDate(key_first_continuosly_launch_time, currentTime);
		} else {
			var lastLaunchTime = PersistenceData.GetDate(key_previous_launch_time, currentTime);
			var diff = (currentTime - lastLaunchTime).Days;
			if(diff > 1) {
				PersistenceData.SetDate(key_first_continuosly_launch_time, currentTime);
			}
			PersistenceData.SetDate(key_previous_launch_time, currentTime);
		}
	}

	public void Clear() {
		PersistenceData.DeleteKeys(keys);
	}

	public void Save() {
		PersistenceData.Save();
	}

	/// <summary>
	/// 20000 plus 5000 per extra streak day, e.g. a count of 3 gives 30000.
	/// </summary>
	public long ComputeRoyaltyBonus(int continuosLaunchCount) {
		return 20000 + (continuosLaunchCount - 1) * 5000;
	}

	/// <summary>
	/// Level 1 or below gives 0; every five levels add 2500, e.g. level 2 to 5 give 20000, level 6
	/// gives 22500, and level 11 gives 25000.
	/// </summary>
	public int ComputeLevelUpReward(int level) {
		if(level <= 1) {
			return 0;
		}
		int period = (level - 1) / 5;
		return 20000 + period * 2500;
	}
	
	public int LevelUpVipPointReward {
		get {
			return 20;
		}
	}

	public static System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
	
	public long GetRecommendBet() {
		// Integer division, e.g. 1,000,000 coins give 12500.
		return this.Coins / 80;
	}

	/// <summary>
	/// Same experience rule as UpdateLevel (bet / 100, e.g. 1500 gives 15), but only for the next
	/// level, and it changes nothing.
	/// </summary>
	public bool WillLevelUp(long bet) {
		if(bet <= 0)
			return false;
		var levelNow = this.Level;
		var value = bet / 100 + this.ExperienceForNextLevel;
		//compute
		var next = (int)GameValueRule.Instance.ComputeNextLevelUpExp(levelNow);
		
		return value >= next;
	}

	/// <summary>
	/// Can cross several levels in one call by subtracting each level's requirement from the pool
	/// until the rest is too small. VIP points, the LevelUp event and the report happen once per
	/// call, however many levels were gained. The leftover experience and the new requirement are
	/// always stored, and ExperienceEvent is dispatched.
	/// </summary>
	public void UpdateLevel(long bet) {
		if(bet <= 0)
			return;
		var levelNow = this.Level;
		var value = bet / 100 + this.ExperienceForNextLevel;
		//compute
		while(true) {
			var next = (int)GameValueRule.Instance.ComputeNextLevelUpExp(levelNow);
			if(value >= next) {
				value -= next;
				levelNow ++;
				
			} else {
				break;
			}
		}
		if(GameData.Instance.Level != levelNow) {
			GameData.Instance.Level = levelNow;
			GameData.Instance.VipPoint += GameData.Instance.LevelUpVipPointReward;
			
			GameEvents.LevelInformation(LevelInformationEvent.Type.LevelUp);
			StasticsReporter.reportLevelUp();
			GameEvents.UpdateVipPoint();
		}
		ExperienceForNextLevel = value;
		this.nextLevelFullExperience = (int)GameValueRule.Instance.ComputeNextLevelUpExp(levelNow);
		GameEvents.UpdateLevelUpExp();
	}

	public int LobbyIndex {
		get {
			return PersistenceData.GetInt(key_lobby_index, 0);
		}
		set {
			PersistenceData.SetInt(key_lobby_index, value);
		}
	}
	
	public int ManualOpenStoreCount {
		get {
			return PersistenceData.GetInt(key_manual_open_store_count, 0);
		}
		set {
			PersistenceData.SetInt(key_manual_open_store_count, value);
		}
	}
	
	public int HistorySpinCount {
		get {
			return PersistenceData.GetInt(key_history_spin_cnt, 0);
		}
		set {
			PersistenceData.SetInt(key_history_spin_cnt, value);
		}
	}
	
	public string LastRecordApkVersion {
		get {
			return PersistenceData.GetString(key_last_record_apk_version, string.Empty);
		}
		set {
			PersistenceData.SetString(key_last_record_apk_version, value);
		}
	}
	
	public bool Has(string key) {
		return VeldaTix.Framework.PersistenceData.HasKey(key);
	}

	public static string key_manual_open_store_count = "key_manual_open_store_count";

	public static string key_visited_slots = "key_visited_slots";

	public static string key_history_spin_cnt = "key_history_spin_cnt";

	public static string key_last_record_apk_version = "key_last_record_apk_version";

	/// <summary>
	/// Stores slot types as one comma-separated string with no duplicates, e.g. "A" plus B gives
	/// "A,B", and adding A again leaves it unchanged.
	/// </summary>
	public void AddVisitedSlots(SlotsGameType type) {
		var visited = PersistenceData.GetString(key_visited_slots, string.Empty);
		if(visited == string.Empty) {
			visited = type.ToString();
		} else {
			string[] visitedArray;
			if(!visited.Contains(",")) {
				visitedArray = new string[]{visited};
			} else {
				visitedArray = visited.Split(new char[]{','});
			}
			var nowVisited = type.ToString();
			//check has
			foreach(var v in visitedArray) {
				if(v == nowVisited) {
					//has
					return;
				}
			}
			var builder = new System.Text.StringBuilder();
			foreach(var v in visitedArray) {
				builder.Append(v);
				builder.Append(',');
			}
			builder.Append(nowVisited);
			visited = builder.ToString();
		}
		PersistenceData.SetString(key_visited_slots, visited);
	}

	public int VisitedSlotCount() {
		var visited = PersistenceData.GetString(key_visited_slots, string.Empty);
		if(visited == string.Empty) {
			return 0;
		}
		// Count of comma-separated entries; 0 when nothing is stored.
		return visited.Split(new char[]{','}).Length;
	}


	/// <summary>
	/// Spins in this process only; unlike HistorySpinCount it is not persisted.
	/// </summary>
	public int session_spin_cnt;


	public void IncSpin() {
		session_spin_cnt++;
		this.HistorySpinCount ++;
	}
}
