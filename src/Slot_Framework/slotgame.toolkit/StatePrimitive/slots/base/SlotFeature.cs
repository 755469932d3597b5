/*
 * Empty base type that the symbol and payline feature classes derive from.
 */
using UnityEngine;
using EvdeNor.SlotConfig;

namespace slotgame.toolkit
{
    public class SlotFeature
    {
        public SlotFeature() { }
    }
}
