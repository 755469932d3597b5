/*
 * Tracks one 3x3 slot session for reporting. Start stores the static instance, reads the game type
 * from GameContext's chosen slot, reports entry, wires the back and buy buttons and starts slot
 * audio. The static BI methods go through that instance, counting bought spins and tagging each
 * report with the game type. OnDestroy clears the instance, releases the 3x3 bundle and loaded
 * resources, and reports play time, spin count and coins.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using slot.slot3x3;
using EvdeNor;

namespace slot.slot3x3
{

    public class Slot3x3MachineScrop : EasyMonoBehaviour
    {

        static Slot3x3MachineScrop instance;
		SlotsGameType decideType;
        int betCount;
        DateTime userEnter;

        // static BI

        // <Spin Type> bought a spin, total bet <bet>
        public static void OnBoughtSpinBegin(EvdeNor.SpinMode mode, int totalBet)
        {
            instance.betCount++;
            string type = instance.decideType.ToString();
            if (mode == SpinMode.Auto) {
                StasticsReporter.reportBoughtSpinBegin(totalBet, type, true);
            }
            else {
                StasticsReporter.reportBoughtSpinBegin(totalBet, type, false);
            }
        }
        public static void OnBoughtSpinBegin(EvdeNor.SpinMode mode, long totalBet)
        {
            OnBoughtSpinBegin(mode, (int)totalBet);
        }

        // <Spin Type> bought a spin, total bet <bet>, shows helped win, commit, 
        public static void OnBoughtSpinEnd(int totalBet, int totalWin)
        {
            string type = instance.decideType.ToString();
            StasticsReporter.reportBoughtSpinEnd(type, totalWin, totalBet);
        }

        // Do you want quick end the spin?   Yes/No.
        public static void QuickEndSpin(bool yes)
        {
            string type = instance.decideType.ToString();
            StasticsReporter.reportQuicklyEnd(type, yes);
        }
        public static void OnBoughtSpinEnd(long totalBet, long totalWin)
        {
            StasticsReporter.reportBoughtSpinEnd(instance.decideType.ToString(), totalWin, totalBet);
        }

        // 机器初始化
        void Start()
        {
            instance = this;
            userEnter = System.DateTime.Now;
			// No dev fallback here: GameContext and its slotToLoad must be set before this scene
			// starts.
			decideType = GameContext.Instance.slotToLoad.slotGameType;
			StasticsReporter.reportEnterSlot(decideType.ToString());

            // Setup UI
            Button exitBtn = GameObject.Find("Canvas/Top/back").GetComponent<Button>();
            exitBtn.onClick.AddListener(UIHandlers.Instance.OnBackHome);

            Button buyBtn = GameObject.Find("Canvas/Buttom/Dash/buy/Button").GetComponent<Button>();
            buyBtn.onClick.AddListener(Mall.Instance.BuyCoins);

            GameContext.slotAudios.SetupForSlot();

            DelayInvoke(0.2f, () =>
            {
                GameContext.slotAudios.Play_enter_slot_game();
            });
        }

        // 机器销毁
        void OnDestroy()
        {
            instance = null;
            GameContext.slotAudios.RecycleForSlot();
            LoadSlotScrop.ReleaseSlotBundleFor3x3();
            ResourcesEx.Instance.Release();

            // static BI
            TimeSpan userPlayTime = System.DateTime.Now - userEnter;
            // TotalSeconds is truncated to whole seconds, e.g. 95.7 s reports 95.
            StasticsReporter.reportExitSlot(decideType.ToString(), (int)userPlayTime.TotalSeconds, betCount, GameData.Instance.Coins);
        }
    }
}
