using UnityEngine;
using Xunit;

public class BaseLayerTests
{
    [Fact]
    public void GameDataKeepsCoinsAndLevelAcrossSaveAndFreshLoad()
    {
        string dir = World.Fresh();
        GameData.Instance.Coins = 4321;
        GameData.Instance.UpdateLevel(1000000);
        int level = GameData.Instance.Level;
        Assert.True(level > 1);
        GameData.Instance.Save();

        World.Restart(dir);
        Assert.Equal(4321, GameData.Instance.Coins);
        Assert.Equal(level, GameData.Instance.Level);
    }

    [Fact]
    public void SoundSettingReachesAudioManagerThroughTheBus()
    {
        World.Fresh();
        var go = new GameObject("Audio");
        var source = go.AddComponent<AudioSource>();
        go.AddComponent<AudioManager>();
        StandIn.RunFrame();
        Assert.False(source.mute);

        GameEvents.SoundSetting(false);
        Assert.True(source.mute);
        Assert.False(GameData.Instance.SoundSetting);

        Object.Destroy(go);
        StandIn.RunFrame();
        GameEvents.SoundSetting(true);
        Assert.True(source.mute);
    }
}
