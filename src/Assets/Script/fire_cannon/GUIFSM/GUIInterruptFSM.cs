/*
 * Pauses the flow in a state that refuses taps, long presses and bet changes. On NextStep it hands
 * control back to the state it interrupted.
 */
using UnityEngine;

// 打断当前流程(如弹窗), 由NextStep把控制权交还给被打断的状态
public class GUIInterruptFSM : GUIFSM
{
    public GUIInterruptFSM(GUISlotMachine sm)
    {
        slotMachine = sm;
        stateType = ProcessState.Interrupt;
        StateTypeString = "Interrupt";
    }

    #region implement abstract fuctions
    public override void EnterFrom(GUIFSM fromState)
    {
        // Must be stored on entry, because NextStep returns to this state. The resumed state then
        // sees this Interrupt as its fromState, not the state before it.
        this.fromState = fromState;
        GUIDebug.LogError("进入Interrupt");
        GameEventHandler.Instance.EnterStateEvent(StateTypeString);
    }

    public override void NextStep()
    {
        slotMachine.CurrentState = fromState;
    }

    public override void LeaveTo(GUIFSM destinationState)
    {
        GUIDebug.LogError("离开Interrupt");
        GameEventHandler.Instance.ExitStateEvent(StateTypeString);
        destinationState.EnterFrom(this);
    }

    public override bool ContinueThisState()
    {
        // 停留在Interrupt, 直到NextStep交还
        return true;
    }

    public override void Tap()
    {
        GUIDebug.LogError("Interrupt状态不支持单击");
    }

    public override void LongTap()
    {
        GUIDebug.LogError("Interrupt状态不支持长按");
    }

    public override void ChangeBet()
    {
        GUIDebug.LogError("Interrupt状态不能修改赌注");
    }
    #endregion
}
