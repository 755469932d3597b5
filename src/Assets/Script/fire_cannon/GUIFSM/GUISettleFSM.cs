/*
 * Settles one finished spin. On entry it computes the reward and picks the next state, then runs
 * four steps in order. Each step ends by calling NextStep, either at once when it has nothing to
 * show or from an animation or popup callback. After the fourth step ContinueThisState turns
 * false, and the next NextStep asks the machine to exit Settle. LeaveTo then reports bought spins
 * and enters the chosen state.
 */
using System.Collections.Generic;
using UnityEngine;
using import3x3slot.proxy;

public class GUISettleFSM : GUIFSM
{
    // 这一轮spin的结果
    public GUISlotResult result;
    // 结算后要进入的状态
    public GUIFSM destinationState;
    // 结算期间额外赢的钱(如圣诞bonus game), 已由发放方加到玩家身上
    public int extraIncome;

    // 结算依次做的事: 赢钱动画, 圣诞礼物收集(可能进入bonus game), 变现策略, 升级弹窗; 每件做完调用NextStep
    private const int SettleSteps = 4;
    private int settleStep;

    public GUISettleFSM(GUISlotMachine sm)
    {
        slotMachine = sm;
        stateType = ProcessState.Settle;
        StateTypeString = "Settle";
    }

    /// <summary>
    /// Line wins plus scatter wins; extraIncome is kept apart from this sum.
    /// </summary>
    private int win
    {
        get { return result.rewardMoney + result.scatterWinMoney; }
    }

    #region implement abstract fuctions
    public override void EnterFrom(GUIFSM fromState)
    {
        this.fromState = fromState;
        GUIDebug.LogError("进入Settle");
        extraIncome = 0;
        GameEventHandler.Instance.EnterStateEvent(StateTypeString);

        // The result must exist before the destination is chosen, because the choice reads its
        // free spin count.
        result = slotMachine.CalculateReward();
        GameEventHandler.Instance.SlotResultFixedAt(win);
        destinationState = chooseDestinationState();
        // Reset so each settle starts at step 1; NextStep increments before it runs a step.
        settleStep = 0;
        NextStep();
    }

    /// <summary>
    /// Free spins come first, then a pending auto spin, else the state that began the spin. For
    /// example, a spin started at Normal that awards 5 free spins goes to Bonus with its Target
    /// raised by 5. Any auto spin request is then cleared and dropped.
    /// </summary>
    private GUIFSM chooseDestinationState()
    {
        // fromState是Spin, fromState.fromState是发起这次spin的状态
        GUIFSM spinFrom = fromState.fromState;
        bool autoSpinRequested = false;
        if (spinFrom.stateType == ProcessState.Normal)
        {
            autoSpinRequested = slotMachine.Normal.prepareToAutoSpin;
            // Cleared whether or not it is used, so a long press counts for one settle only.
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
        // Reached once more after step 4 finishes; settleStep is 4 then, so the machine leaves
        // Settle.
        if (!ContinueThisState())
        {
            slotMachine.exitSettle();
            return;
        }
        settleStep++;
        switch (settleStep)
        {
            case 1:
                playWinAnimation();
                break;
            case 2:
                collectGifts();
                break;
            case 3:
                handleRealisation();
                break;
            default:
                popLevelUp();
                break;
        }
    }

    private void playWinAnimation()
    {
        if (win <= 0)
        {
            NextStep();
            return;
        }
        SlotResultAnimationController animation = SlotResultAnimationController.Instance;
        animation.AnimateLevel = result.winLevel;
        animation.money = win;
        animation.oddLevel = result.winRatio;
        // NextStep runs when the animation finishes, which continues to step 2.
        animation.AnimationDidFinishEvent += NextStep;
        animation.StartAnimation();
    }

    // MerryChirsmas: payline上的wild播放圣诞老人动画, payline上symbol带的礼物飞进收集框, 集满触发bonus game
    private void collectGifts()
    {
        MerryChirsmasAnimationController santa = GUIAnimationFactory.AnimationForScene(slotMachine.SlotScene) as MerryChirsmasAnimationController;
        if (santa == null)
        {
            NextStep();
            return;
        }
        MerryChirsmasSymbolEntityManager symbolManager = MerryChirsmasSymbolEntityManager.Instance;
        List<GameObject> gifts = new List<GameObject>();
        bool haveWild = false;
        for (int i = 0; i < slotMachine.AllLines.Length; i++)
        {
            SlotLine line = slotMachine.AllLines[i];
            // Lines whose middle symbol is the ghost are skipped; only the middle tile, index 1,
            // is checked for gifts and wilds.
            if (line.OutCome[1] == symbolManager.ghostIdx)
            {
                continue;
            }
            SlotTile middleTile = line.tiles[1];
            if (middleTile.otherImages.Count != 0)
            {
                gifts.Add(middleTile.otherImages[0].gameObject);
            }
            if (symbolManager.symbolIsType(line.OutCome[1], MerryChirsmasSymbolEntityManager.CategoryTypeWild))
            {
                haveWild = true;
                santa.PlaySantaAnimationAt(i);
            }
        }
        if (haveWild)
        {
            santa.PlaySantaGreeting();
        }
        if (gifts.Count == 0)
        {
            NextStep();
            return;
        }
        // The total is set before any gift moves; the finish action, NextStep, resumes settling.
        presentCollectView.Instance.UpdateTotalMoveObject(gifts.Count);
        presentCollectView.Instance.UpdateFinishAction(NextStep);
        foreach (GameObject gift in gifts)
        {
            presentCollectView.Instance.MoveGameobject(gift);
        }
    }

    private void handleRealisation()
    {
        if (win <= 0)
        {
            NextStep();
            return;
        }
        // The handler receives the win and the total bet and calls NextStep when it is done.
        RealisationStrategyProxy.Instance.Handle(win, SlotBetInfo.TotalBet, NextStep);
    }

    private void popLevelUp()
    {
        // The upgrade popup shows only if the Spin state's levelUp is set; the popup is told
        // whether the spin came from AutoSpin.
        if (!slotMachine.Spin.levelUp)
        {
            NextStep();
            return;
        }
        MonoSingletion<PlayerData>.Instance.levelup();
        SlotUpgradeViewController.UpgradeViewWillDisappear += NextStep;
        SlotUpgradeViewController.Pop(fromState.fromState.stateType == ProcessState.AutoSpin);
    }

    public override void LeaveTo(GUIFSM destinationState)
    {
        GUIDebug.LogError("离开Settle");
        GameEventHandler.Instance.ExitStateEvent(StateTypeString);
        // 游戏里(非测试启动器)报告购买的spin赢了多少; free spin不是买的
        if (fromState.fromState.stateType != ProcessState.Bonus && Object.FindObjectOfType<slot.slot3x3.Slot3x3MachineScrop>() != null)
        {
            slot.slot3x3.Slot3x3MachineScrop.OnBoughtSpinEnd(SlotBetInfo.TotalBet, win + extraIncome);
        }
        // Entered last, so the next state sees Settle as its fromState.
        destinationState.EnterFrom(this);
    }

    public override bool ContinueThisState()
    {
        // True for settleStep 0 to 3, so four steps run before the exit.
        return settleStep < SettleSteps;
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
