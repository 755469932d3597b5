/*
 * Holds slot-game configuration. SlotInformation describes one game entry: its type, display
 * texts, payline count, jackpot, unlock level, coming-soon flag and button theme. Its constructors
 * each set a different subset of those fields. SlotAnimationConfig holds static timing and count
 * values for reel spins and win animations.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvdeNor
{
    /// <summary>
    /// Fields that a constructor does not set keep their defaults: null, 0 or false, and 1 for
    /// unlockLevel.
    /// </summary>
    public class SlotInformation
    {
        public SlotsGameType slotGameType;
        public string name;
        public string content;
        public int paylineCount;
        public SlotJackpot jackpot;

        public int unlockLevel=1;
        public bool commingsoon;
        public SelectSlotItem.Theme slotButtonTheme;
        public SlotInformation() { }

        /// <summary>
        /// Sets only the type and the lock state; name, content, payline count and jackpot stay
        /// unset.
        /// </summary>
        public SlotInformation(SlotsGameType slotGameType,  int unlockLevel, bool commingsoon)
        {
            this.slotGameType = slotGameType;
            this.unlockLevel = unlockLevel;
            this.commingsoon = commingsoon;
        }

        public SlotInformation(
            SlotsGameType slotGameType, string name, string content,
            int paylineCount)
        {
            this.slotGameType = slotGameType;
            this.name = name;
            this.content = content;
            this.paylineCount = paylineCount;
        }
        public SlotInformation(
            SlotsGameType slotGameType, string name, string content,
            int paylineCount, SlotJackpot jackpot)
        {
            this.slotGameType = slotGameType;
            this.name = name;
            this.content = content;
            this.paylineCount = paylineCount;
            this.jackpot = jackpot;
        }

        public SlotInformation(
           SlotsGameType slotGameType, string name, string content,
           int paylineCount, SlotJackpot jackpot,
           int unlockLevel,bool commingsoon)
        {
            this.slotGameType = slotGameType;
            this.name = name;
            this.content = content;
            this.paylineCount = paylineCount;
            this.jackpot = jackpot;
            this.unlockLevel = unlockLevel;
            this.commingsoon = commingsoon;
        }

    }

    public class SlotAnimationConfig
    {
        /// <summary>
        /// Static and writable, but the two fields below are derived from it only when the class
        /// initialises, so a later change does not update them.
        /// </summary>
        public static int reel0_count = 13;
        /// <summary>
        /// With reel0_count 13 this is {0, 9, 10, 9, 9}.
        /// </summary>
        public static int[] normal_reel_turn_additional = new int[]{ 0, reel0_count - 4, reel0_count + 1 - 4, reel0_count - 4, reel0_count - 4 };
        /// <summary>
        /// With reel0_count 13 this is 13 + 13 + 1 = 27.
        /// </summary>
        public static int feature_turn_additional_count = reel0_count + reel0_count + 1;
        public static float one_payline_gird_duration = 2f;

        public static float normalOneCellDuration = 0.05f;

        /// <summary>
        /// 移动距离比例
        /// </summary>
        public static float overTurnDistancePercentage = 0.4f;
        public static float overTurnDuration = 0.075f;

        public static float overBackDuration = 0.25f;

        public static float settle_0_win_next_delay = 1f;

        public static float payline_symbol_anima_duration = 1.5f;
        public static float scatter_anima_duration = 2f;

        public static float bonus_animation_duration = 3f;
    }
}
