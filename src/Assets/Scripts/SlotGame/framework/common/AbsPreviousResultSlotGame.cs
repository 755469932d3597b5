/*
 * Adds one protected previousResult field of the game's own result type to AbsSlotGame; nothing
 * here reads or writes it.
 */
using EvdeNor;
using EvdeNor.SlotConfig;
using UnityEngine;

namespace slotgame.toolkit
{
    public abstract class AbsPreviousResultSlotGame<SlotResultT> : AbsSlotGame<SlotResultT> where SlotResultT : SlotResult<SlotResultT>
    {
        protected SlotResultT previousResult;
    }
}
