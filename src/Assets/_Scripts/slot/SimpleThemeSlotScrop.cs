/*
 * Drives one themed slot machine on top of AbsPreviousResultSlotGame. OnInitialize loads the cell
 * pool, parses the text config into slotConfig and builds the wheels picker; theme art is loaded
 * lazily when symbol sprites are first requested. Each turn, OnTurnMachine rotates nowResult into
 * previousResult and links the new result to it while free spins remain; bets are charged only
 * outside free spins. A normal spin that triggers free spins opens feature mode in
 * DecideFeatureWhenNormalDecideSwitchMode. Each free spin then runs FreeSpin_SettleWin followed by
 * FreeSpin_DecideSwitchMode, adding to freeSpinTotal until the chain ends. OceanWorld adds its own
 * wild and bonus overlays, and both OceanWorld and DragonLegend skip theme loading.
 */
using EvdeNor;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using slotgame.toolkit;
using slotgame.toolkit.line;
using EvdeNor.SlotConfig;

namespace slot.SimpleTheme
{
    public class SimpleThemeSlotScrop : AbsPreviousResultSlotGame<SimpleThemeSlotResult>
    {
        public SlotsGameType gameType;

        SimpleSlotConfig slotConfig;

        public HollowRect hollowRectFX;

        public CheapGridCellLayout wildAnimations;
        public CheapGridCellLayout bonusAnimations;

        PowerfulWheelsPicker<PowerfulWheels> wheelsPicker;

        /// <summary>
        /// Tint for the hollow frame shown while free spins run.
        /// </summary>
        static Color freeSpinColor = ColorUtils.Convert(0x5FF9AA);

        public Sprite[] multiplierX2X3;

        OceanWorldPaylineFeature oceanWorldPaylineFeature;
        OceanWorldBonusFeature oceanWorldBonusFeature;

        /// <summary>
        /// Set to the triggering spin's win, grown by each free spin's win, and shown in the end
        /// dialog.
        /// </summary>
        long freeSpinTotal;

        /// <summary>
        /// With no sprites yet, the theme prefab is loaded first, so the first call may instantiate
        /// assets.
        /// </summary>
        public override Sprite[] GetSymbolSprites()
        {
            if (symbolSprites == null || symbolSprites.Length == 0)
            {
                SetupTheme(gameType);
            }
            return base.GetSymbolSprites();
        }

        public override SlotsGameType GetGameType()
        {
            return gameType;
        }

        /// <summary>
        /// Each of these properties runs a hierarchy Find on every access, so the named child paths
        /// must exist under this object.
        /// </summary>
        Transform SlotTransform { get { return this.transform; } }
        Transform machineTf { get { return SlotTransform.Find("Machine"); } }
        Image[] reelBackgrounds { get { return SlotTransform.Find("Machine/ReelsBackground").GetComponentsInChildren<Image>(); } }
        Image background { get { return SlotTransform.Find("Background").GetComponent<Image>(); } }
        GameObject poolGobj { get { return SlotTransform.Find("Pools").gameObject; } }

        /// <summary>
        /// Reverses SetupTheme: it removes the "theme" child and clears the sprites, so the next
        /// GetSymbolSprites call loads the theme again.
        /// </summary>
        public void Editor_ClearTheme()
        {
            if (gameType == SlotsGameType.OceanWorld || gameType == SlotsGameType.DragonLegend)
            {
                return;
            }

            Transform last = machineTf.Find("theme");
            if (last != null)
            {
                GameObject.DestroyImmediate(last.gameObject);
            }
            var reelBackgroundImgs = reelBackgrounds;
            for (int i = 0; i < reelBackgroundImgs.Length; i++)
            {
                reelBackgroundImgs[i].sprite = null;
            }
            background.sprite = null;
            symbolSprites = null;
            Transform tips = this.transform.Find("SlotTip");
            tips.Find("1/Image").GetComponent<Image>().sprite = null;
            tips.Find("2/Image").GetComponent<Image>().sprite = null;

        }

