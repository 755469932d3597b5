/*
 * This is the auto-spin state of the slot machine's state machine. On entry it decides at once
 * whether to start another spin. It moves to the Spin state while money remains and no stop was
 * requested; otherwise it raises the can't-continue event. Button taps and long presses are passed
 * on to the event handler.
 */
using UnityEngine;

public class GUIAutoSpinFSM : GUIFSM
{
    /// <summary>
    /// This is a one-shot stop request: ContinueThisState consumes a false value and resets it to
    /// true, so the next auto-spin session runs unless it is stopped again.
    /// </summary>
    public bool ShouldContinue = true;

    public GUIAutoSpinFSM(GUISlotMachine sm)
    {
        slotMachine = sm;
        stateType = ProcessState.AutoSpin;
        StateTypeString = "AutoSpin";
    }

    #region implement abstract fuctions
    public override void EnterFrom(GUIFSM fromState)
    {
        this.fromState = fromState;
        GUIDebug.LogError("进入AutoSpin");
        GameEventHandler.Instance.EnterStateEvent(StateTypeString);
        NextStep();
    }

    public override void NextStep()
    {
        if (ContinueThisState())
        {
            GUIDebug.LogError("可以继续自动转，准备进入slot");
            slotMachine.CurrentState = slotMachine.Spin;
        }
        else
        {
            GameEventHandler.Instance.CantContinueAutoSpin();
        }
    }

    public override void LeaveTo(GUIFSM destinationState)
    {
        GUIDebug.LogError("离开AutoSpin");
        // Passing this lets the next state read its fromState chain, which the bonus state walks
        // back three links.
        destinationState.EnterFrom(this);
    }

    public override bool ContinueThisState()
    {
        if (!slotMachine.OutOfMoney)
        {
            if (ShouldContinue)
            {
                return true;
            }
            else
            {
                GUIDebug.LogError("用户手动停止Autospin");
                ShouldContinue = true;
                return false;
            }
        }
        else
        {
            GUIDebug.LogError("没钱，Autospin停止");
            return false;
        }
    }
    public override void Tap()
    {
        GameEventHandler.Instance.SpinBtnTapAtAutoSpin();
    }

    public override void LongTap()
    {
        GameEventHandler.Instance.SpinBtnLongPressAtAutoSpin();
    }

    public override void ChangeBet()
    {
        GUIDebug.LogError("AutoSpin状态不能修改赌注");
    }
    #endregion
}
