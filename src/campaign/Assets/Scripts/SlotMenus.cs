/*
 * Factory for popups in the slot scene. Each method instantiates a prefab from a preset asset
 * bundle and then either wires its buttons and the ShowHideView onHide callback itself or returns
 * a component or view wrapper for the caller to drive. Most popups are parented to this object;
 * the two huge-win views go under the UIMenus child of SlotGameUICanvas, and the multiply wheel
 * gets a null parent. Current is set in Start and cleared in OnDestroy, which is how other views
 * such as LevelUpReward and SlotIntroduceWindow reach it. The plain classes at the end bind an
 * instantiated prefab's children by path and keep no state beyond that.
 */
using UnityEngine;
using System;

using EvdeNor;
using UnityEngine.UI;

/// <summary>
/// Manage the UI that display in slot scene and control their hierarchy.
/// </summary>
public class SlotMenus : EasyMonoBehaviour
{
    /// <summary>
    /// the current SlotMenus object in scene.
    /// </summary>
    public static SlotMenus Current { get; private set; }

    /// <summary>
    /// Assigned in Start, so HugeWin1 and HugeWin2 need Start to have run first.
    /// </summary>
    private Transform uiMenusTf;
    /// <summary>
    /// start invoke.
    /// </summary>
    private void Start()
    {
        Current = this;

        // GameObject.Find returns null when no active object has this name, and then huge wins
        // fall back to this object's own transform.
        var canvasTf = GameObject.Find("SlotGameUICanvas");
        if (canvasTf != null)
        {
            uiMenusTf = canvasTf.transform.Find("UIMenus");
        }
        else
        {
            uiMenusTf = this.transform;
        }
    }
    /// <summary>
    /// invoke on destroy.
    /// </summary>
    private void OnDestroy()
    {
        Current = null;
    }

    /// <summary>
    /// pop the LevelUpReward dialog.
    /// </summary>
    /// <param name="afterComplete">the callback we need call after the dialog is close.</param>
    public void ShowLevelUpReward(Action afterComplete)
    {
        // load pool prefab
        string levelUpRewardPath = "Assets/_EvdeNor/Slots/Prefab/SlotMenus/LevelUpReward.prefab";
        // afterComplete is assigned right after instantiation, before LevelUpReward.Start runs,
        // and that dialog later hands it to its ShowHideView.onHide.
        var levelUpReward = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.slotmenus, transform, levelUpRewardPath).GetComponent<LevelUpReward>();

