/*
 * Fades a button and its child label in when the game enters the Normal state, and out when it
 * leaves it, using DOTween colour tweens. Each direction first kills the opposite tween. Each
 * tween clears its own field on completion, so a repeated event does not stack a second tween.
 */
using UnityEngine;

using DG.Tweening;

public class GUIStateButton : MonoBehaviour {

	public UnityEngine.UI.Button btn;
	public UnityEngine.UI.Text title;
	private UnityEngine.UI.Image img;

	private DG.Tweening.Tween btnEnterTween;
	private DG.Tweening.Tween titelEnterTween;

	private DG.Tweening.Tween btnExitTween;
	private DG.Tweening.Tween titleExitTween;

	void Start()
	{
		// These lookups replace any button or title assigned in the inspector.
		btn = GetComponent<UnityEngine.UI.Button> ();
		img = btn.GetComponent<UnityEngine.UI.Image> ();
		title = btn.GetComponentInChildren <UnityEngine.UI.Text> ();

		GameEventHandler.Instance.onEnterState += PrepareButtonUIForEnterState;
		GameEventHandler.Instance.onExitState += PrepareButtonUIForExitState;
	}

	void OnDestroy()
	{
		GameEventHandler.Instance.onEnterState -= PrepareButtonUIForEnterState;
		GameEventHandler.Instance.onExitState -= PrepareButtonUIForExitState;
	}
	
	private void PrepareButtonUIForEnterState(string state)
	{
		if (string.Equals(state, "Normal")) {
			if(btn != null) {
				if(btnExitTween != null) {
					// Kill(false) skips OnComplete, so the field is cleared here by hand.
					btnExitTween.Kill(false);
					btnExitTween = null;
				}

				if(btnEnterTween == null) {
					btnEnterTween = img.DOColor(Color.white, 0.2f).OnComplete(()=>{
						// Clicks are re-enabled only after the 0.2 s fade-in finishes.
						btn.interactable = true;
						btnEnterTween = null;
					});
				}
			}

			if(title != null) {
				if(titleExitTween != null) {
					titleExitTween.Kill(false);
					titleExitTween = null;
				}

				if(titelEnterTween == null) {
					titelEnterTween = title.DOColor(Color.white, 0.2f).OnComplete(()=>{
						titelEnterTween = null;
					});
				}
			}

		}
	}

	private void PrepareButtonUIForExitState(string state)
	{
		if (string.Equals(state, "Normal")) {
			if(btn != null) {
				if(btnEnterTween != null) {
					btnEnterTween.Kill(false);
					btnEnterTween = null;
				}
				
				// The button is disabled at once rather than after the fade, so no click gets
				// through while it dims.
				btn.interactable = false;
				if(btnExitTween == null) {
					btnExitTween = img.DOColor(new Color(200f/255f, 200f/255f, 200f/255f, 0.5f), 0.2f).OnComplete(()=>{
						btn.interactable = false;
						btnExitTween = null;
					});
				}
			}

			if(title != null) {
				if(titelEnterTween != null) {
					titelEnterTween.Kill(false);
					titelEnterTween = null;
				}
				
				if(titleExitTween == null) {
					titleExitTween = title.DOColor(Color.gray, 0.2f).OnComplete(()=>{
						titleExitTween = null;
					});
				}
			}
		}

	}
}
