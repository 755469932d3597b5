/*
 * Drives the top bar of the lobby and slot scenes. It finds its widgets under SlotGameUICanvas by
 * path, hides buttons that do not apply and wires clicks to UIHandlers. Event listeners keep the
 * balance, level and level progress in step with GameData. Start must resolve the references
 * before UpdateUI and ListenEvent use them, and OnDestroy removes the same four listeners that
 * Start adds.
 */
using System;
using AccessFacebookSdk;
using VeldaTix.Framework;
using EvdeNor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameUIScrop : EasyMonoBehaviour
{
    /// <summary>
    /// These fields are filled by ResolveDependence in Start, not through the Inspector.
    /// </summary>
    [HideInInspector] public Button loginFB;

    [HideInInspector] public Button lobby;

    [HideInInspector] public JumpText balanceTxt;

    [HideInInspector] public Text levelText;

    [HideInInspector] public Button topLevel;

    [HideInInspector] public Button settingBtn;

    [HideInInspector] public Transform SlotGameUICanvas;

    public static GameUIScrop FindNow
    {
        get
        {
            // Searches the scene for _GameContexts on every access.
            return GameObject.Find("_GameContexts").GetComponent<GameUIScrop>();
        }
    }

    private LevelSweapLight levelSweapLight;

    public void SetControlButton(bool interactabel)
    {
        lobby.interactable = interactabel;
        settingBtn.interactable = interactabel;
        topLevel.interactable = interactabel;
    }

    void Start()
    {
        // UpdateUI hides buttons before ListenEvent runs. ListenEvent wires the FaceBook and Lobby
        // clicks only if those buttons are still active, so a hidden button gets no listener.
        ResolveDependence();
        UpdateUI();
        ListenEvent();

        AddListener<CoinsEvent>(CoinsChange);
        AddListener<LevelInformationEvent>(LevelChange);
        AddListener<ExperienceEvent>(LevelUpExperienceChange);
        AddListener<VipPointEvent>(VipPointChange);

        // First values are shown with false passed to Jump and SetLevelUpProgress, while later
        // event-driven updates of the progress pass true.
        balanceTxt.Jump(GameData.Instance.Coins, false);
        SyncLevel();
        levelSweapLight.SetLevelUpProgress(GameData.Instance.LevelUpProgress, false);
        VipPointChange(null);
    }

    private void OnDestroy()
    {
        RemoveListener<CoinsEvent>(CoinsChange);
        RemoveListener<LevelInformationEvent>(LevelChange);
        RemoveListener<ExperienceEvent>(LevelUpExperienceChange);
        RemoveListener<VipPointEvent>(VipPointChange);
    }

    private void ResolveDependence()
    {
        SlotGameUICanvas = GameObject.Find("SlotGameUICanvas").transform;

        loginFB = SlotGameUICanvas.Find("GameTop/FaceBook").GetComponent<Button>();
        lobby = SlotGameUICanvas.Find("GameTop/Lobby").GetComponent<Button>();
        settingBtn = SlotGameUICanvas.Find("GameTop/Setting").GetComponent<Button>();
        levelText = SlotGameUICanvas.Find("GameTop/Level/LevelText").GetComponent<Text>();
        topLevel = SlotGameUICanvas.Find("GameTop/Level/LevelButton").GetComponent<Button>();
        levelSweapLight = SlotGameUICanvas.Find("GameTop/Level").GetComponent<LevelSweapLight>();
        balanceTxt = SlotGameUICanvas.Find("GameTop/Coins/Balance").GetComponent<JumpText>();
    }

    private void UpdateUI()
    {
        string scName = SceneManager.GetActiveScene().name;
        // In the lobby, the Lobby button is hidden while no Facebook profile is loaded. In a slot,
        // the FaceBook button is always hidden. In any scene, the FaceBook button is also hidden
        // once a stored profile exists.
        if (scName == GameRouting.Lobby)
        {
            if (SdkAccess.fbInformation.IsEmpty)
            {
                lobby.gameObject.SetActive(false);
            }
        }
        else if (scName == GameRouting.Slots)
        {
            loginFB.gameObject.SetActive(false);
        }

        UserFacebookInformatin fb = new UserFacebookInformatin();
        fb.Restore();
        if (false == fb.IsEmpty)
        {
            loginFB.gameObject.SetActive(false);
        }
    }

    private void ListenEvent()
    {
        if (loginFB.isActiveAndEnabled)
        {
            loginFB.onClick.AddListener(UIHandlers.Instance.OnFaceBook);
        }

        if (lobby.isActiveAndEnabled)
        {
            lobby.onClick.AddListener(UIHandlers.Instance.OnBackHome);
        }

        SlotGameUICanvas.Find("GameTop/Coins/Buy").GetComponent<Button>().onClick.AddListener(UIHandlers.Instance.OnBuyBtnClick);
        topLevel.onClick.AddListener(UIHandlers.Instance.OnLevelClick);
        // The setting handler reads SlotMenus.Current when clicked, not when wired.
        settingBtn.onClick.AddListener(() => { SlotMenus.Current.ShowSettingDialog(); });
    }

    private void CoinsChange(EventArgs e)
    {
        SyncCoins();
    }

    private void LevelChange(EventArgs e)
    {
        LevelInformationEvent levelInformationEvent = e as LevelInformationEvent;
        // Only LevelUp refreshes the text; NextLevel events from UIHandlers.OnLevelClick are
        // ignored here.
        if (levelInformationEvent.type == LevelInformationEvent.Type.LevelUp)
        {
            SyncLevel();
        }
    }

    private void LevelUpExperienceChange(EventArgs e)
    {
        SyncLevelUpExp();
    }

    private void VipPointChange(EventArgs e)
    {
        int vipLevel = (int) GameData.Instance.VipLevel;
    }

    public void SyncLevelUpExp()
    {
        levelSweapLight.SetLevelUpProgress(GameData.Instance.LevelUpProgress, true);
    }

    public void SyncLevel()
    {
        levelText.text = string.Format("LEVEL {0}", GameData.Instance.Level.ToString());
    }

    public void SyncCoins()
    {
        long target = GameData.Instance.Coins;
        // A drop passes false to Jump, and a rise or no change passes true. If the text shows
        // 5,000, a new balance of 4,000 calls Jump(4000, false) and 6,000 calls Jump(6000, true).
        if (balanceTxt.endValue > target)
        {
            balanceTxt.Jump(target, false);
        }
        else
        {
            balanceTxt.Jump(target, true);
        }
    }
}
