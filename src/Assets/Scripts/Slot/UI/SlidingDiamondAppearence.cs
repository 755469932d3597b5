/*
 * Adds a side-light prefab to the slot machine and places the reel frames, the per-reel halos and
 * the wide halo at fixed coordinates, and it enables the payline image. OnDestroy clears the
 * factory's static instance and animation root.
 */
using UnityEngine;

public class SlidingDiamondAppearence : SceneViewAppearenceFactory<SlidingDiamondAppearence> {


	public string lightPath = "fire_cannon/Prefabs/sideLight";

	public SlidingDiamondAppearence(){}


	void OnDestroy(){
		// Both static fields are reset so they no longer point at this destroyed object.
		SceneViewAppearenceFactory<SlidingDiamondAppearence>.instance = null;
		SceneViewAppearenceFactory<SlidingDiamondAppearence>.animationRoot = null;
	}
	public override void SetupViewAppearence() {
		GameObject lightRes = ResourcesEx.Load<GameObject>(lightPath);
		GameObject temp = GameObject.Instantiate(lightRes);
		GameObject middleRoot = GameObject.Find("Canvas/slotMachineObject/addon-middle");
		// The light is parented to addon-middle with worldPositionStays false, then centred and
		// given unit scale. If that path is missing, Find returns null and the next access throws.
		temp.transform.SetParent(middleRoot.transform,false);
		temp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		temp.transform.localScale = Vector3.one;

		SetupDecoration();
	
	}
	//anchoredPosition = (41,0)     
	//anchoredPosition = (0,0)
	//anchoredPosition = (-41,0)
	//sizeDelta (288, 423)
	public override void SetupLineFrame(RectTransform[] lines){

	

		Vector2[] anchorPos = new Vector2[]{
			new Vector2(41f, 0f),
			new Vector2(0f, 0f),
			new Vector2(-41f, 0f),
		};
		Vector2[] size = new Vector2[]{
			new Vector2(288f, 423f),
			new Vector2(288f, 423f),
			new Vector2(288f, 423f)
		};
		// Because the index is taken modulo 3, a fourth line reuses the first position, and so on.
		for (int i=0; i<lines.Length; ++i){
				lines[i].anchoredPosition = anchorPos[i%3] ;
			lines[i].sizeDelta = size[i%3];
		}
	
	}
	//sizeDelta (448, 512)
	public override void SetuplineHalosFrame(RectTransform[] lineHalos){
	
		Vector2[] anchorPos = new Vector2[]{
			new Vector2(-301f, -3f),      
			new Vector2(0f, -3f),
			new Vector2(301f, -3f)
		};
		Vector2[] size = new Vector2[]{
			new Vector2(448f, 512f),
			new Vector2(448f, 512f),
			new Vector2(448f, 512f)
		};

		// The index is used directly, so this expects at most three halos, spaced 301 units apart
		// around the middle one.
		for (int i=0; i<lineHalos.Length; ++i){
			lineHalos[i].anchoredPosition = anchorPos[i];
			lineHalos[i].sizeDelta = size[i];
		}
	}

	// sizeDelta (1058.2, 512)
	public override void SetupbigHaloFrame(RectTransform bigHalo){
		bigHalo.anchoredPosition = new Vector2(0f, -3f);
		bigHalo.sizeDelta = new Vector2(1058.2f, 512f);
	}


	public override void SetupPaylineImage(UnityEngine.UI.Image payline){ 
		payline.enabled = true;
	}


}
