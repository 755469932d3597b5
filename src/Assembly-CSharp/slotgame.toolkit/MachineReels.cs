/*
 * Drives the reels under this transform, one SlotMachineReel per child. Setup builds the reels
 * once from the child positions and gives each the same TurnDurationConfig. Callers start reels by
 * index, stop them at once or after a delay, or stop the first reel still loop turning in a range.
 * Reel completion callbacks are forwarded to the public actions with the reel index. Setup must
 * run before any turn, end or loop-turning query, because those index the reels array.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvdeNor;

namespace slotgame.toolkit
{
	public class MachineReels : MonoBehaviour {

		public int viewYCount;

		public Action<int> OnTurn1Complete;
		public Action<int> OnLoopTurnComplete;
		public Action<int> OnOutbackComplete;

		SlotMachineReel[] reels;

		int[] startIndexes;

		/// <summary>
		/// Stays -1 until a turn starts, then holds the index of the most recent TurnReel call.
		/// </summary>
		int lastTurnReel = -1;

		public void Setup(TurnDurationConfig config){
			SetupReels();
			foreach(SlotMachineReel machineReel in reels){
				machineReel.durationConfig = config;
			}
		}

		public int GetFirstLoopTurnningReel(){
			for(int i = 0 ;i<this.transform.childCount;i++){
				if(IsLoopTurning(i)){
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// When no later reel is loop turning, returns the last child index rather than -1, unlike
		/// GetFirstLoopTurnningReel.
		/// </summary>
		public int NextTurningReel(int reelIndex){
			for(int i = reelIndex + 1 ;i<this.transform.childCount;i++){
				if(reels[i].IsLoopTurning()){
					return i;
				}
			}
			return this.transform.childCount - 1;
		}

		public int LastTurnReel{
			get{
				return this.lastTurnReel;
			}
		}

		public bool IsLoopTurning(int x)
		{
			return reels[x].IsLoopTurning();
		}

		public void TurnReel(int x){
			lastTurnReel = x;
			reels[x].StartTurn();
		}

		/// <summary>
		/// Starts reels 0 to count-1 in order, so lastTurnReel ends at count-1.
		/// </summary>
		public void TurnReels(int count){
			for(int i = 0 ;i<count ; i++){
				TurnReel(i);
			}
		}

		public void TurnReels(){
			TurnReels( this.transform.childCount );
		}

		public void EndReel(int x , float delay){
			StartCoroutine(_EndReel(x , delay) );
		}

		public void EndReel(int x){
			reels[x].EndTurn();
		}

		public void EndReel(params int[] xarray){
			for(int i =0;i<xarray.Length;i++){
				EndReel(xarray[i]);
			}
		}

		public void EndTurnFirstLoopTurning(int start){
			for(int i = start;i<this.transform.childCount;i++){
				if(IsLoopTurning(i)){
					EndReel(i);
					break;
				}
			}
		}

		public void EndTurnFirstLoopTurning(int start , int end){
			// end is clamped to the last child index, and the range is inclusive.
			for(int i = start, j = Mathf.Min(this.transform.childCount - 1 , end) ;i<=j;i++){
				if(IsLoopTurning(i)){
					EndReel(i);
					break;
				}
			}
		}

		public void EndTurnFirstLoopTurning(int start , float delay){
			for(int i = start;i<this.transform.childCount;i++){
				if(IsLoopTurning(i)){
					EndReel(i , delay);
					break;
				}
			}
		}
		void SetupReels(){
			// Reels are built only once; later Setup calls just replace the duration config, so
			// later changes to the children are not picked up.
			if(reels != null){ 
				return ;
			}
			// Example: a height of 300 with viewYCount 3 gives cellHeight 100. With a percentage
			// of 0.2 the over distance is 20, so a reel at y 50 gets 50, -50 and 30.
			float cellHeight = (transform as RectTransform).rect.height / viewYCount;
			float overTurnDistance = cellHeight * SlotAnimationConfig.overTurnDistancePercentage;
			reels = new SlotMachineReel[this.transform.childCount];
			// Counts down from the last child; each pass writes only its own slot.
			for(int i = reels.Length ; --i>=0;){
				SlotMachineReel reel = new SlotMachineReel();
				reel.index = i;
				reel.tf = transform.GetChild(i);
				float localY = reel.tf.localPosition.y;
				reel.positionConfig = new TurnPositionConfig(reel.tf.localPosition.y , localY - cellHeight , localY - overTurnDistance);
				reel.OnTurn1Complete = Turn1Complete;
				reel.OnLoopTurnComplete = LoopTurnComplete;
				reel.OnOutbackComplete = OutbackComplete;
				reels[i] = reel;
			}
		}

		void Turn1Complete(int index){
			if(OnTurn1Complete != null ){
				OnTurn1Complete(index);
			}
		}
		void LoopTurnComplete(int index){
			if(OnLoopTurnComplete != null ){
				OnLoopTurnComplete(index);
			}
		}

		void OutbackComplete(int index){
			if(OnOutbackComplete != null ){
				OnOutbackComplete(index);
			}
		}

		IEnumerator _EndReel(int x , float delay){
			yield return new WaitForSeconds(delay);
			reels[x].EndTurn();
		}

	}
}
