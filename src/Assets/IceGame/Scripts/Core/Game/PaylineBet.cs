/*
 * Holds a per-line bet picked from a fixed ladder of fifteen amounts; the total stake is that
 * amount times paylineCount. Setup chooses the starting step from GameData's recommended bet
 * (coins / 80), capped by a ceiling that depends on the player's level. After that, Increase and
 * Decrease move one step at a time and are bounded only by the ends of the ladder, while
 * LevelLimitIncrease and CanMaxByLevel report the level ceiling separately. A shared instance is
 * held statically and is set through SetSharedPaylineBet or Dev_Fake_PaylineBet.
 */
using UnityEngine;

public class PaylineBet {
	/// <summary>
	/// Stays null until SetSharedPaylineBet or Dev_Fake_PaylineBet assigns it.
	/// </summary>
	private static PaylineBet sharedPaylineBet;

	//单钱下注
	//0 30
	//1 60
	//2 120
	//3 300
	//4 600
	//5 900
	//6 1200
	//7 1800
	//8 3000
	//9 6000
	//10 9000
	//11 12000
	//12 18000
	//13 30000
	//14 60000

	public static readonly long[] payline_bet_array = {
		30L, 60L, 120L, 300L, 600L, 900L, 1200L, 1800L, 3000L, 6000L,
		9000L, 12000L, 18000L, 30000L, 60000L
	};
	/// <summary>
	/// Index into payline_bet_array; OneLineBet, the neighbour bets and Total are all read through
	/// it.
	/// </summary>
	int betArrayIndex;
	public int paylineCount;
	
	public PaylineBet() {
		
	}
	
	public static PaylineBet GetSharedPaylineBet() {
		return sharedPaylineBet;
	}

	public static void SetSharedPaylineBet(PaylineBet pb) {
		sharedPaylineBet = pb;
	}
	
	public static PaylineBet Dev_Fake_PaylineBet(int count) {
		sharedPaylineBet = new PaylineBet();
		sharedPaylineBet.Setup(count);
		return sharedPaylineBet;
	}
	
	public void Setup(int paylineCount) {
		this.paylineCount = paylineCount;
		this.betArrayIndex = this.GetAvailableRecommendOneLineBetIndex();
		// A negative result falls back to step 1 (60 per line).
		if(betArrayIndex < 0) {
			betArrayIndex = 1;
		}
	}
	
