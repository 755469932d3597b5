/*
 * Places reward labels around a circle and spins a wheel onto a random cell. LayoutChildren and
 * UpdateContent arrange and label the children. TurnWheel precomputes the motion and the landing
 * index, then Update turns the wheel each frame until totalT and reports the index through
 * onTurnComplete. The segment count is rewards.Length, or the child count when rewards is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WheelRewardLayout : EasyMonoBehaviour {

	public int[] rewards;

	[Range(-360,360)]
	public float start = -90;

	#region Turn
	public Transform wheelTf;

	public int speedupCell = 8;
	public float speedupT = 0.3f;

	public int slowdownCell = 16;

	bool turnWheel;
	float rotateTime;
	ComputeWheelParams wheelParams;

	int bonusIndex;
	public Action<int> onTurnComplete;
	#endregion

	public void TurnWheel(){
		int num = rewards.Length;
		if(num == 0){
			num = transform.childCount;
		}
		if(num == 0){
			return;
		}
		// Example: 8 cells are 45 degrees each, so the speed-up covers 8 cells (360), the constant
		// phase 1 cell (45) and the slow-down 16 plus r cells.
		float oneCellAngle = 360f / num;
		int bonusCell = 1;
		// The integer Random.Range excludes its upper bound, so r is 0 to num-1 and any cell can
		// be the landing cell.
		int slowdownCell = this.slowdownCell + UnityEngine.Random.Range(0,num);
		float speedupD = speedupCell * oneCellAngle;
		float constantTotalD = bonusCell * oneCellAngle;
		float slowdownD = slowdownCell * oneCellAngle;
		wheelParams = ComputeWheelParams.GetParams2( speedupT , speedupD , constantTotalD , slowdownD);
		// Starting from the current z angle lets a new spin continue from where the last one
		// stopped.
		wheelParams.baseD = wheelTf.localRotation.eulerAngles.z;
		// Example: baseD 90 with 45-degree cells is cell 2; with r 3 this gives 2+8+1+19 = 30, and
		// 30 % 8 = 6.
		bonusIndex = ((int)Mathf.Round(wheelParams.baseD / oneCellAngle) + speedupCell + bonusCell + slowdownCell) %num;
		rotateTime = 0;
		turnWheel = true;
	}

	public void UpdateContent(){
		for(int i =0;i<rewards.Length;i++){
			transform.GetChild(i) .GetComponent<Text>().text = string.Format("x{0}",rewards[i]);
		}
	}

	public void LayoutChildren(){
		Transform root = this.transform;
		for(int i =0;i<  root.childCount;i++){
			Transform item = root.GetChild(i);
			Vector3 startLocalPosition = item.localPosition;
			// The radius is each child's current distance from the centre, so layout keeps the
			// radius and only changes the angle.
			float radius = Mathf.Sqrt(startLocalPosition.x*startLocalPosition.x + startLocalPosition.y* startLocalPosition.y);
			int num = rewards.Length == 0 ?root.childCount : rewards.Length;
			LayoutInfo layout = ComputePosition(i , num , start , radius);
			item.localPosition = layout.position;
			item.localRotation = layout.rotate;
		}
	}

	void Update(){
		if(turnWheel){
			rotateTime+= Time.deltaTime;
			// ComputeRotate gives the distance turned so far, which is added to the starting
			// angle.
			float rotate = wheelParams.ComputeRotate(rotateTime) + wheelParams.baseD;
			wheelTf.localRotation = Quaternion.Euler(0,0,rotate);
			if(rotateTime >= wheelParams.totalT){
				turnWheel = false;
				if(onTurnComplete!=null){
					onTurnComplete(bonusIndex);
				}
			}
		}
	}

	class LayoutInfo{
		public Vector3 position;
		public Quaternion rotate;
	}

	/// <summary>
	/// Example: start -90 with 4 cells puts index 0 at -90 degrees, (0,-r), and index 1 at 0
	/// degrees, (r,0). Each label's z rotation equals its angle.
	/// </summary>
	LayoutInfo ComputePosition(int index , int count , float start ,float radius){
		LayoutInfo layoutInfo = new LayoutInfo();
		float angle = Mathf.PI*2 / count;

		float currentAngle = Mathf.Deg2Rad * start;
		float realAngle = index* angle +currentAngle;

		float degree = realAngle *Mathf.Rad2Deg;

		float y = Mathf.Sin(realAngle);
		float x= Mathf.Cos(realAngle);
		layoutInfo.position = new Vector3( x * radius ,y*radius);
		layoutInfo.rotate = Quaternion.Euler(0,0,degree);
		return layoutInfo;
	}
}
