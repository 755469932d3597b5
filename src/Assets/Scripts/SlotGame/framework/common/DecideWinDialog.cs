using System;
using EvdeNor;
using UnityEngine;

namespace slotgame.toolkit
{
    /// <summary>
    /// Decides how a spin's win is shown, by its odds (win / total bet): a huge win opens the big-win dialog
    /// (the super one from 30 times the bet), a smaller one shows on the normal win tip; either plays the win music
    /// and then goes on to the next step.
    /// </summary>
    public class DecideWinDialog
    {
        private const float congradulateOdds = 3f;
        private const float hugeOdds = 10f;
        private const float superHugeOdds = 30f;

        private SlotUIScrop ui;
        private SlotAudios audios;

        public DecideWinDialog(SlotUIScrop ui, SlotAudios audios, SlotGameJackpot jackpot, PaylineBet paylineBet)
        {
            this.ui = ui;
            this.audios = audios;
        }

        private static float Odds(long win, long totalBet)
        {
            return (float)win / totalBet;
        }

        public bool IsHugWin(long win, long totalBet)
        {
            return Odds(win, totalBet) >= hugeOdds;
        }

        public bool IsCongradulateWin(long win, long totalBet)
        {
            return Odds(win, totalBet) >= congradulateOdds;
        }

        // Shows the win for at least minDuration (and the time a payline stays shown), or as long as its music
        // plays, then calls nextStep; answers that time.
        public float ProcessSettleWin(long win, long totalBet, Action nextStep, float minDuration, Action<long, string> onWinUpdate)
        {
            float odds = Odds(win, totalBet);
            float duration = Mathf.Max(minDuration, SlotAnimationConfig.one_payline_gird_duration, audios.PlayWinAFX(odds));
            if (IsHugWin(win, totalBet))
            {
                HugeWin dialog = odds >= superHugeOdds ? SlotMenus.Current.HugeWin2() : SlotMenus.Current.HugeWin1();
                dialog.onWinUpdate = onWinUpdate;
                dialog.Show(win, nextStep, duration);
            }
            else
            {
                ui.GetWinNormal().Show(win, duration);
                ui.DelayInvoke(duration, nextStep);
            }
            return duration;
        }
    }
}