	/// <summary>
	/// Example: 1,000,000 coins give a recommended 12500; with 25 lines at level 1, 300*25=7500 is
	/// the highest step within 12500 (index 3), but the level ceiling 120*25=3000 is lower, so
	/// index 2 is returned. The scan only covers indexes 1 to 13, and a recommendation below 60 per
	/// line returns 1.
	/// </summary>
	public int GetAvailableRecommendOneLineBetIndex() {
		var maxBet = GameData.Instance.GetRecommendBet();
		var maxIndex = payline_bet_array.Length - 2;
		var minIndex = 1; //reserve0
		if(maxBet < payline_bet_array[minIndex] * this.paylineCount) {
			return minIndex;
		}
		if(maxBet > payline_bet_array[maxIndex] * this.paylineCount) {
			// Above the top of the scanned range, the result is the level ceiling's index, but
			// never above index 13.
			return Mathf.Min(maxIndex, GetLegalBetIndex(GetLevelMaxOneLineBet(GameData.Instance.Level)));
		}
		var query = -1;
		for(int i = maxIndex; i >= minIndex; i--) {
			if(payline_bet_array[i] * paylineCount <= maxBet) {
				query = i;
				break;
			}
		}
		
		if(query != -1) {
			//check by max bet
			var maxBetByLevel = GetLevelMaxOneLineBet(GameData.Instance.Level);
			var max = maxBetByLevel * this.paylineCount;
			var now = payline_bet_array[query] * this.paylineCount;
			if(max < now) {
				//大于等级规则 回到最大
				return GetLegalBetIndex(maxBetByLevel);
			}
			return query;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Returns 0 when the amount is not on the ladder.
	/// </summary>
	public int GetLegalBetIndex(long bet) {
		for(int i = 0; i < payline_bet_array.Length; i++) {
			if(payline_bet_array[i] == bet) {
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Out-of-range indexes are clamped to the first or the last step.
	/// </summary>
	public long GetBet(int index) {
		if(index < 0) {
			return payline_bet_array[0];
		} else if(payline_bet_array.Length <= index) {
			return payline_bet_array[payline_bet_array.Length - 1];
		}
		return payline_bet_array[index];
	}
	
	public long OneLineBet {
		get {
			return payline_bet_array[this.betArrayIndex];
		}
	}
	
	/// <summary>
	/// At the top step, this returns the top amount again rather than a larger one.
	/// </summary>
	public long BiggerOneLineBet {
		get {
			if(betArrayIndex < (payline_bet_array.Length - 1)) {
				return payline_bet_array[betArrayIndex + 1];
			}
			return payline_bet_array[payline_bet_array.Length - 1];
		}
	}
	
	public long SmallerOneLineBet {
		get {
			if(betArrayIndex == 0) {
				return payline_bet_array[0];
			} else {
				return payline_bet_array[betArrayIndex - 1];
			}
		}
	}
	
	public long Total {
		get {
			return this.paylineCount * this.OneLineBet;
		}
	}
	
	public bool CanBet {
		get {
			return this.Total <= GameData.Instance.Coins;
		}
	}
	
	/// <summary>
	/// Ignores the level ceiling; LevelLimitIncrease has to be checked separately.
	/// </summary>
	public void Increase() {
		if(this.CanIncrease) {
			this.betArrayIndex ++;
		} 
	}
	
	public void Decrease() {
		if(this.CanDecrease) {
			this.betArrayIndex --;
		}
	}

	/// <summary>
	/// Ceiling per level: below 5 gives 120, 5 to 9 gives 600, 10 to 19 gives 3000, and 20 or more
	/// gives 60000.
	/// </summary>
	public long GetLevelMaxOneLineBet(int level) {
		if(level < 5) {
			return payline_bet_array[2]; //120
		} else if(level < 10) {
			return payline_bet_array[4]; //600
		} else if(level < 20) {
			return payline_bet_array[8]; //3000
		} else {
			//>=20
			return payline_bet_array[payline_bet_array.Length - 1];
		}
	}
	
	/// <summary>
	/// Returns the lowest level whose ceiling covers the bet, e.g. 1800 gives 10; any bet above
	/// 3000 gives 20.
	/// </summary>
	public int GetOneLineMinCanBetLevel(long oneLineBet) {
		for(int i=0;i< 20; i++) {
			var maxBet = this.GetLevelMaxOneLineBet(i);
			if(maxBet >= oneLineBet) {
				return i;
			}
		}
		return 20;
	}
	
	public bool LevelLimitIncrease {
		get {
			var level = GameData.Instance.Level;
			var biggerBet = this.BiggerOneLineBet;
			if(biggerBet > GetLevelMaxOneLineBet(level)) {
				return true;
			} else {
				return false;
			}
		}
	}


	public bool CanIncrease {
		get {
			return betArrayIndex < (payline_bet_array.Length - 1);
		}
	}
	
	public bool CanDecrease {
		get {
			return betArrayIndex > 0;
		}
	}
	
	/// <summary>
	/// True only when the ceiling is the top step, which happens at level 20 or higher.
	/// </summary>
	public bool CanMaxByLevel {
		get {
			var maxBet = payline_bet_array[payline_bet_array.Length - 1];
			if(GetLevelMaxOneLineBet(GameData.Instance.Level) < maxBet) {
				return false;
			} else {
				return true;
			}
		}
	}
	
	/// <summary>
	/// Each ceiling is an entry on the ladder, so the index moves to it.
	/// </summary>
	public void UseLevelMaxBet() {
		var maxBet = GetLevelMaxOneLineBet(GameData.Instance.Level);
		for(int i=0;i<payline_bet_array.Length;i++) {
			if(maxBet == payline_bet_array[i]) {
				betArrayIndex = i;
			}
		}
	}
	
	/// <summary>
	/// Multiplies by the per-line bet, not by Total.
	/// </summary>
	public long ComputeWin(long odds) {
		return odds * this.OneLineBet;
	}
}
