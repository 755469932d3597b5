/*
 * Implements the TripleDoubleHeart payline presenter. At creation it instantiates a Paylines
 * prefab under the machine's LineContainer and collects its five child line images. Showing a line
 * enables only the image whose index matches the line index. Winning tiles get a white tint, other
 * tiles a 0.3 grey tint, and ResetTiles puts every shown tile back to white. Only overlays that
 * are enabled are tinted.
 */
using UnityEngine;
using UnityEngine.UI;

public class TripleDoubleHeartPaylineSymbolManager : SlotPaylineSymbolManager
{
	//此scene要主动去设置payline的image	
	public Image[] paylineImages;
	

	private static TripleDoubleHeartPaylineSymbolManager mIns = null;
	private static object _lock = new object ();

	/// <summary>
	/// Has its own cached instance, separate from the base class's, and ManagerForScene hands it
	/// out for the TripleDoubleHeart scene.
	/// </summary>
	public static TripleDoubleHeartPaylineSymbolManager Instance
	{
		get
		{
			if (mIns == null)
			{
				lock (_lock)
				{
					GameObject mInsObj = GameObject.Find("Canvas");
					mIns = mInsObj.AddComponent<TripleDoubleHeartPaylineSymbolManager>();
					// The images are set up right after the component is added, so the hooks have
					// images to toggle from the first access.
					mIns.SetupPaylineImages();
				}

			}				
			return mIns;
		}
	}
	public void SetupPaylineImages()
	{
		GameObject lineContainer = GameObject.Find ("Canvas/slotMachineObject/LineContainer");

		GameObject paylines = ResourcesEx.Load<GameObject> ("fire_cannon/Prefabs/TripleDoubleHeart/Paylines");

		GameObject paylineObj = Instantiate (paylines);
		paylineObj.transform.SetParent (lineContainer.transform);
		paylineObj.transform.localScale = Vector3.one;
		paylineObj.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;

		paylineImages = new Image[5];
		for(int i = 0;i < 5;i++)
		{
			// Children are looked up by their names "1" to "5"; i = 0 finds
			// ".../Paylines(Clone)/1".
			string paylinePath = string.Format ("Canvas/slotMachineObject/LineContainer/Paylines(Clone)/{0}", i + 1);
			GameObject paylinei = GameObject.Find (paylinePath);
			Image paylineImage = paylinei.GetComponent<Image> ();
			paylineImages [i] = paylineImage;
		}
	}



	public override void HandlePaylineDisplay (int lineIdx)
	{
		for (int i = 0; i < paylineImages.Length; i++) {
			// With lineIdx 2, only the child named "3" is shown; an index outside 0-4 hides every
			// line.
			paylineImages [i].enabled = (i == lineIdx)?true:false;
		}
	}

	public override void HandleSymbolAtPayline (SlotTile symbolTile)
	{
		Color brighterColor = new Color (1f, 1f, 1f, 1f);
		symbolTile.baseImage.color = brighterColor;

		if (symbolTile.additionImage.enabled) {
			symbolTile.additionImage.color = brighterColor;
		}		
	}

	public override void HandleSymbolNotAtPayline (SlotTile symbolTile)
	{
		// Image colors multiply the sprite, so 0.3 grey darkens a non-winning tile while keeping
		// it opaque.
		Color darkColor = new Color (0.3f, 0.3f, 0.3f, 1f);
		symbolTile.baseImage.color = darkColor;

		if (symbolTile.additionImage.enabled) {
			symbolTile.additionImage.color = darkColor;
		}		
	}

	public override void ResetPayline ()
	{
		for (int i = 0; i < paylineImages.Length; i++) {
			paylineImages [i].enabled = false;
		}
	}

	public override void ResetTiles (SlotTile[][] resultTiles)
	{
        // Nothing has been shown before the first result, so a null grid returns early.
        if (resultTiles == null)
            return;
		Color normalColor = new Color (1f, 1f, 1f, 1f);
		for (int i = 0; i < resultTiles.Length; i++) {
			for (int j = 0; j < resultTiles[i].Length; j++) {
				SlotTile resultTile = resultTiles [i] [j];
				if (resultTile == null) {
					continue;
				}
				resultTile.baseImage.color = normalColor;

				if (resultTile.additionImage.enabled) {
					resultTile.additionImage.color = normalColor;
				}
			}
		}
	}
}