        public void SetupTheme(SlotsGameType gameType)
        {
            if (gameType == SlotsGameType.OceanWorld || gameType == SlotsGameType.DragonLegend)
            {
                return;
            }

            string name = gameType.ToString();
            // The prefab path is built from the enum name, so each game type needs a matching
            // folder and prefab.
            string bundleThemeName = "Assets/_Slots/SimpleSlot/Prefab/" + name + "/" + name + "_Themes.prefab";
            var themeGobj = GameContext.PresetBundles.Instantiate(PresetAssetBundleManager.GetSlotBundleId(gameType), machineTf, bundleThemeName);
            // Renamed so Editor_ClearTheme can find it.
            themeGobj.name = "theme";

            var themes = themeGobj.GetComponent<SimpleSlotData>();
            var reelBackgroundImgs = reelBackgrounds;
            for (int i = 0; i < reelBackgroundImgs.Length; i++)
            {
                reelBackgroundImgs[i].sprite = themes.reelBackground;
            }
            background.sprite = themes.background;
            symbolSprites = themes.symbols;
            Transform tips = this.transform.Find("SlotTip");
            // The two tips use symbol sprites 0 and 9, so a theme must supply at least ten
            // symbols.
            tips.Find("1/Image").GetComponent<Image>().sprite = symbolSprites[0];
            tips.Find("2/Image").GetComponent<Image>().sprite = symbolSprites[9];
        }

        /// <summary>
        /// The order matters here: slotConfig must be parsed before the wheels picker is built and
        /// before any CreateEmpty call, because CreateEmpty copies slotConfig into each result.
        /// </summary>
        public override void OnInitialize()
        {
            var bundleName = "Assets/_Slots/SimpleSlot/Prefab/" + GetGameType().ToString() + "/SymbolCellPool.prefab";
            var prefab = GameContext.PresetBundles.Instantiate(PresetAssetBundleManager.GetSlotBundleId(GetGameType()), poolGobj.transform, bundleName);
            symbolCellPool = prefab.GetComponent<SymbolCellPool>();

            slotConfig = new SimpleSlotConfig();

            TextAsset t = Resources.Load<TextAsset>(ResReslover.ResolveRes("Configs/" + gameType.ToString()));
            slotConfig.From(t.text);

            wheelsPicker = new PowerfulWheelsPicker<PowerfulWheels>(slotConfig.allWheels, LoadRtpStrategy());

            initialSlotConfig = slotConfig;
            initialBaseWheels = wheelsPicker.BaseWheel;

            // For OceanWorld, the shared payline effect skips wild cells, which get their own
            // overlay from OceanWorldPaylineFeature.
            paylineGridFX.paylineFXExclude = new PaylineExcludeSybol(GetGameType(), symbols, slotConfig);
            paylineGridFX.onHideLine = OnPaylineHide;
            // The OceanWorld feature objects exist only for that game type, and every later use of
            // them is guarded by the same check.
            if (GetGameType() == SlotsGameType.OceanWorld)
            {
                oceanWorldPaylineFeature = new OceanWorldPaylineFeature(wildAnimations, symbols, slotConfig);
                oceanWorldPaylineFeature.multipliers = multiplierX2X3;

                oceanWorldBonusFeature = new OceanWorldBonusFeature(bonusAnimations, symbols, slotConfig);
            }
        }

