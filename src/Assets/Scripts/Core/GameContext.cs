/*
 * Holds the app-wide game singleton. It starts the SDKs, game data, jackpots and audio once, then
 * serves as the entry point for coin, VIP and level-up changes. GameSetup has to run before any
 * coin change, because UpdateCoins plays sounds through the static slotAudios it assigns. Coin
 * updates write GameData first and then raise GameEvents with the old and new balance. When a
 * scene other than LoadLobby starts without slot, RTP or realisation configuration, presets loaded
 * from Resources fill the gap.
 */
using AccessAdsSdk;
using AccessFacebookSdk;
using static AccessStasticsSdk;
using VeldaTix.Framework;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using EvdeNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using import3x3slot.proxy;
using Random = UnityEngine.Random;
using Screen = UnityEngine.Screen;

public class GameContext : MonoSingleton<GameContext>
{
    public readonly GetOnceValue<bool> playerDoLoginFacebookAction = new GetOnceValue<bool>(false);

    public readonly GetOnceValue<long> playerTapCollectCoins = new GetOnceValue<long>(0);

    public static SlotAudios slotAudios;

    public static readonly PresetAssetBundleManager PresetBundles = new PresetAssetBundleManager();

    public EvdeNor.SlotConfig.RtpStrategy rtpStrategy;

    public RealisationStrategy realisationStrategy;

    public SlotInformation slotToLoad;

    public void PlayerBet(long totalBet)
    {
        // Level progress is updated from the bet before the coins are taken, and the coins are
        // taken by passing a negative amount to UpdateCoins.
        GameData.Instance.UpdateLevel(totalBet);
        UpdateCoins(-totalBet);
    }

    public void UpdateCoins(long coins)
    {
        // A zero change returns early, with no sound and no event.
        if (coins == 0) return;

        // Passes true for a gain and false for a loss.
        slotAudios.Play_balance_increasing(coins > 0);

        long current = GameData.Instance.Coins;
        long target = current + coins;
        GameData.Instance.Coins = target;

        // Listeners get both values: a balance of 1,000 and a bet of 200 raise (1000, 800).
        GameEvents.UpdateCoins(current, target);
    }

    public void UpdateVipPoint(long vipPoint)
    {
        GameData.Instance.VipPoint = GameData.Instance.VipPoint + vipPoint;
        GameEvents.UpdateVipPoint();
    }

    protected override void OnApplicationPause(bool pauseStatus)
    {
        base.OnApplicationPause(pauseStatus);
        // Android notification tasks are refreshed only when the app is paused; resuming does
        // nothing beyond the base call.
        if (pauseStatus)
        {
            AccessAndroidNotification.Instance.UpdateTasks();
        }
    }

    /// <summary>
    /// 非销毁组件的Appstart一次,可使用 Awake.
    /// </summary>
    protected override void GameSetup()
    {
        // Keeps the screen awake and seeds Random with the current millisecond, a value from 0 to
        // 999.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Random.InitState(System.DateTime.Now.Millisecond);
        gameObject.AddComponent<GA_SpecialEvents>();
        gameObject.AddComponent<GameAnalytics>();

        // These three components must already sit on this GameObject; they are only enabled here.
        GetComponent<Purchaser>().enabled = true;
        GetComponent<Mall>().enabled = true;
        GetComponent<GameRouting>().enabled = true;
        // Setup runs before Launch, and the stored Facebook profile is restored between the two.
        GameData.Instance.Setup();

        AccessFacebookSdk.SdkAccess.fbInformation.Restore();

        GameData.Instance.Launch();

        AccessRtpj.Setup();

        JackpotCenter.Instance.Initialize(this);
        JackpotCenter.Instance.Start();

        // SlotAudios is a child object that is switched on here and cached in the static field
        // every coin update plays through.
        GameObject slotAudios_ = transform.Find("SlotAudios").gameObject;
        slotAudios_.SetActive(true);
        slotAudios = slotAudios_.GetComponent<SlotAudios>();
        slotAudios.SetupForAll();

        GameContext.PresetBundles.monoCxt = this;

        // Outside LoadLobby, preset configuration fills in whatever is still missing.
        if (SceneManager.GetActiveScene().name != GameRouting.LoadLobby)
        {
            FakeConfig();
        }
    }

    public void UsePresetLobby()
    {
        SlotData.Instance.UpdateInformation(Resources.Load<TextAsset>(ResReslover.ResolveRes("Configs/lobby_v2.7")).text);
    }

    public void UsePresetRtp()
    {
        rtpStrategy =
            EvdeNor.SlotConfig.RtpStrategy.ChooseRtpStrategy(Resources.Load<TextAsset>(ResReslover.ResolveRes("Configs/rtp_strategy")).text);
    }

    public void UsePresetRealisation()
    {
        RealisationStrategy strategy = new RealisationStrategy();
        strategy.Setup(Resources.Load<TextAsset>(ResReslover.ResolveRes("Configs/realisation_strategy")).text);
        realisationStrategy = strategy;
    }

    public void FakeConfig()
    {
        // Each of the three parts is replaced by its preset only when absent, so data already
        // loaded is kept and a repeated call changes nothing.
        if (SlotData.Instance.informations.Count == 0)
        {
            UsePresetLobby();
        }

        if (rtpStrategy == null)
        {
            UsePresetRtp();
        }

        if (realisationStrategy == null)
        {
            UsePresetRealisation();
        }
    }

    /// <summary>
    /// 非销毁组件的Appstart一次,可使用 OnApplicationQuit.
    /// </summary>
    public override void SaveState()
    {
        JackpotCenter.Instance.SaveJackpots();
        GameData.Instance.Save();
    }

    /// <summary>
    /// 所有东西被销毁后调用.
    /// </summary>
    protected override void GameDestroy()
    {
        JackpotCenter.Instance.Stop();
    }

    public void RewardLevelUp()
    {
        // The reward is computed from the current level and added through UpdateCoins. The new
        // balance is then pushed to PlayerDataUpdater and reported as a LevelUp reward.
        int amount = GameData.Instance.ComputeLevelUpReward(GameData.Instance.Level);
        UpdateCoins(amount);
        PlayerDataUpdater.Instance.UpdateMoney(GameData.Instance.Coins);
        StasticsReporter.reportReward(RewardType.LevelUp.ToString(), amount);
    }
}
