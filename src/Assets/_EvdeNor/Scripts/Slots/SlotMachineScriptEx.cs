/*
 * Loads and tracks one slot machine scene. Start registers the static instance, then SetupMachine
 * picks the game type and prepares audio. It then instantiates the machine prefab from a preset
 * bundle: a shared simple-theme prefab, a per-theme simple prefab or the game's own prefab. The
 * static BI methods read decideType and betCount through that instance, so they rely on a machine
 * being live. OnDestroy clears the instance, reports play time and spin count, and releases the
 * slot's audio and bundle. DebugPanel separately polls the RTP strategy into a text label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using slotgame.toolkit;
using EvdeNor;

public class SlotMachineScrop : EasyMonoBehaviour
{
    static SlotMachineScrop instance;

    // to debug, just strart the game from this slot directly.
    public SlotsGameType devSlotGameType;

    SlotsGameType decideType;
    int betCount;
    DateTime userEnter;
    public SlotUIScrop gameUIHelper;

    /// <summary>
    /// These six themes run on the shared simple-theme slot script; SetupMachine sets its gameType
    /// after instantiation.
    /// </summary>
    public static bool IsSimpleThemeSlot(SlotsGameType decideType) {
        return   decideType == SlotsGameType.GemsWorld 
            || decideType == SlotsGameType.OceanWorld
            || decideType == SlotsGameType.DragonLegend 
            || decideType == SlotsGameType.LuxuriousLife
            || decideType == SlotsGameType.MagicParadise 
            || decideType == SlotsGameType.PartyOfFruit;
    }


    // static BI

    // <Spin Type> bought a spin, total bet <bet>
    public static void OnBoughtSpinBegin(SpinMode mode, int totalBet)
    {
        // Counts the spins bought in this session; OnDestroy reports the total on exit.
        instance.betCount++;
        string type = instance.decideType.ToString();
        if (mode == SpinMode.Auto) {
            StasticsReporter.reportBoughtSpinBegin(totalBet, type, true);
        }
        else {
            StasticsReporter.reportBoughtSpinBegin(totalBet, type, false);
        }
    }
    public static void OnBoughtSpinBegin(SpinMode mode, long totalBet)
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

        SetupMachine();
        // Taken after SetupMachine, so the play time reported on exit starts once the machine is
        // loaded.
        userEnter = System.DateTime.Now;
        StasticsReporter.reportEnterSlot(decideType.ToString());
    }

    // 机器销毁
    void OnDestroy()
    {
        GameContext.slotAudios.RecycleForSlot();
        RecycleAFXForSlot(decideType);
        instance = null;

        // static BI
        TimeSpan timespan = System.DateTime.Now - userEnter;
        // Whole seconds from the hour, minute and second parts, e.g. 1 h 2 min 3 s gives 3600 +
        // 120 + 3 = 3723.
        int userPlayTimeSec = timespan.Hours * 60 * 60 + timespan.Minutes * 60 + timespan.Seconds;
        StasticsReporter.reportExitSlot(decideType.ToString(), userPlayTimeSec, betCount, GameData.Instance.Coins);

        // The bundle is released last, after the exit report that still reads decideType.
        LoadSlotScrop.ReleaseSlotBundle(decideType);
    }

    // MAIN 预置机器
    public void SetupMachine()
    {
        // 获取引用
        gameUIHelper.FindDependence();

        // 找到该怎么加载该slot
        if (GameContext.Instance == null) {
            // With no GameContext, or no slot chosen, the scene was opened on its own, so the
            // inspector's devSlotGameType is used.
            decideType = devSlotGameType;
        }
        else {
            SlotInformation slotInfo = GameContext.Instance.slotToLoad;
            if (slotInfo == null) {
                decideType = devSlotGameType;
            }
            else {
                decideType = slotInfo.slotGameType;
            }
        }
        GameData.Instance.AddVisitedSlots(decideType);
        GameContext.slotAudios.SetupForSlot();
        SetupAFXForSlot(decideType);

        DelayInvoke(0.2f, () =>
        {
            GameContext.slotAudios.Play_enter_slot_game();
        });

        // 加载机器
        SlotIntroduceWindow intro = GetComponent<SlotIntroduceWindow>();
        intro.devSlotGameType = decideType;

        GameObject go;
        if (IsSimpleThemeSlot(decideType)) {
            // OceanWorld and DragonLegend have their own prefab in their slot bundle; the other
            // four simple themes share one prefab from the simpleslot bundle and differ only by
            // gameType.
            if (decideType == SlotsGameType.OceanWorld || decideType == SlotsGameType.DragonLegend) {
                string decideTypeStr = decideType.ToString();
                var path = string.Format("Assets/_Slots/SimpleSlot/Prefab/{0}/{1}.prefab", decideTypeStr, decideTypeStr);
                var presetBundle = PresetAssetBundleManager.GetSlotBundleId(decideType);
                go = GameContext.PresetBundles.Instantiate(presetBundle, GameObject.Find("GameCanvas").transform, path);
            }
            else {
                var path = "Assets/_Slots/SimpleSlot/Prefab/SimpleSlot/SimpleThemeSlot.prefab";
                go = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.simpleslot, GameObject.Find("GameCanvas").transform, path);
            }

            // slot types
            var slot = go.GetComponent<slot.SimpleTheme.SimpleThemeSlotScrop>();
            slot.gameType = decideType;
        }
        else {
            string decideTypeStr = decideType.ToString();
            // For example, Leprechaun resolves to
            // Assets/_Slots/Leprechaun/Prefab/Leprechaun.prefab in that slot's bundle.
            var path = string.Format("Assets/_Slots/{0}/Prefab/{1}.prefab", decideTypeStr, decideTypeStr);
            var presetBundle = PresetAssetBundleManager.GetSlotBundleId(decideType);
            go = GameContext.PresetBundles.Instantiate(presetBundle, GameObject.Find("GameCanvas").transform, path);
        }

        // A prefab without a SlotGame component is left as is; otherwise the machine gets a back
        // reference before Initialize.
        var slotgame = go.GetComponent<SlotGame>();
        if (slotgame != null) {
            slotgame.slotMachineScrop = this;
            slotgame.Initialize();
        }
    }

    /// <summary>
    /// Only Leprechaun and LuckyWinnie load extra audio; RecycleAFXForSlot mirrors this list and
    /// must change with it.
    /// </summary>
    private void SetupAFXForSlot(SlotsGameType gameType) {
        switch (gameType) {
            case SlotsGameType.Leprechaun:
                GameContext.slotAudios.SetupForLeprechaun();
                break;
            case SlotsGameType.LuckyWinnie:
                GameContext.slotAudios.SetupForLuckyWinnie();
                break;
        }
    }

    private void RecycleAFXForSlot(SlotsGameType gameType) {
        switch (gameType) {
            case SlotsGameType.Leprechaun:
                GameContext.slotAudios.RecycleForLeprechaun();
                break;
            case SlotsGameType.LuckyWinnie:
                GameContext.slotAudios.RecycleForLuckyWinnie();
                break;
        }
    }

}


/// <summary>
/// Refreshes a label every 0.5 s through a coroutine run on the given MonoBehaviour, so it stops
/// when that object is destroyed or deactivated; the scene needs a DebugPanel object with a
/// DebugText child.
/// </summary>
public class DebugPanel
{
    MonoBehaviour mono;
    Text debugTxt;
    WaitForSeconds waitForSeconds = new WaitForSeconds(0.5f);

    public DebugPanel(MonoBehaviour mono) {
        this.mono = mono;
        Transform panel = GameObject.Find("DebugPanel").transform;
        debugTxt = panel.Find("DebugText").GetComponent<Text>();
        mono.StartCoroutine(UpdateEx());
    }

    IEnumerator UpdateEx() {
        while (true) {
            yield return waitForSeconds;
            DebugGUIView();
        }
    }

    void DebugGUIView() {
        GameContext context = GameContext.Instance;
        EvdeNor.SlotConfig.RtpStrategy strategy = context.rtpStrategy;
        // Shows -1 when no index is stored; the level stays -1 when the context has no strategy.
        int index = VeldaTix.Framework.PersistenceData.GetInt("rtp_strategy_index", -1);
        int level = -1;
        if (strategy != null) {
            level = strategy.currentLevel;
        }

        string debugStr = string.Format("rtp index:{0}, level{1}", index, level);
        debugTxt.text = debugStr;
    }
}
