/*
 * Base template for a concrete slot game. It stubs every abstract hook: a spin is always allowed,
 * free turns and the feature flow are off, and the button, wheel and loop hooks are empty.
 * OnEndSpin is overridden with an empty body, so AbsSlotGame's stop of the first loop-turning reel
 * does not run unless a subclass provides one. Games override only the hooks they need.
 */
using EvdeNor;
using EvdeNor.SlotConfig;
using UnityEngine;

namespace slotgame.toolkit
{
    public abstract class XxYSlotGameScropTemplate<SlotResultT> : AbsPreviousResultSlotGame<SlotResultT> where SlotResultT : SlotResult<SlotResultT>
    {
        public override void OnInitialize()
        {
        }

        // 流程：定义开始流转
        public override bool OnTurnMachine()
        {
            return true;
        }

        // 流程：定义本次Spin结果的展示顺序
        public override void OnEndSpin()
        {
        }

        // 当即将轮子循环鼓悬停之前：游戏逻辑可以立即的进行：图标替换。主要是因为无论是普通的中奖符号（SCATTER,WILD）还是特征图标：他们的震荡悬停动画都比较复杂，因此，不可能方フ依赖这个安排
        public override void OnLoopTurnComplete(int x)
        {
        }

        public override void UpdateSpinButton()
        {
        }

        public override bool DecideFreeTurn()
        {
            return false;
        }

        public override void OnUpdateMachineWheels()
        {
        }

        public override bool IsFeatureFlow()
        {
            return false;
        }

        public override void OnFeatureFlow()
        {
            // Both outcomes end here; a subclass that returns true must continue the feature flow
            // itself.
            if (DecideApplyFeatureBeforeFeatureSettleWin())
            {
                return;
            }
        }

        /// <summary>
        /// Defaults to false and is not called by the shown flow.
        /// </summary>
        public virtual bool DecideFeatureWhenFeatureDecideSwitchMode()
        {
            return false;
        }

        public virtual bool DecideApplyFeatureBeforeFeatureSettleWin()
        {
            return false;
        }
    }
}
