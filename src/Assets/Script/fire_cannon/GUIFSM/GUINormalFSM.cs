/*
 * The idle state: it waits for the player and forwards spin-button taps and long presses to
 * GameEventHandler. It has no automatic step of its own.
 */
using UnityEngine;

public class GUINormalFSM : GUIFSM
{
    // 在Normal发起的Spin中长按, spin结束后进入AutoSpin
    public bool prepareToAutoSpin = false;

    public GUINormalFSM(GUISlotMachine sm)
    {
        slotMachine = sm;
        stateType = ProcessState.Normal;
        StateTypeString = "Normal";
    }

    #region implement abstract fuctions
    public override void EnterFrom(GUIFSM fromState)
    {
        this.fromState = fromState;
        GUIDebug.LogError("进入Normal");
        GameEventHandler.Instance.EnterStateEvent(StateTypeString);
    }

    public override void NextStep()
    {
        // Normal等待玩家操作: 点击 → Spin(normalTap), 长按 → AutoSpin(normalLongpress)
    }

    public override void LeaveTo(GUIFSM destinationState)
    {
        GUIDebug.LogError("离开Normal");
        GameEventHandler.Instance.ExitStateEvent(StateTypeString);
        // The destination's EnterFrom is called last, so it sees Normal as its fromState; Settle
        // reads that through the Spin state to choose where to return.
        destinationState.EnterFrom(this);
    }

    public override bool ContinueThisState()
    {
        // Normal一直保持, 直到玩家点击(Spin)或长按(AutoSpin)
        return true;
    }

    public override void Tap()
    {
        // The button logic lives in GameEventHandler; this state only reports that the press
        // happened at Normal.
        GameEventHandler.Instance.SpinBtnTapAtNormal();
    }

    public override void LongTap()
    {
        GameEventHandler.Instance.SpinBtnLongPressAtNormal();
    }

    public override void ChangeBet()
    {
        // Normal状态可以修改赌注, 由GUIBottomBarController完成
    }
    #endregion
}
