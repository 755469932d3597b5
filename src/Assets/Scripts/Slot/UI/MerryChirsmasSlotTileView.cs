/*
 * Highlights a winning tile by giving its base image and its directly parented extra images a
 * brightness material, then animating that material's "_Brightness" float through
 * MaterialPropertyAnimation. CancelAnimateTile removes those materials and stops pending invokes
 * on the animation component. It runs both from the animation's completion callback and from
 * onGameWillSpin, which Start subscribes and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(MaterialPropertyAnimation))]
public class MerryChirsmasSlotTileView : SlotTileView {

	public MaterialPropertyAnimation materialController;

	private Material _brightnessMaterial;

	public Material brightnessMaterial
	{
		get
		{
			// Loaded on first access and then cached. The asset name ends with the tile's reel
			// index, so the path is materialsPath + "0" on reel 0 and materialsPath + "2" on reel
			// 2.
			if (_brightnessMaterial == null)
			{
				Material matera = ResourcesEx.Load<Material>(materialsPath + attachedTile.attachLine.indexAtSlot.ToString());
				_brightnessMaterial = matera;
			}
			return _brightnessMaterial;
		}
	}

	public string materialsPath = "fire_cannon/Materials/亮度_遮罩";
	void Start ()
	{
		materialController = GetComponent<MaterialPropertyAnimation> ();
		GameEventHandler.Instance.onGameWillSpin += CancelAnimateTile;
	}

	void OnDestroy ()
	{
		GameEventHandler.Instance.onGameWillSpin -= CancelAnimateTile;	
	}

	public override void AnimateTile ()
	{
        attachedTile.baseImage.material = brightnessMaterial;
		if (attachedTile.otherImages.Count != 0) {
			foreach (Image i in attachedTile.otherImages) {
				// Only images whose parent is the tile itself get the material; deeper descendants
				// keep theirs.
				if (i.transform.parent == attachedTile.transform) {
					i.material = brightnessMaterial;
				}
			}
		}
        // When the animation completes, the callback runs the same reset as a spin interruption.
        this.materialController.AnimationFloatProperty (brightnessMaterial, "_Brightness", 2.5f, 0.8f, 0.25f, 1024, (delegate {
			CancelAnimateTile();
		}));
	}

	public override void CancelAnimateTile ()
	{
		attachedTile.baseImage.material = null;
		// The addition image is cleared only while it is enabled.
		if (attachedTile.additionImage.enabled) {			
			attachedTile.additionImage.material = null;
		}
		if (attachedTile.otherImages.Count != 0) {
			foreach (Image i in attachedTile.otherImages) {
				if (i.transform.parent == attachedTile.transform) {
					i.material = null;
				}
			}
		}
		materialController.CancelInvoke ();
	}
}