        levelUpReward.afterComplete = afterComplete;
    }

	
    /// <summary>
    /// Shows the level-up dialog that unlocks a slot, picking the slot from the level the player
    /// has just reached.
    /// </summary>
    public void ShowLevelUpUnlockReward(Action afterComplete)
    {
        int levelAfterUp = GameData.Instance.Level;
        SlotsGameType unlockSlot = SlotData.Instance.GetUnlockSlot(levelAfterUp);

        // load pool prefab
        string levelUpRewardPath = "Assets/_EvdeNor/Slots/Prefab/SlotMenus/LevelUpUnlockSlot.prefab";
        var levelUpReward = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.slotmenus, transform, levelUpRewardPath).GetComponent<LevelUpUnlockSlot>();

        levelUpReward.afterComplete = afterComplete;
        // slotGameType must be set here, before LevelUpUnlockSlot.Start, because Start loads the
        // slot icon bundle from it.
        levelUpReward.slotGameType = unlockSlot;
    }

    public void ShowExitConfirmDialog()
    {
        string prefabPath = "Assets/_EvdeNor/Game/Prefab/GameMenus/ExitConfirmDlg.prefab";
        GameObject go =  GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.gamemenus, transform, prefabPath);
        // ExitConfirmDialog binds Close and No to hide the dialog and binds Yes to quitting the
        // application.
        ExitConfirmDialog dialog = new ExitConfirmDialog();
        dialog.Setup(go);
    }

    /// <summary>
    /// Close and No only hide this dialog; Yes leaves for the lobby through UIHandlers.OnBackHome.
    /// </summary>
    public void ShowExitToLobbyDialog()
    {
        GameObject go = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.gamemenus, transform, "Assets/_EvdeNor/Game/Prefab/GameMenus/ExitToLobby.prefab");
        ShowHideView showhide = go.GetComponent<ShowHideView>();
        // close button
        go.transform.Find("CloseButton").GetComponent<Button>()
            .onClick.AddListener(showhide.Hide);
        // no button
        go.transform.Find("No").GetComponent<Button>()
            .onClick.AddListener(showhide.Hide);
        // yes button
        go.transform.Find("Yes").GetComponent<Button>()
            .onClick.AddListener(UIHandlers.Instance.OnBackHome);

    }
    /// <summary>
    /// show wheel with daily only
    /// </summary>
    public  void ShowDailyRewardWheel()
    {
        EvdeNor.GameDailyWheel wheel = CreateGameDailyWheel();
        // GetComponent returns null if the prefab lacks GameDailyWheel, and then nothing is shown.
        if (wheel != null)
        {
            wheel.ShowDaily();
        }
    }


    /// <summary>
    /// show wheel with hourly
    /// </summary>
    public void ShowHourlyRewardWheel()
    {
        EvdeNor.GameDailyWheel wheel = CreateGameDailyWheel();
        if (wheel != null)
        {
            wheel.ShowHourly();
        }
    }


    /// <summary>
    /// The daily and hourly wheels share this prefab, and the caller picks the mode by calling
    /// ShowDaily or ShowHourly.
    /// </summary>
    public EvdeNor.GameDailyWheel CreateGameDailyWheel()
    {
        string prefabPath = "Assets/_EvdeNor/Game/Prefab/DailyWheel.prefab";
        GameObject go = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.dailywheel, transform, prefabPath);
        return go.GetComponent<EvdeNor.GameDailyWheel>();
    }
    public  void ShowSettingDialog()
    {
        GameObject go = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.gamemenus, transform, "Assets/_EvdeNor/Game/Prefab/GameMenus/SettingDialog.prefab");
        SettingDialog dialog = new SettingDialog();
        dialog.Setup(go.transform, this);
    }

    public void ShowVipPanelDialog()
    {
        // Passes no afterHide callback, so hiding the panel triggers nothing else.
        ShowVipPanelDialog((Action)null);
    }
    public void ShowVipPanelDialog(Action afterHide)
    {
        GameObject go = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.gamemenus, transform, "Assets/_EvdeNor/Game/Prefab/GameMenus/VipPanelDialog.prefab");
        Transform tf = go.transform;
        ShowHideView show = tf.GetComponent<ShowHideView>();

        // Level-up dialogs use this callback to reactivate their coin pile, which they deactivate
        // while the panel is open.
        show.onHide = afterHide;

        tf.Find("Close").GetComponent<Button>()
            .onClick.AddListener(show.Hide);

    }

    /// <summary>
    /// Returns the view without showing it, so the caller must call Show(count, onHide) to fill in
    /// the count and start it.
    /// </summary>
    public StartFreeSpinUIView ShowStartFreeSpin()
    {
        PresetAssetBundleManager bm = GameContext.PresetBundles;
        string path = "Assets/_EvdeNor/Slots/Prefab/FreeSpin/StartFreeSpinView.prefab";

        GameObject go = bm.Instantiate(PresetGameAssetBundle.freespin, transform, path);

        StartFreeSpinUIView view = new StartFreeSpinUIView();
        view.SetViewDependence(go.transform);

        return view;
    }

    /// <summary>
    /// Same wrapper as ShowStartFreeSpin, built on the prefab shown when more free spins are
    /// awarded.
    /// </summary>
    public StartFreeSpinUIView ShowMoreFreeSpin()
    {
        PresetAssetBundleManager bm = GameContext.PresetBundles;
        string path = "Assets/_EvdeNor/Slots/Prefab/FreeSpin/MoreFreeSpinView.prefab";

        GameObject go = bm.Instantiate(PresetGameAssetBundle.freespin, transform, path);

        StartFreeSpinUIView view = new StartFreeSpinUIView();
        view.SetViewDependence(go.transform);

        return view;
    }

    public FreeSpinWinDialog ShowFreeSpinWinDialog()
    {
        PresetAssetBundleManager bm = GameContext.PresetBundles;
        string path = "Assets/_EvdeNor/Slots/Prefab/FreeSpin/FreeSpinWinDialog.prefab";
        GameObject go = bm.Instantiate(PresetGameAssetBundle.freespin, transform, path);
        return go.GetComponent<FreeSpinWinDialog>();
    }

    public HugeWin HugeWin1()
    {
        PresetAssetBundleManager bm = GameContext.PresetBundles;
        string path = "Assets/_EvdeNor/Slots/Prefab/SlotMenus/NormalHugeWin.prefab";

        // Huge wins go under uiMenusTf rather than this transform, unlike WinJackpot below.
        GameObject go = bm.Instantiate(PresetGameAssetBundle.slotmenus, uiMenusTf, path);

        return go.GetComponent<HugeWin>();
    }

    public HugeWin HugeWin2()
    {
        PresetAssetBundleManager bm = GameContext.PresetBundles;
        string path = "Assets/_EvdeNor/Slots/Prefab/SlotMenus/SuperHugeWin.prefab";

        GameObject go = bm.Instantiate(PresetGameAssetBundle.slotmenus, uiMenusTf, path);

        return go.GetComponent<HugeWin>();
    }

    public HugeWin WinJackpot()
    {
        PresetAssetBundleManager bm = GameContext.PresetBundles;
        string path = "Assets/_EvdeNor/Slots/Prefab/SlotMenus/WinJackpotDialog.prefab";

        GameObject go = bm.Instantiate(PresetGameAssetBundle.slotmenus, transform, path);

        return go.GetComponent<HugeWin>();

    }

    public MultiplyWheel ShowMultiplyWheel(long win,MultiplyWheel.MultiplyWheelType type)
    {
        PresetAssetBundleManager bm = GameContext.PresetBundles;
        string path = "Assets/_EvdeNor/Slots/Prefab/SlotMenus/SlotMultiplierWheel.prefab";

        // The wheel receives a null parent, unlike the other popups here.
        GameObject go = bm.Instantiate(PresetGameAssetBundle.slotmenus, null, path);

        MultiplyWheel multiplyWheel = go.GetComponent<MultiplyWheel>();
        // Setup and SetType run before MultiplyWheel.Start, which reads the win and type to build
        // its content.
        multiplyWheel.Setup(win);
        multiplyWheel.SetType(type);


        return multiplyWheel;
    }
	public  void ShowCollectCoins(long coins, System.Action onHide)
	{
        // The onHide callback fires once the Collect button hides the dialog.
        GameObject go = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.gamemenus, transform, "Assets/_EvdeNor/Game/Prefab/GameMenus/CollectCoinsDlg.prefab");
        CollectCoinsDialog collect = new CollectCoinsDialog();
        collect.SetDependence(go.transform, coins, onHide);
	}

    /// <summary>
    /// show the level up dialog, with a new slot when the new level unlocks one.
    /// </summary>
    public void DecideLevelUpReward(Action onComplete)
    {
        int levelAfterUp = GameData.Instance.Level;
        SlotsGameType unlockSlot = SlotData.Instance.GetUnlockSlot(levelAfterUp);
        // None means the new level unlocks no slot, so only the plain reward dialog is shown.
        if (unlockSlot == SlotsGameType.None)
        {
            ShowLevelUpReward(onComplete);
        }
        else
        {
            ShowLevelUpUnlockReward(onComplete);
        }
    }
}


