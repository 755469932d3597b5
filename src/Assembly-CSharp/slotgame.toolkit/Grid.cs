/*
 * Mirrors a reel's child positions: child i swaps localPosition with child count-1-i. With an odd
 * count the middle child keeps its place.
 */
using UnityEngine;

public class ReverseReelCellLocalposition
{
	public void Reverse(Transform reel){
		int numChildren = reel.childCount;
		int repeate = reel.childCount / 2;
		for(int i =0 ;i<repeate;i++){
			Vector3 startPos = reel.GetChild(i).localPosition;
			int index = numChildren - 1 - i;
			reel.GetChild(i).localPosition = reel.GetChild(index).localPosition;
			reel.GetChild(index).localPosition = startPos;
		}
	}
}
