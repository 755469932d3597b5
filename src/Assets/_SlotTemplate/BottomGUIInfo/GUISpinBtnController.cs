/*
 * Drives the slot machine's spin button and auto-spin toggle. Presses come in through TouchDown
 * and TouchUp, which start a frame-counting coroutine and choose between GUISlotMachine.Tap and
 * LongTap. TriggerTap and TriggerLongPress send the same commands and also play a click sound.
 * Start subscribes to GameEventHandler so that entering a state, tapping or long-pressing during a
 * spin, and entering or cancelling auto-spin each repaint the button's sprite, colours and two
 * labels. OnDestroy removes the same handlers under the same null checks.
 */
using UnityEngine;
using System.Collections;

public class GUISpinBtnController : MonoBehaviour {

	// for auto spin
	public UnityEngine.UI.Button AutoSpinBtn;
	public Sprite AutoOFF;
	public Sprite AutoON;
	public Sprite AutoOFFPress;
	public Sprite AutoONPress;

	// below for state button
	private bool didTriggerLongTap;
	public System.DateTime touchdownTime;
	public System.DateTime touchupTime;

	public UnityEngine.UI.Button SPIN_BUTTON;
	public UnityEngine.UI.Text SPIN_TITLE;
	public UnityEngine.UI.Text SUB_SPIN_TITLE;
	public UnityEngine.UI.Image SPIN_BTN_IMAGE;
	public Sprite greenSprite;
	public Sprite orangeSprite;

	UnityEngine.Color enableColor = new Color(1,1,1,1);
	UnityEngine.Color disableColor = new Color(1,1,1,0.5f);

	private string BtnStr_HoldForAuto = "HOLD FOR AUTO";
	private string BtnStr_HoldToCancel = "HOLD TO CANCEL";
	private string BtnStr_Spin = "SPIN";
	private string BtnStr_Stop = "STOP";

	public void TriggerLongPress()
	{
		GUISlotMachine.Instance.LongTap();
		SoundManager.Instance.PlayAudioEffect("autospin_click");
	}

	public void TriggerTap()
	{
		GUISlotMachine.Instance.Tap();
		SoundManager.Instance.PlayAudioEffect("spin_click");
	}

	void PrepareASUIForNormal()
	{
		AutoSpinBtn.image.sprite = AutoOFF;
		// spriteState is a struct returned by value, so the copy is edited and then assigned back
		// to the button.
		var spState = AutoSpinBtn.spriteState;
		spState.pressedSprite = AutoOFFPress;
		AutoSpinBtn.spriteState = spState;
	}

	void PrepareASUIForAutoSpin()
	{
		AutoSpinBtn.image.sprite = AutoON;
		var spState = AutoSpinBtn.spriteState;
		spState.pressedSprite = AutoONPress;
		AutoSpinBtn.spriteState = spState;
	}

	public void TouchDown()
	{
		// Cleared on every new press; the coroutine started here sends LongTap by itself if the
		// finger stays down for 30 frames.
		didTriggerLongTap = false;
		touchdownTime = System.DateTime.Now;
		StartCoroutine (pressTime());
	}
	
	public void TouchUp()
	{
		// The coroutine already sent LongTap for this press.
		if(didTriggerLongTap)
			return;

		// Stops pressTime before it reaches 30 frames, so a short press never also fires LongTap.
		StopAllCoroutines ();
		touchupTime = System.DateTime.Now;

		// A release measured at more than 500 ms still counts as a long tap even if fewer than 30
		// frames have passed, as happens at a low frame rate.
		if(isLongPress)
			GUISlotMachine.Instance.LongTap();
		else
			GUISlotMachine.Instance.Tap();
	}

	IEnumerator pressTime()
	{
		int presistTime = 0;

		while(true)
		{
			yield return null;
			presistTime += 1;

			// At 60 frames per second, 30 frames is 0.5 s, which matches the 500 ms threshold in
			// isLongPress.
			if(presistTime >= 30) // hard to understand, but count is 1 every frame.
			{
				didTriggerLongTap = true;
				GUISlotMachine.Instance.LongTap();
				StopAllCoroutines();
				break;
			}
		}
	}

	bool isLongPress
	{
		get {
			// Duration makes the span absolute, so the result does not depend on which timestamp
			// is later.
			return (touchupTime - touchdownTime).Duration().TotalMilliseconds > 500;
		}
	}

	void Start()
	{
		if (SPIN_BUTTON != null) {
			InitTextStrings ();
			// These handlers all write to SPIN_BUTTON and its labels, so they are hooked only when
			// the button is assigned.
			GameEventHandler.Instance.onEnterState += PrepareButtonUIForEnterState;
			GameEventHandler.Instance.onSpinBtnLongPressAtSpin += PrepareUIForSTOP_AUTO;
			GameEventHandler.Instance.onSpinBtnTapAtSpin += PrepareUIForDISABLE;
		}

		if (AutoSpinBtn != null) {
			GameEventHandler.Instance.onEnteringAutoSpin += PrepareASUIForAutoSpin;
			GameEventHandler.Instance.onCancelingAutoSpin += PrepareASUIForNormal;
		}

	}

