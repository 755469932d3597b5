/*
 * This bonus state counts bonus spins against a target. Target and Process are counters whose
 * setters push each new value to subscribers, and the scene's bonus manager uses these to update
 * its display. A fresh entry resets the count and starts the scene's entry animation. Re-entering
 * with a bonus three states back increments the count, then either returns to Spin or raises the
 * no-more-bonus event.
 */
using UnityEngine;

public class GUIBonusFSM : GUIFSM
{
    public bool bonusInsideBonus;

    public BonusFSMManager sceneBonusManager;

    #region Properties
    public System.Action<int> BonusTargetTimesSetAction;
    private int privateTarget;
    public int Target
    {
        get
        {
            return privateTarget;
        }
        set
        {
            privateTarget = value;
            if (BonusTargetTimesSetAction != null)
            {
                BonusTargetTimesSetAction(privateTarget);
            }
        }
    }
    public System.Action<int> BonusProcessUpdateAction;
    private int privateProcess;
    public int Process
    {
        get
        {
            return privateProcess;
        }
        set
        {
            privateProcess = value;
            if (BonusProcessUpdateAction != null)
            {
                BonusProcessUpdateAction(privateProcess);
            }
        }
    }
    #endregion

    private bool AlwaysCheckBonus = true;

    public GUIBonusFSM(GUISlotMachine sm)
    {
        slotMachine = sm;
        stateType = ProcessState.Bonus;
        StateTypeString = "Bonus";
        sceneBonusManager = BonusFSMManager.bonusManagerForScene(SlotSceneInfo.getSceneName());
    }

    #region implement abstract fuctions
    public override void EnterFrom(GUIFSM fromState)
    {
        GameEventHandler.Instance.EnterStateEvent(StateTypeString);
        // The check looks three states back. If that state was not a bonus, this is a new bonus,
        // and that earlier state is kept as the one to return to.
        if (fromState.fromState.fromState.stateType != ProcessState.Bonus)
        {
            this.fromState = fromState.fromState.fromState;
            Process = 0;
            if (Target == 0)
            {
                GUIDebug.LogError("参数错误");
            }
            PlayEnterBonusAnimation();
        }
        else
        {
            Process++;
            GUIDebug.LogError("正在开始第" + Process + "次bonus");
            NextStep();
        }
    }

    public void PlayEnterBonusAnimation()
    {
        // The scene manager is subscribed only once; Target is then re-assigned so the new
        // subscriber receives the value already set.
        if (BonusTargetTimesSetAction == null)
        {
            sceneBonusManager.LoadBonusEvent();
            Target = privateTarget;
        }
        sceneBonusManager.StartBonus();
        slotMachine.TriggerBonus(sceneBonusManager.enterBonusDelayInterval);
    }

    /// <summary>
    /// This advances the count by one before checking it, the same step EnterFrom takes on
    /// re-entry.
    /// </summary>
    public void StartBonus()
    {
        Process++;
        GUIDebug.LogError("正在开始第" + Process + "次bonus");
        NextStep();
    }

    public override void NextStep()
    {
        if (ContinueThisState())
        {
            slotMachine.CurrentState = slotMachine.Spin;
        }
        else
        {
            GameEventHandler.Instance.NoMoreBonusOrFreeSpin();
        }
    }

    public override void LeaveTo(GUIFSM destinationState)
    {
        GUIDebug.LogError("离开Bonus");
        destinationState.EnterFrom(this);
    }

    public override bool ContinueThisState()
    {
        // Example with a Target of 3: Process starts at 0 and each step adds 1, so values 1, 2 and
        // 3 continue and 4 ends the bonus.
        if (Process <= Target)
        {
            return true;
        }
        return false;
    }

    public override void Tap()
    {
        GameEventHandler.Instance.SpinBtnTapAtBonus();
    }

    public override void LongTap()
    {
        GameEventHandler.Instance.SpinBtnLongPressAtBonus();
    }

    public override void ChangeBet()
    {
        GUIDebug.LogError("Bonus状态不支持修改赌注");
    }
    #endregion
}
