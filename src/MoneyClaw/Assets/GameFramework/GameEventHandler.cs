/*
 * A hub of named game events. Each public Action field is a subscription point, and the method
 * next to it raises that event with its argument, doing nothing when no handler is attached.
 * Instance creates the component on first use by adding it to a scene object named
 * "MonoSingletionRoot", then caches it in mIns. If that object is not in the scene, Instance
 * returns null and each later access searches again. Listeners subscribe with += and the raisers
 * run them synchronously, in subscription order, on the calling thread. Because the fields are
 * public, any code can also replace or clear every handler with =.
 */
using UnityEngine;
using System;

public class GameEventHandler : MonoBehaviour {
    /// <summary>
    /// mIns == null uses Unity's overloaded equality, so a destroyed component counts as null and a
    /// new component is added to the root on the next access.
    /// </summary>
    public static GameEventHandler Instance {
        get {
            if (mIns == null) {
                GameObject monoSingletionRoot = GameObject.Find ("MonoSingletionRoot");
                if (monoSingletionRoot != null) {
                    mIns = monoSingletionRoot.AddComponent<GameEventHandler> ();
                }
            }
            return mIns;
        }
    }
    /// <summary>
    /// The cache behind Instance; it is static, so every caller shares the one component.
    /// </summary>
    static GameEventHandler mIns = null;

    // GameFlowController state handled
    public Action<string> onEnterState;
    /// <summary>
    /// The null check matters because invoking a delegate with no subscribers throws
    /// NullReferenceException; every raiser below uses the same guard.
    /// </summary>
    public void EnterStateEvent (string state) {
        if (onEnterState != null) {
            onEnterState (state);
        }
    }
    public Action<string> onExitState;
    public void ExitStateEvent (string state) {
        if (onExitState != null) {
            onExitState (state);
        }
    }

    // basic spin and bet index operations
    public Action<int> onBetIndexChange;
    /// <summary>
    /// Forwards the new bet index unchanged and does no range check, so handlers must validate it
    /// themselves.
    /// </summary>
    public void BetIndexChangeEvent (int newBetIndex) {
        if (onBetIndexChange != null) {
            onBetIndexChange (newBetIndex);
        }
    }
    public Action onEnteringAutoSpin;
    public void EnteringAutoSpin () {
        if (onEnteringAutoSpin != null) {
            onEnteringAutoSpin ();
        }
    }
    /// <summary>
    /// Is canceling the auto spin.
    /// </summary>
    public Action onCancelingAutoSpin;
    public void CancelingAutoSpin() {
        if (onCancelingAutoSpin != null) {
            onCancelingAutoSpin ();
        }
    }
    public Action onSpinButtonTap;
    public void SpinButtonTap () {
        if (onSpinButtonTap != null) {
            onSpinButtonTap ();
        }
    }
    public Action onSpinButtonLongTap;
    public void SpinButtonLongTap () {
        if (onSpinButtonLongTap != null) {
            onSpinButtonLongTap ();
        }
    }

    // GameFlowController state behaviors
    public Action onSpinBtnTapAtNormal;
    /// <summary>
    /// There is one raiser per flow state, and the state lives in the method name rather than in an
    /// argument. Adding a state therefore means adding a new field and method pair here.
    /// </summary>
    public void SpinBtnTapAtNormal () {
        if (onSpinBtnTapAtNormal != null) {
            onSpinBtnTapAtNormal ();
        }
    }
    public Action onSpinBtnTapAtSpin;
    public void SpinBtnTapAtSpin () {
        if (onSpinBtnTapAtSpin != null) {
            onSpinBtnTapAtSpin ();
        }
    }
    public Action onSpinBtnTapAtAutoSpin;
    public void SpinBtnTapAtAutoSpin () {
        if (onSpinBtnTapAtAutoSpin != null) {
            onSpinBtnTapAtAutoSpin ();
        }
    }
    public Action onSpinBtnTapAtBonus;
    public void SpinBtnTapAtBonus () {
        if (onSpinBtnTapAtBonus != null) {
            onSpinBtnTapAtBonus ();
        }
    }
    public Action onSpinBtnTapAtSettle;
    public void SpinBtnTapAtSettle () {
        if (onSpinBtnTapAtSettle != null) {
            onSpinBtnTapAtSettle ();
        }
    }

