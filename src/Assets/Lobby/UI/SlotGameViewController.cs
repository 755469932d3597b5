/*
 * Applies the current scene's look to the slot machine UI at start. The scene's appearance object
 * sets up its decoration and any assigned line-frame, halo and payline references. The background
 * and frame sprites are then loaded from paths in the scene settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotGameViewController : MonoBehaviour {

	public UnityEngine.UI.Image background;
	public UnityEngine.UI.Image slotFrame;

	public UnityEngine.UI.Image[] lineFrames;
	public UnityEngine.UI.Image[] lineMasks;
	public RectTransform[] LineFramesRTs;
	public RectTransform[] LineHaloRTS;
	public RectTransform bigHaloRT;

	public UnityEngine.UI.Image paylineImage;

	// Use this for initialization
	void Start () {

		SceneViewAppearence theScenAppearence = SceneViewAppearence.ViewAppearenceForScene(SlotSceneInfo.getSceneName());
		theScenAppearence.SetupViewAppearence();

		if(LineFramesRTs != null)
		{
			theScenAppearence.SetupLineFrame(LineFramesRTs);
		}
		if (LineHaloRTS!= null) {
			theScenAppearence.SetuplineHalosFrame(LineHaloRTS);
		}
		if (bigHaloRT != null) {
			theScenAppearence.SetupbigHaloFrame(bigHaloRT);
		}

		if(paylineImage != null)
		{
			theScenAppearence.SetupPaylineImage(paylineImage);
		}

		// Setup Frame Appearence
		Sprite[] lineFrameImage = ResourcesEx.LoadAll<Sprite>(SlotSceneInfo.getSceneValueForKey("slotFrame"));

		//设置背景
		background.sprite = ResourcesEx.Load<Sprite>(SlotSceneInfo.getSceneValueForKey("background"));

		// Sprite 0 of the sheet is the outer frame, and line i uses sprite i+1 for both its frame
		// and its mask. The sheet therefore needs lineFrames.Length + 1 sprites, and lineMasks
		// needs at least as many entries as lineFrames.
		slotFrame.sprite = lineFrameImage[0];
		
		for (int i=0 ; i<lineFrames.Length; ++i){
			lineFrames[i].sprite = lineFrameImage[i+1];
			lineMasks[i].sprite = lineFrameImage[i+1];
		}


	}
	

}
