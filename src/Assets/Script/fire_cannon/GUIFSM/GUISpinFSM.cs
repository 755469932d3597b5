using UnityEngine;

public class GUISpinFSM : GUIFSM
{
    #region Properties
    // 已经停下的SlotLine数, 全部停下时这一轮spin结束
    private int privateSpinProcess;
    public int SpinProcess
    {
        get
        {
            return privateSpinProcess;
        }
        set
        {
            privateSpinProcess = value;
            if (privateSpinProcess == slotMachine.AllLines.Length)
            {
                privateSpinProcess = 0;
                GameEventHandler.Instance.GameFinishSpin();
            }
        }
    }
    #endregion

    public GUISpinFSM(GUISlotMachine sm)
    {
        slotMachine = sm;
        stateType = ProcessState.Spin;
        StateTypeString = "Spin";
    }

    #region implement abstract fuctions
    public override void EnterFrom(GUIFSM fromState)
    {
        this.fromState = fromState;
        GUIDebug.LogError("进入Spin");
        GameEventHandler.Instance.EnterStateEvent(StateTypeString);
        NextStep();
    }

    public override void NextStep()
    {
        if (ContinueThisState())
        {
            SpinProcess = 0;
            if (fromState.stateType != ProcessState.Bonus)
            {
                // 扣除赌注; free spin不扣
                GameEventHandler.Instance.GamePrepareSpin();
            }
            GameEventHandler.Instance.GameWillSpin();
        }
        else
        {
            GUIDebug.LogError("没钱，不能spin");
            GameEventHandler.Instance.CantContinueSpin();
        }
    }

    // 所有SlotLine都停下后(GameFinishSpin)由GUISlotMachine调用, 进入结算
    public void AfterSpin()
    {
        slotMachine.enterSettle();
    }

    public override void LeaveTo(GUIFSM destinationState)
    {
        GUIDebug.LogError("离开Spin");
        GameEventHandler.Instance.ExitStateEvent(StateTypeString);
        destinationState.EnterFrom(this);
    }

    public override bool ContinueThisState()
    {
        if (fromState.stateType == ProcessState.Bonus)
        {
            return true;
        }
        return !slotMachine.OutOfMoney;
    }

    public override void Tap()
    {
        GameEventHandler.Instance.SpinBtnTapAtSpin();
    }

    public override void LongTap()
    {
        GameEventHandler.Instance.SpinBtnLongPressAtSpin();
    }

    public override void ChangeBet()
    {
        GUIDebug.LogError("Spin状态不能修改赌注");
    }
    #endregion
}
