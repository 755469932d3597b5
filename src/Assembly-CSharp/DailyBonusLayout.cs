using UnityEngine.Events;

/// <summary>
/// The daily wheel: turns as WheelRewardLayout does; once it stops, onTurnComplete is told and GetBonus is the
/// reward of the cell it stopped on.
/// </summary>
public class DailyBonusLayout : WheelRewardLayout {

	public new UnityEvent onTurnComplete = new UnityEvent();

	int bonus;

	void Awake(){
		base.onTurnComplete = index => {
			bonus = rewards[index];
			onTurnComplete.Invoke();
		};
	}

	public void TurnDailyWheel(){
		TurnWheel();
	}

	public int GetBonus(){
		return bonus;
	}
}
