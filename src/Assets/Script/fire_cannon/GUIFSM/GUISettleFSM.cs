using UnityEngine;

public class GUISettleFSM : GUIFSM
{
    // 这一轮spin的结果
    public GUISlotResult result;
    // 结算后要进入的状态
    public GUIFSM destinationState;
    // 结算期间额外赢的钱(如圣诞bonus game), 已由发放方加到玩家身上
    public int extraIncome;

    // 有赢钱时, 在进入下一个状态前展示赢钱的时间
    private const float WinShowInterval = 1f;

    public GUISettleFSM(GUISlotMachine sm)
    {
        slotMachine = sm;
        stateType = ProcessState.Settle;
        StateTypeString = "Settle";
    }

    #region implement abstract fuctions
    public override void EnterFrom(GUIFSM fromState)
    {
        this.fromState = fromState;
        GUIDebug.LogError("进入Settle");
        extraIncome = 0;
        GameEventHandler.Instance.EnterStateEvent(StateTypeString);

        result = slotMachine.CalculateReward();
        GameEventHandler.Instance.SlotResultFixedAt(result.rewardMoney + result.scatterWinMoney);
        destinationState = chooseDestinationState();
        NextStep();
    }

    private GUIFSM chooseDestinationState()
    {
        // fromState是Spin, fromState.fromState是发起这次spin的状态
        GUIFSM spinFrom = fromState.fromState;
        bool autoSpinRequested = false;
        if (spinFrom.stateType == ProcessState.Normal)
        {
            autoSpinRequested = slotMachine.Normal.prepareToAutoSpin;
            slotMachine.Normal.prepareToAutoSpin = false;
        }

        if (result.freeSpinNumbers > 0)
        {
            GUIDebug.LogError("获得" + result.freeSpinNumbers + "次free spin");
            slotMachine.Bonus.Target += result.freeSpinNumbers;
            return slotMachine.Bonus;
        }
        if (autoSpinRequested)
        {
            GUIDebug.LogError("spin中长按过，进入AutoSpin");
            slotMachine.AutoSpin.ShouldContinue = true;
            GameEventHandler.Instance.EnteringAutoSpin();
            return slotMachine.AutoSpin;
        }
        return spinFrom;
    }

    public override void NextStep()
    {
        if (ContinueThisState())
        {
            slotMachine.Invoke("exitSettle", WinShowInterval);
        }
        else
        {
            slotMachine.exitSettle();
        }
    }

    public override void LeaveTo(GUIFSM destinationState)
    {
        GUIDebug.LogError("离开Settle");
        slotMachine.totalWinThisSlot += result.rewardMoney + result.scatterWinMoney + extraIncome;
        GameEventHandler.Instance.ExitStateEvent(StateTypeString);
        destinationState.EnterFrom(this);
    }

    public override bool ContinueThisState()
    {
        // 有赢钱时停留一会儿展示
        return result.rewardMoney + result.scatterWinMoney > 0;
    }

    public override void Tap()
    {
        GameEventHandler.Instance.SpinBtnTapAtSettle();
    }

    public override void LongTap()
    {
        GameEventHandler.Instance.SpinBtnLongPressAtSettle();
    }

    public override void ChangeBet()
    {
        GUIDebug.LogError("Settle状态不能修改赌注");
    }
    #endregion
}
