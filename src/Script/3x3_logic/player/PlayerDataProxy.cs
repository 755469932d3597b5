/*
 * Routes the 3x3 slot's player data calls to GameData. Money, level, experience and the sound
 * setting are read from and written to GameData.Instance. A PaylineBet sized at construction
 * supplies the bet ladder. FillBets appends every legal per-line bet up to the level's maximum and
 * marks the previously shared one-line bet as the target. The setters of SoundOn, Experience and
 * LevelupEX discard their value.
 */
namespace import3x3slot.proxy
{
    using UnityEngine;
    using System.Collections.Generic;


    public class PlayerDataProxy
    {
        /// <summary>
        /// 3x3轮盘payLine数量不定, bet数值也是不一样
        /// </summary>
        private PaylineBet paylineBet = new PaylineBet();
        public static readonly PlayerDataProxy Instance = new PlayerDataProxy();

        public PlayerDataProxy()
        {
            // Defaults to a single payline, so each line bet covers 30 shares.
            Set3x3PaylineCount(1);
        }

        /// <summary>
        /// 设置payLine数量
        /// line默认每次轮盘下注30份, 则payLine数量 = 30/ count
        /// count = 1, 则为标准1条payLine
        /// </summary>
        /// <param name="count"></param>
        public void Set3x3PaylineCount(int count)
        {
            // Integer division: count 1 gives 30 and count 4 gives 7. A count of 0 throws
            // DivideByZeroException.
            paylineBet.Setup(30/count);
        }

        /// <summary>
        /// 需替换摇曳值bets, 其他玩家数据丢弃
        /// </summary>
        /// <param name="bets"></param>
        /// <param name="level"></param>
        public void FillBets(List<int> bets, int level)
        {
            long maxOneLineBet = paylineBet.GetLevelMaxOneLineBet(level);
            // max is an index, and the loop includes it, so max + 1 bets are added. bets is
            // appended to and never cleared.
            int max = paylineBet.GetLegalBetIndex(maxOneLineBet);
            for (int i = 0; i <= max; i++)
            {
                int bet = (int)paylineBet.GetBet(i);
                bets.Add(bet);

                //设置上次玩过的oneLine
                if (PaylineBet.GetSharedPaylineBet() != null && bet == PaylineBet.GetSharedPaylineBet().OneLineBet)
                {
                    SlotBetInfo.targetBetPerLine = bet;
                }
            }
        }

        /// <summary>
        /// 是否可经验升级
        /// </summary>
        /// <param name="totalBet"></param>
        /// <returns></returns>
        public bool UpgradeForAddingEX(int totalBet)
        {
            return GameData.Instance.WillLevelUp(totalBet);
        }

        /// <summary>
        /// 获得或设置声音
        /// </summary>
        public bool SoundOn
        {
            get
            {
                return GameData.Instance.SoundSetting;
            }
            set
            {
               //do nodthing here
            }
        }

        /// <summary>
        /// 获得经验
        /// </summary>
        public float Experience
        {
            get
            {
                return GameData.Instance.ExperienceForNextLevel;
            }
            set
            {
                //do nodthing here
            }
        }

        /// <summary>
        /// 获得升级经验
        /// </summary>
        public float LevelupEX
        {
            get
            {
                return GameData.Instance.nextLevelFullExperience;
            }
            set
            {
                //do nodthing here
            }
        }

        /// <summary>
        /// 添加经验
        /// </summary>
        public void UpdateExp(int totalBet)
        {
            GameData.Instance.UpdateLevel(totalBet);
        }

        /// <summary>
        /// 获得或设置钱
        /// </summary>
        public long Money
        {
            get
            {
                return GameData.Instance.Coins;
            }
            set
            {
                // Compared before storing, so the balance sound plays only when the new value is
                // larger than the old.
                if (GameData.Instance.Coins < value)
                {
                    GameContext.slotAudios.Play_balance_increasing(true);
                }
                GameData.Instance.Coins = value;
                    
            }
        }

        /// <summary>
        /// 获得或设置等级
        /// </summary>
        public int Level
        {
            get
            {
                return GameData.Instance.Level;
            }
            set
            {
                GameData.Instance.Level = value;
            }
        }
    }
}