    /// <summary>
    /// These long-press raisers mirror the tap raisers above, state for state, so listeners can
    /// treat a tap and a long press differently in the same state.
    /// </summary>
    public Action onSpinBtnLongPressAtNormal;
    public void SpinBtnLongPressAtNormal () {
        if (onSpinBtnLongPressAtNormal != null) {
            onSpinBtnLongPressAtNormal ();
        }
    }
    public Action onSpinBtnLongPressAtSpin;
    public void SpinBtnLongPressAtSpin () {
        if (onSpinBtnLongPressAtSpin != null) {
            onSpinBtnLongPressAtSpin ();
        }
    }
    public Action onSpinBtnLongPressAtAutoSpin;
    public void SpinBtnLongPressAtAutoSpin () {
        if (onSpinBtnLongPressAtAutoSpin != null) {
            onSpinBtnLongPressAtAutoSpin ();
        }
    }
    public Action onSpinBtnLongPressAtBonus;
    public void SpinBtnLongPressAtBonus () {
        if (onSpinBtnLongPressAtBonus != null) {
            onSpinBtnLongPressAtBonus ();
        }
    }
    public Action onSpinBtnLongPressAtSettle;
    public void SpinBtnLongPressAtSettle () {
        if (onSpinBtnLongPressAtSettle != null) {
            onSpinBtnLongPressAtSettle ();
        }
    }

    /// <summary>
    /// The normal-spin and auto-spin refusals are separate events, so a listener that must react to
    /// both has to subscribe to each.
    /// </summary>
    public Action onCantContinueSpin;
    public void CantContinueSpin () {
        if (onCantContinueSpin != null) {
            onCantContinueSpin ();
        }
    }
    public Action onCantContinueAutoSpin;
    public void CantContinueAutoSpin () {
        if (onCantContinueAutoSpin != null) {
            onCantContinueAutoSpin ();
        }
    }
    public Action onNoMoreBonusOrFreeSpin;
    public void NoMoreBonusOrFreeSpin () {
        if (onNoMoreBonusOrFreeSpin != null) {
            onNoMoreBonusOrFreeSpin ();
        }
    }

	// Game Events for big animation managing
    public Action onGamePrepareSpin;
    /// <summary>
    /// Together with GameWillSpin and GameFinishSpin, this event marks one phase of a spin; which
    /// phase each one marks depends on the order the callers raise them in.
    /// </summary>
    public void GamePrepareSpin () {
        if (onGamePrepareSpin != null) {
            onGamePrepareSpin ();
        }
    }

	/// <summary>
	/// Handles the game will spin event.
	/// Used to coordinate the UI controller switch
	/// with Slot's spring.
    /// </summary>
	public Action onGameWillSpin;
	public void GameWillSpin() {
		if (onGameWillSpin != null) {
			onGameWillSpin();
		}
	}

    public Action onGameFinishSpin;
    public void GameFinishSpin () {
        if (onGameFinishSpin != null) {
            onGameFinishSpin ();
        }
    }
    public Action<int> onSingleLineFinishSpin;
    /// <summary>
    /// whichLine is passed through unchanged, with no check against the number of lines.
    /// </summary>
    public void SingleLineFinishSpin (int whichLine) {
        if (onSingleLineFinishSpin != null) {
            onSingleLineFinishSpin (whichLine);
        }
    }
	public Action<int> onSingleLineStopSpring;
	public void SingleLineStopSpring(int whichLine) {
		if (onSingleLineStopSpring != null) {
			onSingleLineStopSpring (whichLine);
		}
	}
    public Action<int> onSlotResultFixed;
    /// <summary>
    /// The method name ends in "At" but raises onSlotResultFixed, so subscribers attach to the
    /// field name.
    /// </summary>
    public void SlotResultFixedAt (int result) {
        if (onSlotResultFixed != null) {
            onSlotResultFixed (result);
        }
    }
    public Action<int> onLineTurnOnAnticipation;
    /// <summary>
    /// Switching anticipation on and off are separate events, so a listener that tracks
    /// anticipation per line must handle both to stay in sync.
    /// </summary>
    public void LineTurnOnAnticipation (int lineIdx) {
        if (onLineTurnOnAnticipation != null) {
            onLineTurnOnAnticipation (lineIdx);
        }
    }
    public Action<int> onLineTurnOffAnticipation;
    public void LineTurnOffAnticipation (int lineIdx) {
        if (onLineTurnOffAnticipation != null) {
            onLineTurnOffAnticipation (lineIdx);
        }
    }
    // For paylateral music
    public Action<int> onWinExtraMoney;
    /// <summary>
    /// The amount is forwarded as is; zero or negative values are not filtered out.
    /// </summary>
    public void WinExtraMoney (int extra) {
        if (onWinExtraMoney != null) {
            onWinExtraMoney (extra);
        }
    }
}
