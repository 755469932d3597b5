/*
 * Boots the game and checks what start-up loads and keeps: preset slot and strategy configs when
 * the fetch fails, cached config files chosen over the fetch, jackpot pools and the launch streak
 * carried across runs, and the stored rtp strategy choice. Tests that need a restart give several
 * App.Run calls the same directory from App.NewDir, so each later run boots from what the earlier
 * ones left there. Values to compare are passed through a file under
 * Application.persistentDataPath.
 */
using System.IO;
using EvdeNor;
using EvdeNor.SlotConfig;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Polls the active scene's name, giving up after the given seconds.
    /// </summary>
    static bool ReachLobby(float seconds)
    {
        return StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", seconds);
    }

    [Fact]
    public void BootReachesLobbyWithPresetConfigsWhenTheFetchFails()
    {
        if (App.Start(this)) return;
        Program.Boot();
        // Boot switches to LoadLobby at once. The lobby arrives no sooner than 4.9 seconds, yet
        // within five more. The preset configs then give 14 slots, led by Leprechaun, and both
        // strategies.
        Assert.Equal("LoadLobby", SceneManager.GetActiveScene().name);
        Assert.False(ReachLobby(4.9f));
        Assert.True(ReachLobby(5));
        Assert.Equal(14, SlotData.Instance.informations.Count);
        Assert.Equal(SlotsGameType.Leprechaun, SlotData.Instance.informations[0].slotGameType);
        Assert.NotNull(GameContext.Instance.rtpStrategy);
        Assert.NotNull(GameContext.Instance.realisationStrategy);
    }

    [Fact]
    public void CachedConfigsArePreferredToTheFetch()
    {
        if (App.Start(this)) return;
        // The bundled strategy files are copied beside the cached lobby file, so all three configs
        // are found locally.
        string configs = Path.Combine(Application.dataPath, "Assets/Resources/EvdeNor/Configs/");
        // The cached lobby lists two machines, "Ocean World" and "Pirate's Life". Reaching the
        // lobby within 1 second, far sooner than the failed-fetch case, with only these two slots,
        // shows the cache was used.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "lobby_v2.7.json"),
            "{\"layouts\":[{\"report\":{\"dimension\":1,\"value\":\"x\"},\"machines\":[{\"name\":\"Ocean World\",\"level_required\":1},{\"name\":\"Pirate's Life\",\"level_required\":2}]}]}");
        File.Copy(configs + "rtp_strategy.json", Path.Combine(Application.persistentDataPath, "rtp_strategy.json"));
        File.Copy(configs + "realisation_strategy.json", Path.Combine(Application.persistentDataPath, "realisation_strategy.json"));
        Program.Boot();
        Assert.True(ReachLobby(1));
        Assert.Equal(2, SlotData.Instance.informations.Count);
        Assert.Equal(SlotsGameType.OceanWorld, SlotData.Instance.informations[0].slotGameType);
    }

    [Fact]
    public void JackpotPoolsGrowWithTheBotAndSurviveARestart()
    {
        string dir = App.NewDir();
        App.Run(this, nameof(GrowPoolsAndQuit), dir);
        App.Run(this, nameof(PoolsComeBack), dir);
    }

    void GrowPoolsAndQuit()
    {
        Program.Boot();
        StandIn.RunSeconds(3.5f);
        long pool = JackpotCenter.GetSlotJackpot(SlotJackpot.Leprechuan).GetJackpotPool(0);
        // After 3.5 seconds the pool is 5,000,000 + 3 × 70 × 40 / 100 = 5,000,084.
        Assert.Equal(5000000 + 3 * 70 * 40 / 100, pool);
        StandIn.Quit();
        // The value read before Quit goes to a file, which the next run compares the reloaded pool
        // with.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "expected_pool"), pool.ToString());
    }

    void PoolsComeBack()
    {
        Program.Boot();
        string expected = File.ReadAllText(Path.Combine(Application.persistentDataPath, "expected_pool"));
        Assert.Equal(long.Parse(expected), JackpotCenter.GetSlotJackpot(SlotJackpot.Leprechuan).GetJackpotPool(0));
    }

    // A start on each of three days in a row: each start lengthens the streak the daily loyalty bonus counts.
    [Fact]
    public void StartsOnFollowingDaysLengthenTheLaunchStreak()
    {
        string dir = App.NewDir();
        // Three runs share one directory, and each starts a day after the last because
        // StartADayLater shifts the saved times.
        for (int i = 0; i < 3; i++) App.Run(this, nameof(StartADayLater), dir);
    }

    // Moves the saved launch times a day back, as a day passing since the last start does, then starts and quits.
    void StartADayLater()
    {
        // The first run finds neither key, so nothing is shifted.
        foreach (string key in new[] { "key_previous_launch_time", "key_first_continuosly_launch_time" })
            if (PersistenceData.HasKey(key)) PersistenceData.SetDate(key, PersistenceData.GetDate(key, System.DateTime.Now).AddDays(-1));
        Program.Boot();
        // With every start a day after the previous one, the streak equals the number of opens.
        Assert.Equal(GameData.Instance.OpenGameCount, GameData.Instance.ContinuoslyLaunchCount);
        StandIn.Quit();
    }

    [Fact]
    public void RtpStrategyKeepsItsStoredChoiceAndGivesTheDaysLevel()
    {
        if (App.Start(this)) return;
        // Strategy 1 has probability [0,0,1], so its level is 2 with certainty. The stored index 1
        // makes ChooseRtpStrategy take it, and currentLevel stays -1 until UpdateRtp, which also
        // calls onLevelUpdate.
        string json = "{\"strategies\":[{\"days\":[0],\"probability\":[1]},{\"days\":[2],\"probability\":[0,0,1]}]}";
        PersistenceData.SetInt("rtp_strategy_index", 1);
        RtpStrategy strategy = RtpStrategy.ChooseRtpStrategy(json);
        int told = -1;
        strategy.onLevelUpdate = level => told = level;
        Assert.Equal(-1, strategy.currentLevel);
        strategy.UpdateRtp();
        Assert.Equal(2, strategy.currentLevel);
        Assert.Equal(2, told);

        // With no stored index, a strategy is picked and its index is saved, 0 or 1 for the two
        // strategies.
        PersistenceData.DeleteKeys(new[] { "rtp_strategy_index" });
        RtpStrategy.ChooseRtpStrategy(json);
        int chosen = PersistenceData.GetInt("rtp_strategy_index", -1);
        Assert.InRange(chosen, 0, 1);
    }
}
