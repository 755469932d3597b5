/*
 * Checks game state that lasts across app runs. Two runs share one data directory, so coins and
 * level saved in the first must be read back in the second. A separate fresh run checks that the
 * game context stays a single object through a reload of the lobby.
 */
using UnityEngine;
using Xunit;

public class BaseLayerTests
{
    [Fact]
    public void GameDataKeepsCoinsAndLevelAcrossRuns()
    {
        string dir = App.NewDir();
        // The second run loads the game afresh over the same directory, so it can only see what
        // Save wrote here.
        App.Run(this, nameof(PlayAndSave), dir);
        App.Run(this, nameof(ReadBack), dir);
    }

    void PlayAndSave()
    {
        GameData.Instance.Coins = 4321;
        GameData.Instance.UpdateLevel(1000000);
        Assert.Equal(8, GameData.Instance.Level);
        GameData.Instance.Save();
    }

    void ReadBack()
    {
        Assert.Equal(4321, GameData.Instance.Coins);
        Assert.Equal(8, GameData.Instance.Level);
    }

    [Fact]
    public void GameContextIsSetUpOnceAndOutlivesSceneLoads()
    {
        if (App.Start(this)) return;
        Program.Boot();
        Assert.True(Play.InScene("Lobby", 10));
        GameContext context = GameContext.Instance;
        GameRouting.LoadSceneWithLoading(GameRouting.Lobby);
        Assert.True(Play.InScene("LoadLobby", 1));
        StandIn.RunFrame();
        Assert.Same(context, GameContext.Instance);
        Assert.Single(Object.FindObjectsOfType<GameContext>());
        Assert.Single(Object.FindObjectsOfType<Mall>());
        Assert.True(Play.InScene("Lobby", 10));
    }
}
