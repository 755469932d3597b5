/*
 * Base of the slot machine's state objects. Each state holds its owner machine, its ProcessState,
 * a name for logs and events, and the state it was entered from, which states read to know where
 * to return.
 */
using UnityEngine;

// GUISlotMachine的状态基类: 每个状态由GUISlotMachine用new创建并持有,
// 切换时 CurrentState = 目标状态 → 旧状态.LeaveTo(目标) → 目标.EnterFrom(旧状态)
public abstract class GUIFSM
{
    public enum ProcessState
    {
        Normal,
        AutoSpin,
        Spin,
        Bonus,
        Settle,
        Interrupt
    }

    public GUISlotMachine slotMachine;
    public ProcessState stateType;
    public string StateTypeString;
    public GUIFSM fromState;

    public abstract void EnterFrom(GUIFSM fromState);

    public abstract void NextStep();

    public abstract void LeaveTo(GUIFSM destinationState);

    public abstract bool ContinueThisState();

    public abstract void Tap();

    public abstract void LongTap();

    public abstract void ChangeBet();
}
