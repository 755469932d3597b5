/*
 * Plays a frame animation on a UI Image by loading numbered sprites one at a time, on an Invoke
 * timer of 1/FPS seconds. Sprites come either through ResourcesEx or from the scene asset bundle.
 * Enabling the object cancels any pending frame and restarts the chain. AnimationAction callbacks
 * fire at a fraction of the frame count. A non-looping run ends by calling completion and,
 * optionally, fading out and destroying the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class ImageSpriteFrameAnimation : MonoBehaviour {

	public bool spriteFormAssetBundle;
	public string imagePathAtAssetBundle;

	public string imagePath;
	public int animationStartIndex;
	public int totalFramesCnt;
	private Image image;
	private int cur;

	public float FPS = 60.0f;
	public bool loop;

	public bool autoDestroy = true;
	public bool fadeOut = true;

	public System.Action completion;

	private List<AnimationAction> actions = new List<AnimationAction>();

	public void addAction(AnimationAction ac)
	{
		if (ac == null)
			return;

		actions.Add (ac);
	}

	public void FireAnimation () {
		if (image == null) {
			image = GetComponent <Image> ();
		}

		Invoke ("SpriteConversion", (1/FPS));
	}

	private void SpriteConversion() {
		if (cur == totalFramesCnt) {
			
			checkAnimationAction ();
			cur = 0;
			
			if (!loop) {
				
				if(completion != null)
					completion();
				
				if (autoDestroy) {
					if(fadeOut) {
						image.DOFade (0, 0.5f).OnComplete (() => {
							Destroy(this.gameObject, 0.05f);
						});
					}
					else
						Destroy(this.gameObject);
				}
				
				return;
			}
		}

		// Frame names are the base path plus a bracketed number; e.g. start index 1 and cur 0
		// append "(1)".
		string path = imagePath + string.Format("({0})", animationStartIndex + cur);
		if (spriteFormAssetBundle) {
			path = imagePathAtAssetBundle + string.Format("({0})", animationStartIndex + cur);
		}

		checkAnimationAction ();

		if (!spriteFormAssetBundle) {
			image.sprite = ResourcesEx.Load<Sprite>(path);
		}else {
			image.sprite = SlotSceneManager.Instance.sceneBundle.LoadAsset<Sprite> (path);
		}
		cur ++;
		
		Invoke ("SpriteConversion", (1/FPS));
	}

	private void checkAnimationAction ()
	{
		for (int count = 0; count < actions.Count; count ++) {
			var act = actions[count];
			// With 20 frames, position 0.5 fires at frame 10, and 1.0 fires at the end check where
			// cur equals totalFramesCnt. isDone limits each action to one run, even when the
			// animation loops.
			if ((int)(act.actionPosition * totalFramesCnt) == cur) {
				act.DoAction();
			}
		}
	}

	private void OnEnable () {
		CancelInvoke ("SpriteConversion");
		Invoke ("FireAnimation", 0);
	}
}

public class AnimationAction
{
	public float actionPosition;
	public System.Action todo;
	public bool isDone;

	public AnimationAction(float position, System.Action todo = null)
	{
		actionPosition = position;
		this.todo = todo;
	}
	
	public void DoAction()
	{
		if (isDone)
			return;

		if (todo != null) {
			todo();
		}
		
		isDone = true;
	}
}
