/*
 * Runs one spin as a state of the GUI state machine. EnterFrom stores the previous state and calls
 * NextStep. NextStep checks money, resets the round's counters and announces the spin; a spin
 * coming from Bonus is free, so it gets no money check and no experience. Settlement waits for
 * every line to stop (AfterSpin) and to spring back (lineSprung), in either order. Whichever comes
 * last calls settleWhenDiamondsSlid, which slides diamonds onto the payline before enterSettle.
 */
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
            // With 3 lines, the third stop resets the counter to 0 for the next round and raises
            // GameFinishSpin.
            if (privateSpinProcess == slotMachine.AllLines.Length)
            {
                privateSpinProcess = 0;
                GameEventHandler.Instance.GameFinishSpin();
            }
        }
    }

    // 这一轮的押注让玩家升级, 结算时弹出升级界面
    public bool levelUp;

    // line停下(SingleLineFinishSpin)后还要回弹, 回弹结束(SingleLineStopSpring)时它的tile才到位
    private int linesSprung;
    private bool allLinesStopped;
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
            levelUp = false;
            linesSprung = 0;
            allLinesStopped = false;
            // This subscription is made every round, and lineSprung unsubscribes itself after the
            // last spring, so it doesn't pile up.
            GameEventHandler.Instance.onSingleLineStopSpring += lineSprung;
            if (fromState.stateType != ProcessState.Bonus)
            {
                // 扣除赌注并加经验; free spin不扣
                PlayerData player = MonoSingletion<PlayerData>.Instance;
                // Asked before addEXForTotalBet adds the experience.
                levelUp = player.upgradeForAddingEX(SlotBetInfo.TotalBet);
                GameEventHandler.Instance.GamePrepareSpin();
                player.addEXForTotalBet(SlotBetInfo.TotalBet);
                // 游戏里(非测试启动器)报告购买的spin
                if (Object.FindObjectOfType<slot.slot3x3.Slot3x3MachineScrop>() != null)
                {
                    // Reported as Auto when entered from AutoSpin, Manual otherwise.
                    slot.slot3x3.Slot3x3MachineScrop.OnBoughtSpinBegin(fromState.stateType == ProcessState.AutoSpin ? EvdeNor.SpinMode.Auto : EvdeNor.SpinMode.Manual, SlotBetInfo.TotalBet);
                }
            }
            GameEventHandler.Instance.GameWillSpin();
        }
        else
        {
            GUIDebug.LogError("没钱，不能spin");
            GameEventHandler.Instance.CantContinueSpin();
        }
    }

    // 所有SlotLine都停下后(GameFinishSpin)由GUISlotMachine调用; 等它们都回弹完再结算
    public void AfterSpin()
    {
        allLinesStopped = true;
        // If every line has already sprung, settle now; otherwise lineSprung settles on the last
        // spring.
        if (linesSprung == slotMachine.AllLines.Length)
        {
            settleWhenDiamondsSlid();
        }
    }

    private void lineSprung(int lineIdx)
    {
        if (slotMachine == null)
        {
            // 老虎机已销毁, GameEventHandler还在
            GameEventHandler.Instance.onSingleLineStopSpring -= lineSprung;
            return;
        }
        linesSprung++;
        if (linesSprung == slotMachine.AllLines.Length)
        {
            GameEventHandler.Instance.onSingleLineStopSpring -= lineSprung;
            // Settle here only if AfterSpin already ran; otherwise AfterSpin will do it.
            if (allLinesStopped)
            {
                settleWhenDiamondsSlid();
            }
        }
    }

    // SlidingDiamond先让payline旁的钻石滑上payline, 再结算
    private void settleWhenDiamondsSlid()
    {
        SlidingDiamondAnimation diamondAnimation = GUIAnimationFactory.AnimationForScene(slotMachine.SlotScene) as SlidingDiamondAnimation;
        // Scenes without a sliding diamond animation settle at once.
        if (diamondAnimation == null)
        {
            slotMachine.enterSettle();
            return;
        }
        // Each line then adds exactly one to the animation's SpinProcess, either at once or when
        // its roll ends.
        diamondAnimation.FinishAction = slotMachine.enterSettle;
        for (int i = 0; i < slotMachine.AllLines.Length; i++)
        {
            slideDiamondAt(i, diamondAnimation);
        }
    }

    // payline上是空位, 上方是向下滑的钻石或下方是向上滑的钻石时, 这条line滚动一格让钻石停到payline上
    private void slideDiamondAt(int lineIdx, SlidingDiamondAnimation diamondAnimation)
    {
        SlotLine line = slotMachine.AllLines[lineIdx];
        SlidingDiamondSymbolEntityManager symbolManager = SlidingDiamondSymbolEntityManager.Instance;
        // OutCome[1] is the payline cell, [0] the one above and [2] the one below; a filled
        // payline cell counts at once.
        if (line.OutCome[1] != symbolManager.ghostIdx)
        {
            diamondAnimation.SpinProcess++;
        }
        else if (symbolManager.symbolCategoryContainsType(line.OutCome[0], SlidingDiamondSymbolEntityManager.CategoryTypeDown))
        {
            // A down-sliding diamond above is checked first, so it wins when both neighbours could
            // slide; e.g. [D, ghost, S] becomes [ghost, D, ghost].
            diamondAnimation.RollingOneSymbolDown(lineIdx, () =>
            {
                // 转轮上符号与空位相间, 钻石上方是空位
                line.OutCome[2] = line.OutCome[1];
                line.OutCome[1] = line.OutCome[0];
                line.OutCome[0] = symbolManager.ghostIdx;
                diamondAnimation.SpinProcess++;
            });
        }
        else if (symbolManager.symbolCategoryContainsType(line.OutCome[2], SlidingDiamondSymbolEntityManager.CategoryTypeUp))
        {
            // E.g. [S, ghost, U] becomes [ghost, U, the entry at LineResultList.Count - 4].
            diamondAnimation.RollingOneSymbolUp(lineIdx, () =>
            {
                line.OutCome[0] = line.OutCome[1];
                line.OutCome[1] = line.OutCome[2];
                line.OutCome[2] = line.LineResultList[line.LineResultList.Count - 4];
                diamondAnimation.SpinProcess++;
            });
        }
        else
        {
            // An empty payline with nothing to slide in still counts, keeping one count per line.
            diamondAnimation.SpinProcess++;
        }
    }

    public override void LeaveTo(GUIFSM destinationState)
    {
        GUIDebug.LogError("离开Spin");
        // The exit event goes out before the destination state enters.
        GameEventHandler.Instance.ExitStateEvent(StateTypeString);
        destinationState.EnterFrom(this);
    }

    public override bool ContinueThisState()
    {
        // A spin from Bonus is free, so money isn't checked.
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
        // Bets stay fixed while spinning; the request is only logged.
        GUIDebug.LogError("Spin状态不能修改赌注");
    }
    #endregion
}