	void OnDestroy()
	{
		if (SPIN_BUTTON != null) {
			GameEventHandler.Instance.onEnterState -= PrepareButtonUIForEnterState;
			GameEventHandler.Instance.onSpinBtnLongPressAtSpin -= PrepareUIForSTOP_AUTO;
			GameEventHandler.Instance.onSpinBtnTapAtSpin -= PrepareUIForDISABLE;
		}

		if (AutoSpinBtn != null) {
			GameEventHandler.Instance.onEnteringAutoSpin -= PrepareASUIForAutoSpin;
			GameEventHandler.Instance.onCancelingAutoSpin -= PrepareASUIForNormal;
		}
	}
	
	/// <summary>
	/// Maps a state name to its layout. Names other than these five are ignored, and Settle and
	/// Bonus leave the button as the previous state left it.
	/// </summary>
	private void PrepareButtonUIForEnterState(string state)
	{
		if (string.Equals(state, "Normal")) {
			PrepareUIForNormal ();
		}
		else if(string.Equals(state, "AutoSpin")) {
			PrepareUIForAutoSpin ();
		}
		else if(string.Equals(state, "Spin")) {
			PrepareUIForSpin ();
		}
		else if(string.Equals(state, "Settle")) {
			PrepareUIForSettle ();
		}
		else if(string.Equals(state, "Bonus")) {
			PrepareUIForBonus ();
		}
	}

	// call this once when sceneload
	private void InitTextStrings()
	{

	}

	private void PrepareUIForNormal()
	{
		// for button and text display
		SPIN_BUTTON.interactable = true;
		SPIN_TITLE.color = enableColor;
		SUB_SPIN_TITLE.color = enableColor;

		SPIN_BTN_IMAGE.sprite = greenSprite;

		SPIN_TITLE.enabled = true;
		SPIN_TITLE.text = BtnStr_Spin;
		SUB_SPIN_TITLE.enabled = true;
		SUB_SPIN_TITLE.text = BtnStr_HoldForAuto;
	}

	private void PrepareUIForAutoSpin()
	{
		SPIN_BUTTON.interactable = true;
		SPIN_TITLE.color = enableColor;
		SUB_SPIN_TITLE.color = enableColor;
		
		SPIN_BTN_IMAGE.sprite = greenSprite;
		
		SPIN_TITLE.enabled = true;
		SPIN_TITLE.text = BtnStr_Spin;
		SUB_SPIN_TITLE.enabled = true;
		SUB_SPIN_TITLE.text = BtnStr_HoldToCancel;
	}

	private void PrepareUIForSpin()
	{
		// for button and text display
		SPIN_BUTTON.interactable = true;
		SPIN_TITLE.color = enableColor;
		SUB_SPIN_TITLE.color = enableColor;

		SPIN_BTN_IMAGE.sprite = orangeSprite;
		
		SPIN_TITLE.enabled = true;
		SPIN_TITLE.text = BtnStr_Stop;
		// The subtitle offers cancel only when this spin was started from AutoSpin. If no
		// GUISlotMachine instance exists, the subtitle keeps its previous text.
		if (GUISlotMachine.Instance != null) {
			if (GUISlotMachine.Instance.Spin.fromState.stateType == GUIFSM.ProcessState.AutoSpin) {
				SUB_SPIN_TITLE.enabled = true;
				SUB_SPIN_TITLE.text = BtnStr_HoldToCancel;
			} else {
				SUB_SPIN_TITLE.enabled = false;
			}

		}
	}

	private void PrepareUIForSettle()
	{
	}

	private void PrepareUIForBonus()
	{
	}
	
	public void PrepareUIForDISABLE()
	{
		SPIN_BUTTON.interactable = false;
		SPIN_TITLE.color = disableColor;
		SUB_SPIN_TITLE.color = disableColor;
	}
	
	public void PrepareUIForSTOP_AUTO()
	{
		// Only a spin launched from AutoSpin switches to the plain STOP look; otherwise the button
		// is left unchanged.
		if (GUISlotMachine.Instance.Spin.fromState.stateType == GUIFSM.ProcessState.AutoSpin) {
			SPIN_BUTTON.interactable = true;
			SPIN_TITLE.color = enableColor;
			SUB_SPIN_TITLE.color = enableColor;
			
			SPIN_BTN_IMAGE.sprite = orangeSprite;
			
			SPIN_TITLE.enabled = true;
			SPIN_TITLE.text = BtnStr_Stop;
			SUB_SPIN_TITLE.enabled = false;
		}
	}
}