/// <summary>
/// Shows the collected coin count with an ImageNmber and hides the dialog on Collect, and that hide
/// runs onHide.
/// </summary>
public class CollectCoinsDialog
{
	public CollectCoinsDialog() { }


    public void SetDependence(Transform root, long coins, Action onHide)
    {
        ShowHideView view = root.GetComponent<ShowHideView>();
        view.onHide = onHide;

        root.Find("WinCoinsNumber/Count").GetComponent<ImageNmber>().SetNumber(coins);
        root.Find("CollectBtn").GetComponent<Button>().onClick.AddListener(view.Hide);
        
        
    }
}

/// <summary>
/// Wraps a free-spin announcement prefab. SetViewDependence must run before Show, because Show
/// reads root.
/// </summary>
public class StartFreeSpinUIView
{
    private Transform root;	

    public void SetViewDependence(Transform root)
    {
        this.root = root;
    }

    public void Show(int count, Action onHide)
    {
        ShowHideView view = root.GetComponent<ShowHideView>();
        view.onHide = onHide;

        root.Find("FreeSpinImgNumber/Count").GetComponent<ImageNmber>().SetNumber(count);

        // Pressing Start hides the view at once with HideNow.
        root.Find("StartBtn").GetComponent<Button>().onClick.AddListener(view.HideNow);

        // If Start is not pressed, the view hides itself after 10 s, and onHide runs either way.
        view.HideDelay(10f);
    }
}