        /// <summary>
        /// Runs as column x stops and chooses its stop sound before the reel end behaviour.
        /// </summary>
        public override void OnLoopTurnComplete(int x)
        {
            bonusFX.Show(x, false);

            // may refind wild top simbol
            nowResult.symbolGrid.Refind();

            if (nowResult.MayEmitFreeSpin(x))
            {

            }
            else if (nowResult.ComputeSymbolCountIn(slotConfig.Bounus, new int[1] { x}) > 0)
            {
                // Column x shows a bonus although MayEmitFreeSpin was false. The scatter sound is
                // used when the largest bonus count still possible at x passes the threshold, and
                // its pitch is the number of bonuses before x plus one.
                bool emittedFreespin = nowResult.EmitFreeSpin(SymbolFeature.GetMaxPossiableCount(slotConfig.Bounus, nowResult.symbolGrid, x));
                if (emittedFreespin)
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

            DecideEndReelBehaviour(x);
        }

        public override int GetFeatureSymbolCount(int x)
        {
            return this.symbols.GetFeatureSymbolCount(x, turnConfig.additionalCount, slotConfig.Bounus);
        }

        /// <summary>
        /// A column gets extra feature treatment exactly when one more bonus there would trigger
        /// free spins.
        /// </summary>
        public override bool IsAdditionalFeatureTurn(int x)
        {
            return nowResult.MayEmitFreeSpin(x);
        }

        public override void OnShowPaylineFeature(WildPaylineFeature feature)
        {
            base.OnShowPaylineFeature(feature);

            if (GetGameType() == SlotsGameType.OceanWorld)
            {
                oceanWorldPaylineFeature.Show(feature);
            }
        }

        public void OnPaylineHide()
        {
            if (GetGameType() == SlotsGameType.OceanWorld)
            {
                oceanWorldPaylineFeature.Clear();
            }
        }

        public override void OnPaylineGridFXClear()
        {
            base.OnPaylineGridFXClear();
            if (GetGameType() == SlotsGameType.OceanWorld)
            {
                oceanWorldPaylineFeature.Clear();
            }
        }

        /// <summary>
        /// The free-spin sound plays for any trigger, but only OceanWorld returns the bonus
        /// animation duration; other games fall back to the base duration.
        /// </summary>
        public override float ShowFeatureAnimation()
        {
            if (nowResult.isStartFreeSpin || nowResult.isEmitFreeSpinInFreeSpin)
            {
                slotAudios.Play_common_freespin_got(true);
                if (GetGameType() == SlotsGameType.OceanWorld)
                {
                    oceanWorldBonusFeature.Show();

                    return SlotAnimationConfig.bonus_animation_duration;
                }
            }
            return base.ShowFeatureAnimation();
        }

        /// <summary>
        /// The win is multiplied by the multiplier from the head of the chain. Coins are not
        /// updated while more free spins remain or in auto mode.
        /// </summary>
        void FreeSpin_SettleWin()
        {
            nowResult.ComputeFinal();
            SetSlotWorkFlow(SlotWorkFlow.SettleWin);
            userWinCoins = ComputeUserWin(nowResult.totalOdds, nowResult.GetFreeSpinStartMultiply());
            freeSpinTotal += userWinCoins;

            bool notUpdateCoins = nowResult.IsNextFreeSpin || SpinMode.Auto == spinMode;
            float delay = ShowFeatureResultWithAnimation(userWinCoins, freeSpinTotal, notUpdateCoins, FreeSpin_DecideSwitchMode, ShowFeatureAnimation());
        }

        /// <summary>
        /// Picks one of three outcomes: the chain ends, a retrigger awarded more spins, or play
        /// continues to the next free spin.
        /// </summary>
        void FreeSpin_DecideSwitchMode()
        {
            SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);

            gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal);

            if (!nowResult.IsNextFreeSpin)
            {
                slotAudios.Play_common_freespin_end(true);
                hollowRectFX.Hide();
                // When the chain is finished, the total and the spin count are shown; closing the
                // dialog restores normal styling and passes the total to DecideMultiplyWheel.
                gameUIHelper.FreeSpinWinDialog.Show(freeSpinTotal, nowResult.ComputeFreeSpinedCount(), () =>
                {
                    UseNormalStyle();
                    gameUIHelper.UseNormalBottomUI();
                    this.DecideMultiplyWheel(freeSpinTotal);
                });
            }
            else if (nowResult.isEmitFreeSpinInFreeSpin)
            {
                // On a retrigger, the added spins are shown first, then the counters are refreshed
                // from the updated result.
                gameUIHelper.MoreFreeSpin.Show(nowResult.rewardFreeSpinCount, () =>
                {
                    gameUIHelper.UpdateFreeSpinBottomRemainAndCount(nowResult.ComputeFreeSpinedCount(), nowResult.freeSpinRemainCount);
                    this.DecideTurnAction();
                });
            }
            else
            {
                DecideTurnAction();
            }
        }

        void UseFeatureStyle()
        {
            if (GetGameType() == SlotsGameType.OceanWorld)
            {
                this.GetComponent<SimpleThemeSlotExt>().OceanWorld_FeatureStyle();
            }
        }

        void UseNormalStyle()
        {
            if (GetGameType() == SlotsGameType.OceanWorld)
            {
                this.GetComponent<SimpleThemeSlotExt>().OceanWorld_NormalStyle();
            }
        }

        /// <summary>
        /// Runs after a normal spin. When that spin triggered free spins, the total is seeded with
        /// its win and the feature UI is set up after the start dialog closes.
        /// </summary>
        public override bool DecideFeatureWhenNormalDecideSwitchMode()
        {
            if (nowResult.isStartFreeSpin)
            {
                SetSlotWorkFlow(SlotWorkFlow.DecideSwitchMode);

                freeSpinTotal = userWinCoins;

                gameUIHelper.StartFreeSpin.Show(nowResult.freeSpinRemainCount, () =>
                {
                    UseFeatureStyle();
                    hollowRectFX.Show(freeSpinColor);
                    gameUIHelper.UseBottomUI(nowResult.GetFreeSpinStartMultiply());
                    gameUIHelper.UpdateFreeSpinBottomWin(freeSpinTotal);
                    // The display counts the first free spin as already started; e.g. 10 awarded
                    // shows 1 played and 9 left.
                    gameUIHelper.UpdateFreeSpinBottomRemainAndCount(1, nowResult.freeSpinRemainCount - 1);
                    DecideTurnAction();
                });

                return true;
            }

            return false;
        }

