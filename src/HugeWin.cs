/*
 * Stores a win amount and, through FlowStepOps, calls NotifyComplete after jumpDuration; that runs
 * jumpComplete and hides the view 1 s later. CollectNow works only once: it calls OnSkip for
 * subclasses and then stepOps.ExecNow.
 */
using System;
using slotgame.toolkit;
using UnityEngine;

public class HugeWin : EasyMonoBehaviour
{
    [HideInInspector]
    public System.Action<long, string> onWinUpdate;

    protected long coins;
    protected bool collected = false;
    Action jumpComplete;

    protected float startJumpDelay = 0.2f;
    private FlowStepOps stepOps = new FlowStepOps();

    public virtual void Show(long coins, Action jumpComplete, float jumpDuration)
    {
        this.coins = coins;
        this.jumpComplete = jumpComplete;

        stepOps.MonoCtx = this;
        stepOps.NextStep(NotifyComplete, jumpDuration);
    }

    public void NotifyComplete()
    {
        DelayInvoke(1, () => { Hide(); });
        jumpComplete();
    }

    public virtual void CollectNow()
    {
        if (collected)
        {
            return;
        }

        collected = true;
        OnSkip();
        stepOps.ExecNow();
    }

    protected virtual void OnSkip()
    {
    }

    protected void Hide()
    {
        GetComponent<ShowHideView>().HideNow();
    }
}
