/*
 * Tracks a collection meter across base-game spins. Each recorded spin appends its total bet, and
 * qualifying spins advance a progress counter toward a fixed target. The bets and the progress are
 * persisted together as one comma-separated string. Restore reads that string back, Save writes
 * it, and Restore must run before Collect for saved history to carry over. GetReward derives the
 * payout from the recorded bets, and Clear resets both the in-memory state and the stored string
 * once the meter pays out.
 */
namespace slot.DuradianTreasure
{
    using UnityEngine;
    using System.Collections.Generic;
    using VeldaTix.Framework;
    using EvdeNor.SlotConfig;
    using slotgame.toolkit;
    using System.Text;

    public class CollectFireFeature
    {
        public static int max_collect_fire_count = 15;
        public int progress = 0;
        public List<int> everyTimeBet = new List<int>(16);

        public void Restore()
        {
            var data = PersistenceData.GetString(GameData.key_guardian_treasure_collect, string.Empty);
            if(!string.IsNullOrEmpty(data))
            {
                var split = data.Split(',');
                // The last element is the progress count, so the loop stops one short: "100,200,3"
                // yields bets [100,200] and progress 3.
                for(int i = 0; i < split.Length - 1; i ++)
                {
                    everyTimeBet.Add(int.Parse(split[i]));
                }
                progress = int.Parse(split[split.Length - 1]);
            }
        }

        public void Save()
        {
            StringBuilder sb = new StringBuilder();
            for(int i = 0; i < everyTimeBet.Count; i ++)
            {
                // Every bet is followed by a comma, and progress is appended last without one,
                // which is the layout Restore parses.
                sb.AppendFormat("{0},", everyTimeBet[i]);
            }
            sb.AppendFormat("{0}", progress);
            PersistenceData.SetString(GameData.key_guardian_treasure_collect, sb.ToString());
        }

        public void Clear()
        {
            this.progress = 0;
            everyTimeBet.Clear();
            PersistenceData.SetString(GameData.key_guardian_treasure_collect, string.Empty);
        }

        public int GetReward()
        {
            if(everyTimeBet.Count == 0)
                return 0;
            float avg = 0;
            float coinsAdd = 0;
            foreach(var i in everyTimeBet)
            {
                avg += i;
                coinsAdd += i * 0.02f;
            }
            // The reward is the average bet times 8 plus 2% of the summed bets, truncated to int:
            // bets [100,300] give 200*8 = 1600, plus 8, so 1608.
            avg = avg / everyTimeBet.Count * 8;//总下注除以总次数得出5线平均倍数 × 40 ÷ 5
            return (int)(avg + coinsAdd);
        }

        public void Collect(int totalBet, bool fire)
        {
            if(fire)
                this.progress ++;
            everyTimeBet.Add(totalBet);
        }

        public string GetProgressText()
        {
            return string.Format("{0}/{1}", progress, max_collect_fire_count);
        }

        public float GetProgress()
        {
            // Progress past the target is clamped so the bar stays full instead of overflowing.
            return Mathf.Min(progress * 1.0f / max_collect_fire_count, 1.0f);
        }

        public bool CollectOver()
        {
            return progress >= max_collect_fire_count;
        }

        public void CollectFire(long totalBet, SymbolGrid symbolGrid, params Symbol[] symbols)
        {
            // The bet is always recorded, but progress advances only when SymbolFeature.Has is
            // true for each of the first three passed symbols; symbols must hold at least three
            // entries.
            Collect((int)totalBet, SymbolFeature.Has(symbols[0], symbolGrid) 
                && SymbolFeature.Has(symbols[1], symbolGrid) 
                && SymbolFeature.Has(symbols[2], symbolGrid));
        }
    }
}