        public override void UpdateSpinButton()
        {
            gameUIHelper.UpdateSpinButtonState(this.spinState, spinMode, nowResult != null && nowResult.IsNextFreeSpin);
        }

        public override bool OnTurnMachine()
        {
            paylineGridFX.Clear();

            if (GetGameType() == SlotsGameType.OceanWorld)
            {
                oceanWorldBonusFeature.Clear();
            }

            // Free-spin state is carried forward only through this link; a result created without
            // it is treated as a normal spin by IsFreeSpinResult.
            previousResult = nowResult;
            nowResult = CreateEmpty();
            if (previousResult != null && previousResult.IsNextFreeSpin)
            {
                nowResult.previous = previousResult;
            }

            if (!nowResult.IsFreeSpinResult)
            {
                gameUIHelper.UpdateWin(0);
            }

            // A bet is charged only when the turn is not a free spin.
            if (previousResult == null || (previousResult != null && !previousResult.IsNextFreeSpin))
            {
                Bet();
            }

            if (nowResult.IsFreeSpinResult)
            {
                // Shows the predecessor's remaining count minus one, matching the decrement
                // ComputeFinal applies to this result.
                this.gameUIHelper.UpdateFreeSpinBottomRemainAndCount(nowResult.ComputeFreeSpinedCount(), previousResult.freeSpinRemainCount - 1);
            }

            return true;
        }

        /// <summary>
        /// Results linked to a predecessor with spins left use the free-spin wheel; all others use
        /// the base wheel.
        /// </summary>
        public override void OnUpdateMachineWheels()
        {
            if (nowResult.previous == null)
            {
                symbols.SetWheels(wheelsPicker.BaseWheel);
            }
            else
            {
                if (nowResult.IsFreeSpinResult)
                {
                    symbols.SetWheels(wheelsPicker.FreeSpinWheel);
                }
                else
                {
                    symbols.SetWheels(wheelsPicker.BaseWheel);
                }
            }
        }

        /// <summary>
        /// Each result shares this machine's slotConfig, so this must run after OnInitialize.
        /// </summary>
        public override SimpleThemeSlotResult CreateEmpty()
        {
            return new SimpleThemeSlotResult
            {
                slotConfig = slotConfig,
                symbolGrid = CreateSymbolGrid()
            };
        }

        public override bool DecideFreeTurn()
        {
            return nowResult.IsNextFreeSpin;
        }

        /// <summary>
        /// Once OnTurnMachine has rotated results, this reports whether the spin being settled was
        /// linked as a free spin.
        /// </summary>
        public override bool IsFeatureFlow()
        {
            if (previousResult == null)
            {
                return false;
            }
            return previousResult.IsNextFreeSpin;
        }

