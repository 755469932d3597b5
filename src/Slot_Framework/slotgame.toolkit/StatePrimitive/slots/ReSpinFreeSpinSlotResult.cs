/*
 * Spin result that also tracks free-spin and respin state. Each result links to the result before
 * it. A result counts as a free spin or a respin because of the previous result's remaining count
 * or respin flags, and not because of its own. Subclasses supply the respin test, the scatter
 * count needed for free spins, and the early respin check.
 */
using EvdeNor.SlotConfig;
using UnityEngine;

namespace slotgame.toolkit
{
    /// <summary>
    /// Previous is the concrete subclass itself, so previous is typed as that subclass and its
    /// members are available without casts.
    /// </summary>
    public abstract class ReSpinFreeSpinSlotResult<Previous> : SlotResult<Previous> where Previous : ReSpinFreeSpinSlotResult<Previous>
    {
        public PowerfulSlotConfig slotConfig;

        /// <summary>
        /// 是新发生的freespin获得
        /// </summary>
        public bool isStartFreeSpin;

        /// <summary>
        /// 免费旋转期间是否有发生freespin
        /// </summary>
        public bool isEmitFreeSpinInFreeSpin;

        /// <summary>
        /// 还有多少次免费旋转
        /// </summary>
        public int freeSpinRemainCount;
        /// <summary>
        /// Number of free spins awarded by this result, kept apart from the remaining count.
        /// </summary>
        public int rewardFreeSpinCount;

        /// <summary>
        /// 是发生了第一次respin
        /// </summary>
        public bool isStartReSpin;

        /// <summary>
        /// 现在处在respin中
        /// </summary>
        public bool isEmitReSpin;

        protected abstract bool IsEmitReSpin();
        public abstract int MinFreeSpinScatterCount();
        public abstract bool NextMayStartReSpin(int x);

        protected ReSpinFreeSpinSlotResult() : base() { }
        /// <summary>
        /// 前x个中包含Scatter符号，触发免费旋转
        /// </summary>
        public virtual bool NextMayEmitFreeSpin(int x)
        {
            if (x < 0) { return false; }
            // x is the last column checked; at the final column no columns remain to add scatters,
            // so no early signal is given.
            if (x == symbolGrid.finder.xcount - 1) { return false; }
            if (IsReSpinResult()) { return false; } //! scatter 发生在respin前所以，结果不能在respin中
            // Counts scatters in columns 0 to x and compares with one less than the minimum; with
            // a minimum of 3 and x = 1, two scatters in the first two columns give 2 >= 2, so
            // true.
            return ComputeSymbolCountBefore(slotConfig.Scatter, x + 1) >= (MinFreeSpinScatterCount() - 1); //-收集Scatter的地方卡着未解锁，-剩余的结果包含了Scatter
        }



        public bool IsFreeSpinResult()
        {
            // A result with no previous result is never a free spin.
            return null != previous && previous.IsNextFreeSpin();
        }

        public bool IsNextFreeSpin()
        {
            return freeSpinRemainCount > 0;
        }

        public bool IsReSpinResult()
        {
            return null != previous && previous.IsNextReSpin();
        }

        public bool IsNextReSpin()
        {
            return isStartReSpin || isEmitReSpin;
        }
    }

}
