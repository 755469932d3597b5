/*
 * Plays a looping light chase over allImages when a spin result with a positive win is fixed. When
 * the next spin is prepared, it stops the chase and resets every image to 0.3 alpha.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using DG.Tweening;

public class ImageBlinking : MonoBehaviour {
	public Image[] allImages;
	
	private Sequence winSequence;
	
	private List<Image> blinkImages = new List<Image> ();
	private List<Tween> endlessTween = new List<Tween> ();

	public ImageSpriteAnimation vineLight;

	// Use this for initialization
	void Start () {
		GameEventHandler.Instance.onSlotResultFixed += SlotWinAction;
		GameEventHandler.Instance.onGamePrepareSpin += StopBlinks;
	}
	
	void OnDestroy()
	{
		GameEventHandler.Instance.onSlotResultFixed -= SlotWinAction;
		GameEventHandler.Instance.onGamePrepareSpin -= StopBlinks;
	}
	
	private void SlotWinAction(int win)
	{
		if (win > 0) {
			vineLight.enabled = true;
			winSequence = DOTween.Sequence ();
			
			for (int count = 0; count < allImages.Length; count ++) {
				// Images are visited from last to first. Each one brightens in 0.05 s, then dims
				// after 0.3 s in a tween outside the sequence. One pass over n images therefore
				// lasts n × 0.05 + 1 s, e.g. 1.2 s for four images.
				var img = allImages[allImages.Length - 1 - count];
				var color = img.color;
				color.a = 0.3f;
				img.color = color;
				
				winSequence.Append (img.DOFade (1, 0.05f).OnComplete(()=>{
					
					img.DOFade (0.3f, 0.1f).SetDelay (0.3f);
				}));
			}
			
			winSequence.AppendInterval (1);
			winSequence.SetLoops (-1);
		}
	}
	
	private void StopBlinks()
	{
		winSequence.Kill ();
		
		for (int count = 0; count < allImages.Length; count ++) {
			var color = allImages[count].color;
			color.a = 0.3f;
			allImages[count].color = color;
		}

		vineLight.enabled = false;
	}
}
