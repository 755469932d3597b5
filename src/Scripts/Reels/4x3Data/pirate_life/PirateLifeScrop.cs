/*
 * Runs the PirateLife slot. At initialization it loads the game's JSON config from Resources and
 * builds the wheel picker with the RTP strategy. Each turn keeps the previous result, starts an
 * empty one and places the bet. As each reel stops, it picks a stop sound and decides how the next
 * reel ends, with a longer anticipation stop when the treasure bonus is still reachable. When a
 * finished spin has enough bonus symbols, it opens the treasure pick overlay and adds that
 * overlay's coin total to the player's winnings.
 */
using EvdeNor;
using EvdeNor.SlotConfig;
using slotgame.toolkit;
using System;
using UnityEngine;

namespace slot.PirateLife
{

    public class PirateLifeScrop : AbsPreviousResultSlotGame<PirateLifeResult>
    {
        public GameObject pirateTreasures;
          PirateSlotConfig slotConfig;
        PowerfulWheelsPicker<PirateWheels> wheelsPicker;

        /// <summary>
        /// Inserts the bonus symbol id into each of the first five base wheels, passing 20 to
        /// Insert_1_column_1SymbolToWheel.
        /// </summary>
        void Cheat()
        {
            var cheat = new TheSlotCheat();
            cheat.Insert_1_column_1SymbolToWheel(wheelsPicker.BaseWheel[0],  20, slotConfig.Bounus.id);
            cheat.Insert_1_column_1SymbolToWheel(wheelsPicker.BaseWheel[1], 20, slotConfig.Bounus.id);
            cheat.Insert_1_column_1SymbolToWheel(wheelsPicker.BaseWheel[2], 20, slotConfig.Bounus.id);
            cheat.Insert_1_column_1SymbolToWheel(wheelsPicker.BaseWheel[3], 20, slotConfig.Bounus.id);
            cheat.Insert_1_column_1SymbolToWheel(wheelsPicker.BaseWheel[4], 20, slotConfig.Bounus.id);
        }
        public override SlotsGameType GetGameType()
        {
            return SlotsGameType.PirateLife;
        }

        /// <summary>
        /// The config file is named after the game type enum. The loaded config and base wheels are
        /// also stored as the initial config and wheels.
        /// </summary>
        public override void OnInitialize()
        {
            slotConfig = new PirateSlotConfig();
            var configName = GetGameType().ToString();
            var json = Resources.Load<TextAsset>(ResReslover.ResolveRes("Configs/" + configName));
            slotConfig.From(json.text);
            wheelsPicker = new PowerfulWheelsPicker<PirateWheels>(slotConfig.allWheels, this.LoadRtpStrategy());

            initialSlotConfig = slotConfig;
            initialBaseWheels = wheelsPicker.BaseWheel;
        }


        /// <summary>
        /// Runs after reel x stops. The grid is refreshed first so the bonus counts below see the
        /// landed symbols. No stop sound plays here while the bonus is still reachable one reel
        /// later. A bonus on this reel plays the numbered scatter sound (bonuses before x, plus
        /// one) only if the maximum possible count could still trigger the treasure.
        /// </summary>
        public override void OnLoopTurnComplete(int x)
        {
            bonusFX.Show(x, false);

            nowResult.symbolGrid.Refind();
            if (nowResult.MayGetTreasure(x))
            {

            }
            else if (nowResult.ComputeSymbolCountIn(slotConfig.Bounus, new int[] { x }) > 0)
            {
                if (nowResult.IsGotTreasure(SymbolFeature.GetMaxPossiableCount(slotConfig.Bounus, nowResult.symbolGrid, x, 1)))
                {
                    slotAudios.Play_scatter_stop(nowResult.ComputeSymbolCountBefore(slotConfig.Bounus, x) + 1);
                }
                else
                {
                    slotAudios.Play_reel_stop();
                }
            }
            else
            {
                slotAudios.Play_reel_stop();
            }


            // Decides how the next reel ends. If the treasure is reachable, it gets the expecting
            // sound, the bonus effect and the feature stop length. A manual stop ends it with no
            // extra length. Otherwise it uses that reel's own additional value.
            if (x < xcount - 1)
            {
                var flag = false;
                if (nowResult.MayGetTreasure(x + 1))
                {
                    slotAudios.Play_reel_expecting_stop(symbols.GetFeatureSymbolCount(x + 1, this.turnConfig.additionalCount, slotConfig.Bounus));
                    bonusFX.Show(x + 1, true);
                    flag = true;
                }
                if (flag)
                {
                    machineReels.EndReel(x + 1, this.turnConfig.feature_additional);
                }
                else if (manualEndSpin)
                {
                    machineReels.EndReel(x + 1);
                }
                else
                {
                    machineReels.EndReel(x + 1, this.turnConfig.additional[x + 1]);
                }
            }
        }

        public override void UpdateSpinButton()
        {
            gameUIHelper.UpdateSpinButtonState(spinState, this.spinMode, false);
        }

        /// <summary>
        /// The current result must be saved as previousResult before it is replaced by an empty
        /// one. Bet is called only after the win display and payline effects are cleared.
        /// </summary>
        public override bool OnTurnMachine()
        {
            paylineGridFX.Clear();
            this.gameUIHelper.UpdateWin(0, 0);
            this.previousResult = nowResult;
            this.nowResult = this.CreateEmpty();
            Bet();
            return true;
        }
        /// <summary>
        /// Builds a fresh xcount by ycount grid from the game's symbols and binds it to the loaded
        /// config.
        /// </summary>
        public override PirateLifeResult CreateEmpty()
        {
            var symbolGrid = new SymbolGrid();
            symbolGrid.Setup(symbols.GetSymbols(), xcount, ycount);
            return new PirateLifeResult { slotConfig = slotConfig, symbolGrid = symbolGrid };
        }

        


        /// <summary>
        /// The prefab is placed under the object named FloatingOverlayCanvas, which must exist.
        /// Show only stores the bet and bonus settings, and PirateTreasure reads them in its Start,
        /// which runs after this same-frame call. Returning true signals that the bonus now handles
        /// the switch; false lets the normal flow go on.
        /// </summary>
        public override bool DecideFeatureWhenNormalDecideSwitchMode()
        {
            if (nowResult.IsGotTreasure())
            {
                SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);

                var overlay = GameObject.Find("FloatingOverlayCanvas");
                GameObject treasureMap = UnityEngine.Object.Instantiate(pirateTreasures, overlay.transform);
                
                PirateTreasure  pirateTreasure= treasureMap.GetComponent<PirateTreasure>();
                pirateTreasure.onResult = OnTreasureBonusResult;
                pirateTreasure.Show(paylineBet.Total, wheelsPicker.ActiveWheels.treasureBonus);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the treasure total to the spin's winnings and passes the new sum to
        /// DecideMultiplyWheel.
        /// </summary>
        void OnTreasureBonusResult(long total)
        {
            userWinCoins += total;
            DecideMultiplyWheel(userWinCoins);
        }


        public override bool IsFeatureFlow()
        {
            return false;
        }

        public override void OnFeatureFlow()
        {
        }
    }




}
