/*
 * Represents one cell on a reel. It holds a base image, an optional overlay image, and the names
 * of the sprites shown on each. SetImageForSymbolID records the symbol and hands image selection
 * to the scene's SlotTileManager, which can call back into the two sprite setters. Each setter
 * loads the sprite from the scene asset bundle or from Resources, adding "_blur" to the name for
 * blurred frames. Start attaches a scene-specific SlotTileView that does the win highlighting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SlotTile : MonoBehaviour
{
	public SlotLine attachLine;
	public Image baseImage;
	public string baseImageString;
	public Image additionImage;
	public string addtionImageString;
	//method image is blur
	public bool isBlur = false;
	public List<Image> otherImages = new List<Image>();
	public SlotTileManager sceneTileManager;
	public SlotTileView viewController;	
	//current symbolID
	public int currentSymbolID;
	
	void Start ()
	{
		SetViewController ();
	}
	void SetViewController()
	{
		// Only "SlidingDiamond" and "MerryChirsmas" add a view component; for any other scene the
		// existing viewController field value is kept.
		string sceneName = SlotSceneInfo.getSceneName();
		if (sceneName.Equals ("SlidingDiamond")) {
			viewController = gameObject.AddComponent<SlidingDiamondSlotTileView>();
		} else if (sceneName.Equals("MerryChirsmas")) {
			viewController = gameObject.AddComponent<MerryChirsmasSlotTileView>();
		}
		viewController.attachedTile = this;
	}

	public void SetImageForSymbolID (int symbolID, bool blur = false)
    {
		currentSymbolID = symbolID;
		// The overlay is hidden before the manager chooses images, so an overlay from the previous
		// symbol does not linger unless the manager re-enables it through
		// setSpriteForAdditionImage.
		additionImage.enabled = false;		
		isBlur = blur;
		sceneTileManager.SetImageForTile (symbolID, blur, this);
	}

	public void setSpriteForBaseImage (string spriteName, bool blur = false)
	{
		string spriteNameToShow = spriteName;
		// For example, "seven" with blur set becomes "seven_blur"; the suffixed name is both
		// stored and loaded.
		if (blur) {
			spriteNameToShow += "_blur";
		}
		baseImageString = spriteNameToShow;


		// With bundles, the plain sprite name is the asset name; otherwise the name is appended to
		// the manager's SymbolSpriteBasePath for a Resources load.
		if(SlotSceneManager.Instance.useAssetBundle)
		{
			baseImage.sprite = SlotSceneManager.Instance.sceneBundle.LoadAsset<Sprite> (spriteNameToShow);
		}
		else baseImage.sprite = ResourcesEx.Load<Sprite> (sceneTileManager.SymbolSpriteBasePath + spriteNameToShow);
	}	

	public void setSpriteForAdditionImage (string spriteName, bool blur = false)
	{
		// Setting an overlay sprite always makes the overlay visible again.
		if (!additionImage.enabled) {
			additionImage.enabled = true;
		}

		string spriteNameToShow = spriteName;
		if (blur) {
			spriteNameToShow += "_blur";
		}
		addtionImageString = spriteNameToShow;

		if(SlotSceneManager.Instance.useAssetBundle)
		{
			additionImage.sprite = SlotSceneManager.Instance.sceneBundle.LoadAsset<Sprite> (spriteNameToShow);
		}
		else additionImage.sprite = ResourcesEx.Load<Sprite> (sceneTileManager.SymbolSpriteBasePath + spriteNameToShow);
	}

	/// <summary>
	/// Takes the other tile's symbol and then lets the scene manager copy whatever extra state it
	/// tracks, with the same blur flag.
	/// </summary>
	public void CopyForm (SlotTile tile, bool blur = false)
	{
		SetImageForSymbolID (tile.currentSymbolID, blur);
		sceneTileManager.ExtraOperationToCopy (this, tile, blur);
	}





}