public class ExitConfirmDialog
{
    public ExitConfirmDialog() { }

    public void Setup(GameObject root)
    {
        ShowHideView showhide = root.GetComponent<ShowHideView>();
        // close button
        root.transform.Find("CloseButton").GetComponent<Button>()
            .onClick.AddListener(showhide.Hide);
        // no button
        root.transform.Find("No").GetComponent<Button>()
            .onClick.AddListener(showhide.Hide);
        // yes button
        root.transform.Find("Yes").GetComponent<Button>()
            .onClick.AddListener(Application.Quit);

    }
}
/// <summary>
/// Binds the settings dialog's toggles and buttons to the saved settings and the shared UI
/// handlers.
/// </summary>
public class SettingDialog
{
    public SettingDialog() { }

    public void Setup(Transform root,SlotMenus menus)
    {
        var viewport = root.Find("Scroll View/Viewport");

        // sound
        GameToggle soundToggle = viewport.Find("Items/Sound/GameToggle").gameObject.GetComponent<GameToggle>();
        // Each toggle gets its saved value before its listener is added, so setting up the dialog
        // does not itself call OnSound or the notification setter.
        soundToggle.Set(GameData.Instance.SoundSetting, false);

        (soundToggle).onValueChanged.AddListener(
            UIHandlers.Instance.OnSound);
        // notificaiton

        GameToggle notiToggle = viewport.Find("Items/Notification/GameToggle").GetComponent<GameToggle>();
        notiToggle.Set(GameData.Instance.NotificationSetting, false);

        (notiToggle).onValueChanged.AddListener(
            AccessAndroidNotification.Instance.Set);
        // vip more
        viewport.Find("Items/Vip/Button").gameObject.GetComponent<Button>()
            .onClick.AddListener(UIHandlers.Instance.OnVipMore);
        // face book
        viewport.Find("Items/FaceBook/Button").gameObject.GetComponent<Button>()
            .onClick.AddListener(UIHandlers.Instance.OnFaceBook);
        // contact
        viewport.Find("Items/Contact/Button").gameObject.GetComponent<Button>()
            .onClick.AddListener(UIHandlers.Instance.Contact);
        viewport.Find("Items/PricacyPolicy/Button").gameObject.GetComponent<Button>()
            .onClick.AddListener(UIHandlers.Instance.ShowPolicy);
        viewport.Find("Items/Share/Button").gameObject.GetComponent<Button>()
            .onClick.AddListener(UIHandlers.Instance.Share);

        // The close button is outside the scroll view, so it is found from root rather than from
        // viewport.
        root.Find("CloseButton").GetComponent<Button>()
            .onClick.AddListener(root.GetComponent<ShowHideView>().Hide);
    }
}
