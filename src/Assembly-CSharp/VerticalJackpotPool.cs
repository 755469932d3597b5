/*
 * Shows the pools of a chosen SlotJackpot, or hides itself for SlotJackpot.None. SetSlotJackpot
 * gets the pool set from JackpotCenter, shows as many entries as the set has, and polls UpdateUI
 * every second through InvokeRepeating. OnDisable and each new setup cancel the poll first, so
 * only one poll is running at a time.
 */
using UnityEngine;
using EvdeNor;

public class VerticalJackpotPool : MonoBehaviour {

	public SlotJackpot slotJackpot;

	public GameObject[] jackpots;
	public JumpText[] jackpotAmount;

	private SlotGameJackpot slotGameJackpot;

	public void SetSlotJackpot(SlotJackpot slotJackpot){
		this.slotJackpot = slotJackpot;
		SetupJackpot();
	}

	#region Life

	void OnDisable(){
		this.CancelInvoke("UpdateUI");
	}

	#endregion

	void SetupJackpot(){
		this.CancelInvoke("UpdateUI");
		if(slotJackpot != SlotJackpot.None){
			gameObject.SafeSetActive(true);
			slotGameJackpot = JackpotCenter.GetSlotJackpot(slotJackpot);
			// Hides the surplus slots; Count must not exceed the length of jackpots or
			// jackpotAmount.
			for(int i = slotGameJackpot.Count ;i<jackpots.Length ;i++){
				jackpots[i].SafeSetActive(false);
			}
			for(int i = 0 ;i<slotGameJackpot.Count;i++){
				jackpots[i].SafeSetActive(true);

				jackpotAmount[i].Jump( slotGameJackpot.GetJackpotPool(i), false );
			}
			// With a single pool, the first entry's child named "GradnLabel" is hidden.
			if(slotGameJackpot.Count ==1){
				jackpots[0].transform.Find("GradnLabel").gameObject.SafeSetActive(false);
			}
			this.InvokeRepeating("UpdateUI",0,1);
		}else{
			gameObject.SafeSetActive(false);
		}
	}

	/// <summary>
	/// slotGameJackpot is set only in SetupJackpot, which also starts this repeating call.
	/// </summary>
	void UpdateUI(){
		for(int i = 0 ;i<slotGameJackpot.Count;i++){
			jackpotAmount[i].Jump(slotGameJackpot.GetJackpotPool(i),true);
		}
	}
}