        public override void OnFeatureFlow()
        {
            FreeSpin_SettleWin();
        }

    }

    /// <summary>
    /// In OceanWorld, cells holding any of the three wilds are excluded from the shared payline
    /// effect; every other game type excludes nothing.
    /// </summary>
    class PaylineExcludeSybol : PaylineFXExclude
    {
        public SlotsGameType type;
        public MachineSymbols symbols;
        public PowerfulSlotConfig slotConfig;

        public PaylineExcludeSybol(SlotsGameType type, MachineSymbols symbols, PowerfulSlotConfig slotConfig)
        {
            this.type = type;
            this.symbols = symbols;
            this.slotConfig = slotConfig;
        }

        public bool Exclude(int x, int y)
        {
            if (type == SlotsGameType.OceanWorld)
            {
                return symbols.GetSymbols().Pick(x, y).symbol == slotConfig.Wild_1
                        || symbols.GetSymbols().Pick(x, y).symbol == slotConfig.Wild_2
                        || symbols.GetSymbols().Pick(x, y).symbol == slotConfig.Wild_3;
            }
            return false;
        }
    }

    /// <summary>
    /// For a shown winning line, hides each wild's own image and draws an overlay cell in its
    /// place. Wild_2 and Wild_3 show multipliers[0] and multipliers[1], so two sprites are needed.
    /// The line is kept so that Clear restores those same cells.
    /// </summary>
    class OceanWorldPaylineFeature
    {
        private CheapGridCellLayout grid;
        private MachineSymbols machineSymbols;
        private PowerfulSlotConfig slotConfig;
        public Sprite[] multipliers;

        private WildPaylineFeature wildPayline;
        public OceanWorldPaylineFeature(CheapGridCellLayout grid, MachineSymbols machineSymbols, PowerfulSlotConfig slotConfig)
        {
            this.grid = grid;
            this.machineSymbols = machineSymbols;
            this.slotConfig = slotConfig;
        }

        public void Show(WildPaylineFeature wildPayline)
        {
            this.wildPayline = wildPayline;
            var paylines = wildPayline.payline;
            // payline[x] is the row used in column x, and only the first effectiveSymbolCount
            // columns are visited.
            for (int x = 0; x < wildPayline.effectiveSymbolCount; x++)
            {
                var y = paylines[x];
                var symbol = machineSymbols.GetSymbols().Pick(x, y);
                if (symbol.symbol == slotConfig.Wild_1)
                {
                    symbol.gameObject.GetComponentInChildren<Image>().enabled = false;
                    SetWildItem(grid.ShowNew(x, y), null);
                }
                else if (symbol.symbol == slotConfig.Wild_2)
                {
                    symbol.gameObject.GetComponentInChildren<Image>().enabled = false;
                    SetWildItem(grid.ShowNew(x, y), multipliers[0]);
                }
                else if (symbol.symbol == slotConfig.Wild_3)
                {
                    symbol.gameObject.GetComponentInChildren<Image>().enabled = false;
                    SetWildItem(grid.ShowNew(x, y), multipliers[1]);
                }
            }
        }

        /// <summary>
        /// Forces overrideSorting so the overlay canvas draws with its own sort order. A null
        /// sprite leaves the multiplier image fully transparent.
        /// </summary>
        void SetWildItem(Transform root, Sprite sprite)
        {
            var canvas = root.GetComponent<Canvas>();
            if (canvas != null)
            {
                if (!canvas.overrideSorting)
                {
                    canvas.overrideSorting = true;
                }
            }

            var multiply = root.Find("Multiplier").GetComponent<Image>();
            if (sprite == null)
            {
                multiply.color = new Color(1, 1, 1, 0);
            }
            else
            {
                multiply.color = Color.white;
            }
            multiply.sprite = sprite;
        }

        /// <summary>
        /// Does nothing if no line is shown; otherwise it re-enables images only at the wild cells
        /// of the stored line and then forgets it.
        /// </summary>
        public void Clear()
        {
            if (wildPayline == null)
            {
                return;
            }
            grid.Clear();
            var paylines = wildPayline.payline;
            for (int x = 0; x < wildPayline.effectiveSymbolCount; x++)
            {
                var y = paylines[x];
                var symbol = machineSymbols.GetSymbols().Pick(x, y);
                if (symbol.symbol == slotConfig.Wild_1 || symbol.symbol == slotConfig.Wild_2 || symbol.symbol == slotConfig.Wild_3)
                {
                    symbol.gameObject.GetComponentInChildren<Image>().enabled = true;
                }
            }

            wildPayline = null;
        }
    }

    /// <summary>
    /// Replaces every bonus symbol on the full grid with an overlay and records its coordinates, so
    /// Clear re-enables exactly those cells.
    /// </summary>
    class OceanWorldBonusFeature
    {
        private CheapGridCellLayout grid;
        private MachineSymbols machineSymbols;
        private PowerfulSlotConfig slotConfig;
        private List<CellCoordinate> bonusCoordinates = new List<CellCoordinate>();
        public OceanWorldBonusFeature(CheapGridCellLayout grid, MachineSymbols machineSymbols, PowerfulSlotConfig slotConfig)
        {
            this.grid = grid;
            this.machineSymbols = machineSymbols;
            this.slotConfig = slotConfig;
        }

        public void Show()
        {
            for (int x = 0; x < slotConfig.XCount; x++)
            {
                for (int y = 0; y < slotConfig.YCount; y++)
                {
                    var symbol = machineSymbols.GetSymbols().Pick(x, y);
                    if (symbol.symbol == slotConfig.Bounus)
                    {
                        grid.ShowNew(x, y);
                        bonusCoordinates.Add(new CellCoordinate(x, y));

                        symbol.gameObject.GetComponentInChildren<Image>().enabled = false;
                    }
                }
            }
        }

        public void Clear()
        {
            grid.Clear();
            foreach (var cc in bonusCoordinates)
            {
                machineSymbols.GetSymbols().Pick(cc.x, cc.y).gameObject.GetComponentInChildren<Image>().enabled = true;
            }
            bonusCoordinates.Clear();
        }

    }
}
