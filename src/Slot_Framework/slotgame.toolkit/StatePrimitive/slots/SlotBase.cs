/*
 * Base game flow for slots with both respins and free spins, built on the previous and current
 * SpinResult pair. It tells the state machine whether to spin again without input. It also
 * refreshes the spin button, using whichever result describes the round the button stands for.
 */
using EvdeNor;
using EvdeNor.SlotConfig;
using UnityEngine;

namespace slotgame.toolkit
{
    public abstract class ReSpinFreeSpinSlotScrop<SlotResultT> : AbsPreviousResultSlotGame<SlotResultT>
        where SlotResultT : ReSpinFreeSpinSlotResult<SlotResultT>
    {
        protected PowerfulWheelsPicker<PowerfulWheels> wheelsPicker;


        [Tooltip("免费旋转要定义启动动画持续时间")]
        protected float freespinAnimation;
        protected long freeSpinTotal;
        protected long respinTotal;


        protected ReSpinFreeSpinSlotScrop() : base() { }

        /// <summary>
        /// 这一轮是不是需要自动继续旋转
        /// 状态机回调用
        /// </summary>
        public override bool DecideFreeTurn()
        {
            // Keeps spinning automatically while free spins remain or a respin has started or is
            // running.
            return nowResult.IsNextFreeSpin() || nowResult.IsNextReSpin();
        }

        public override void UpdateSpinButton()
        {
            bool isNextFree;
            if (SpinState.Spinning == spinState)
            {
                // During a spin, the previous result's remaining count decides whether the round
                // now on screen is a free spin, which matches how IsFreeSpinResult reads it.
                isNextFree = null != previousResult && previousResult.IsNextFreeSpin();
            }
            else
            {
                isNextFree = null != nowResult && nowResult.IsNextFreeSpin();
            }
            gameUIHelper.UpdateSpinButtonState(spinState, spinMode, isNextFree);
        }
    }
}
