/*
 * Runs the start scene. It first loads the lobby's asset bundles. On the first launch it then
 * fetches three JSON configs in parallel coroutines, each tracked by a CoroutineLife, while
 * Prepare acts as a five-second timeout. Each config coroutine ends in DecidePrepare, which opens
 * the lobby as soon as all three report Success. Otherwise Prepare substitutes preset data for the
 * missing configs and opens the lobby itself. The static firstLoad flag makes later visits skip
 * both the downloads and the wait, and the tap-for-coins button stays usable until the lobby load
 * is well under way.
 */
using VeldaTix.Framework;
using EvdeNor;
using EvdeNor.SlotConfig;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadLobbyScrop : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene reloads: it is true only until the first instance is destroyed,
    /// and after that Start hides the tap-coin UI and no configs are fetched.
    /// </summary>
    private static bool firstLoad = true;

    public GameObject tapCoinParent;
    public GameObject tapCoinPrefab;
    public GameObject tapCoinTextParent;
    public GameObject tapCoinTextPrefab;

    Text totalCoins;
    GameObject tapBtn;
    AsyncOperation aop;
    Coroutine coroutinePrepare;
    /// <summary>
    /// One tracker for each config download; DecidePrepare and Prepare both read their Success
    /// flags.
    /// </summary>
    CoroutineLife coroutineLifeLobby = new CoroutineLife();
    CoroutineLife coroutineLifeRtp = new CoroutineLife();
    CoroutineLife coroutineLifeRealisition = new CoroutineLife();

    void Start()
    {
        totalCoins = GameObject.Find("TapCanvas/TapCoins/Total").GetComponent<Text>();
        tapBtn = GameObject.Find("TapCanvas/TapCoins/Button");
        tapBtn.GetComponent<Button>().onClick.AddListener(OnTapCoins);

        if (!firstLoad)
        {
            GameObject.Find("TapCoins").SetActive(false);
        }

        LoadBundleForLobby(OnBundleLoaded);
        UnityAndroidTookit.TookitManager starter = new UnityAndroidTookit.TookitManager();
        bool fromNortification = starter.LuncherFromNortification();
        if (fromNortification)
        {
            StasticsReporter.reportEnterGame("Notification");
        }
        else
        {
            StasticsReporter.reportEnterGame("Desktop");
        }
    }

    void LoadBundleForLobby(Action<string[]> OnBundleLoaded)
    {
        PresetAssetBundleManager bundles = GameContext.PresetBundles;
        // The handler is subscribed before Load is called and removed in OnDestroy, so it is
        // detached when this scene goes away.
        bundles.onLoadedAll += OnBundleLoaded;

        // The daily wheel bundle is requested only when a daily bonus can be collected; the other
        // four bundles are requested in both cases.
        if (GameData.Instance.CanCollectDailyBonus())
        {
            bundles.Load(new
                string[] {
                    PresetGameAssetBundle.share_all.ToString(),
                    PresetGameAssetBundle.dailywheel.ToString(),
                    PresetGameAssetBundle.mall.ToString(),
                    PresetGameAssetBundle.gamemenus.ToString(),
                    PresetGameAssetBundle.mailbox.ToString()
                }
            );
        }
        else
        {
            bundles.Load(new
                string[] {
                    PresetGameAssetBundle.share_all.ToString(),
                    PresetGameAssetBundle.mall.ToString(),
                    PresetGameAssetBundle.gamemenus.ToString(),
                    PresetGameAssetBundle.mailbox.ToString()
                }
            );
        }
    }

    void OnBundleLoaded(string[] ids)
    {
        // Prepare starts on every visit: on the first load it is the timeout for the three
        // downloads, and on later visits it opens the lobby at once.
        coroutinePrepare = StartCoroutine(Prepare());
        if (firstLoad)
        {
            coroutineLifeLobby.Start(LoadLobbyJson(coroutineLifeLobby), this);
            coroutineLifeRtp.Start(LoadRtpJson(coroutineLifeRtp), this);
            coroutineLifeRealisition.Start(LoadRealisationJson(coroutineLifeRealisition), this);
        }
    }

    /// <summary>
    /// Uses the cached copy under the persistent data path when there is one; otherwise it
    /// downloads the file and caches the body only if the request reported no error. onLoaded
    /// receives the text only when some was obtained, and DecidePrepare runs in every case, so
    /// whichever download finishes last can open the lobby.
    /// </summary>
    IEnumerator LoadConfig(string name, string url, CoroutineLife coroutineLife, Action<string> onLoaded)
    {
        PersisitentFile persistentFile = PersisitentFile.Shared;
        string text = null;

        if (persistentFile.Has(name))
        {
            coroutineLife.Success = true;
            text = persistentFile.ReadText(name);
        }
        else
        {
            DLog.Log(string.Format("download -------------- {0}", name));
            WWW www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                coroutineLife.Success = true;
                text = www.text;
                persistentFile.SaveText(text, name);
            }
            // The request is disposed whether or not it succeeded; after a failure Success stays
            // false and Prepare later falls back to preset data.
            www.Dispose();
        }

        if (text != null)
        {
            onLoaded(text);
        }

        DecidePrepare();
    }

    IEnumerator LoadLobbyJson(CoroutineLife coroutineLife)
    {
        string name = "lobby_v2.7.json";
        string url = "http://www.config-host.example/jackpot_slots/conf/lobby_v2.7.json";

        yield return LoadConfig(name, url, coroutineLife, text =>
        {
            SlotData.Instance.UpdateInformation(text);
        });
    }

    IEnumerator LoadRtpJson(CoroutineLife coroutineLife)
    {
        string name = "rtp_strategy.json";
        string url = "http://www.config-host.example/jackpot_slots/conf/rtp_strategy.json";

        yield return LoadConfig(name, url, coroutineLife, text =>
        {
            MonoSingleton<GameContext>.Instance.rtpStrategy = RtpStrategy.ChooseRtpStrategy(text);
        });
    }

    IEnumerator LoadRealisationJson(CoroutineLife coroutineLife)
    {
        string name = "realisation_strategy.json";
        string url = "http://www.config-host.example/jackpot_slots/conf/realisation_strategy.json";

        yield return LoadConfig(name, url, coroutineLife, text =>
        {
            RealisationStrategy realisationStrategy = new RealisationStrategy();
            realisationStrategy.Setup(text);
            MonoSingleton<GameContext>.Instance.realisationStrategy = realisationStrategy;
        });
    }

    void OnDestroy()
    {
        // Cleared here rather than in Start so that every later instance of this scene takes the
        // short path.
        firstLoad = false;
        GameContext.PresetBundles.onLoadedAll -= OnBundleLoaded;
    }

    void DecidePrepare()
    {
        // On later visits nothing waits for configs, because Prepare already opens the lobby.
        if (!firstLoad) { return; }

        if (coroutineLifeLobby.Success && coroutineLifeRtp.Success && coroutineLifeRealisition.Success)
        {
            // Cancels the timeout so that Prepare neither applies the presets nor calls
            // LoadLobbyNow a second time.
            StopCoroutine(coroutinePrepare);
            LoadLobbyNow();
        }
    }

    void LoadLobbyNow()
    {
        aop = SceneManager.LoadSceneAsync(GameRouting.Lobby);
    }

    IEnumerator Prepare()
    {
        if (firstLoad)
        {
            // Gives the three downloads five seconds; any download still without Success is
            // stopped and its preset substitute is used before the lobby opens.
            yield return new WaitForSeconds(5f);

            if (!coroutineLifeLobby.Success)
            {
                coroutineLifeLobby.Stop(this);
                GameContext.Instance.UsePresetLobby();
            }

            if (!coroutineLifeRtp.Success)
            {
                coroutineLifeRtp.Stop(this);
                GameContext.Instance.UsePresetRtp();
            }

            if (!coroutineLifeRealisition.Success)
            {
                coroutineLifeRealisition.Stop(this);
                GameContext.Instance.UsePresetRealisation();
            }
        }

        LoadLobbyNow();
    }

    void Update()
    {
        if (aop != null)
        {
            float progress = aop.progress;
            // Once the lobby scene load passes 80%, the tap button is hidden and no more taps are
            // accepted.
            if (progress > 0.8f)
            {
                tapBtn.SetActive(false);
            }
        }
    }

    public void OnTapCoins()
    {
        long reward = TapReward();

        // The running total is stored on GameContext so that LobbyScrop can pay it out after the
        // scene changes.
        var getOnceValue = MonoSingleton<GameContext>.Instance.playerTapCollectCoins;
        getOnceValue.Value = getOnceValue.Peek + reward;

        totalCoins.text = "Total: " + getOnceValue.Peek.ToString("N0");

        StartCoroutine(StartTapAnimation(reward));
    }

    /// <summary>
    /// The int Range has an exclusive upper bound, so rd is 0–49 and about one tap in 50 pays a
    /// random 200–1999 coins; every other tap pays 20.
    /// </summary>
    long TapReward()
    {
        int rd = UnityEngine.Random.Range(0, 50);
        if (rd == 0)
        {
            return UnityEngine.Random.Range(200, 2000);
        }

        return 20L;
    }

    /// <summary>
    /// Spawns a coin, adds the "+N" text 0.3 s later, and destroys both after one more second, so
    /// each tap's visuals last about 1.3 s.
    /// </summary>
    IEnumerator StartTapAnimation(long reward)
    {
        var coin = Instantiate(tapCoinPrefab, tapCoinParent.transform);

        yield return new WaitForSeconds(.3f);

        var coinText = Instantiate(tapCoinTextPrefab, tapCoinTextParent.transform);
        var content = coinText.gameObject.GetComponent<Text>();
        content.text = "+ " + reward.ToString("N0");

        yield return new WaitForSeconds(1f);
        Destroy(coin);
        Destroy(coinText);
    }
}
