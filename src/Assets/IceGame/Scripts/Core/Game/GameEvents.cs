/*
 * Static helpers that each fill in an EventArgs subclass and dispatch it through EventBus.bus, so
 * any code can raise a game-wide notification (coins, experience, VIP points, jackpots, level
 * information, audio setting, black overlay) without knowing who listens. Listeners are reached by
 * event type. ExperienceEvent, VipPointEvent and LackCoinsEvent carry no fields, so a listener
 * that needs the new values must read them from elsewhere, such as GameData.
 */
using UnityEngine;

public class GameEvents {

	public GameEvents() {
	}

	public static void ShowBlackOverlay(bool show = true) {
		// Reuses one of the two shared BlackOverlayEvent instances rather than allocating a new
		// event on each call.
		EventBus.bus.Dispatch<BlackOverlayEvent>(show ? BlackOverlayEvent.showEvent : BlackOverlayEvent.hideEvent);
	}

	/// <summary>
	/// Both balances are passed so a listener can work out the change, e.g. old 1000 and current
	/// 1500 give +500.
	/// </summary>
	public static void UpdateCoins(long old, long current) {
		var eParam = new CoinsEvent();
		eParam.old = old;
		eParam.current = current;
		EventBus.bus.Dispatch<CoinsEvent>(eParam);
	}

	public static void UpdateLevelUpExp() {
		var eParam = new ExperienceEvent();
		EventBus.bus.Dispatch<ExperienceEvent>(eParam);
	}

	public static void UpdateVipPoint() {
		EventBus.bus.Dispatch<VipPointEvent>(new VipPointEvent());
	}

	public static void LackCoins() {
		EventBus.bus.Dispatch<LackCoinsEvent>(new LackCoinsEvent());
	}

	//user get a jackpot
	public static void SomeOneWinJackpot(string userName, string jackpotName, long coins, string slotName) {
		var eParam = new WinJackpotEvent();
		eParam.userName = userName;
		eParam.jackpotName = jackpotName;
		eParam.coins = coins;
		eParam.slotName = slotName;
		DLog.Log(userName + " won " + jackpotName + " in " + slotName);
		EventBus.bus.Dispatch<WinJackpotEvent>(eParam);
	}

	public static void LevelInformation(LevelInformationEvent.Type type) {
		var eParam = new LevelInformationEvent();
		eParam.type = type;
		EventBus.bus.Dispatch<LevelInformationEvent>(eParam);
	}

	public static void SoundSetting(bool on) {
		// The persisted setting is written only when it differs, but SettingAudio is dispatched on
		// every call, so listeners are notified even when nothing changed.
		if(GameData.Instance.SoundSetting != on) {
			GameData.Instance.SoundSetting = on;
		}
		EventBus.bus.Dispatch<SettingAudio>(new SettingAudio(on));
	}

}

/// <summary>
/// The constructor is private, so showEvent and hideEvent are the only instances, and every
/// dispatch shares them.
/// </summary>
public class BlackOverlayEvent : System.EventArgs {
	public bool _show;
	BlackOverlayEvent(bool show) {
		this._show = show;
	}
	public static BlackOverlayEvent showEvent = new BlackOverlayEvent(true);
	public static BlackOverlayEvent hideEvent = new BlackOverlayEvent(false);

}

public class LevelInformationEvent : System.EventArgs {
	public Type type;
	public enum Type {
		NextLevel,
		LevelUp,
		MaxBet
	}
}

public class LackCoinsEvent : System.EventArgs {}

public class CoinsEvent : System.EventArgs {
	public long old;
	public long current;
}

public class ExperienceEvent : System.EventArgs {}

public class VipPointEvent : System.EventArgs {}

public class WinJackpotEvent : System.EventArgs {
	public string userName;
	public string jackpotName;
	public string slotName;
	public long coins;
}

public class SettingAudio : System.EventArgs {
	public bool on;
	public SettingAudio(bool on) {
		this.on = on;
	}
}
