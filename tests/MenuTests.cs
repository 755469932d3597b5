/*
 * Exercises the settings dialog and the VIP panel opened from the lobby top bar, and the Escape
 * exit prompt. Effects are read from the GameData settings and from recorders:
 * AudioCenter.playedSounds, NotificationManager.scheduled, TookitManager.calls and
 * StandIn.hasQuit.
 */
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityAndroidTookit;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Path prefix shared by the rows of the settings list.
    /// </summary>
    const string Items = "SettingDialog(Clone)/Scroll View/Viewport/Items/";

    [Fact]
    public void SettingsMuteTheSoundCancelTheNoticesAndReachTheToolkit()
    {
        if (App.Start(this)) return;
        Play.EnterLobby();
        Play.Click("SlotGameUICanvas/GameTop/Setting");
        StandIn.RunSeconds(1);
        Play.Click(Items + "Sound/GameToggle/On");
        Assert.False(GameData.Instance.SoundSetting);
        // With sound switched off, a UI click adds nothing to the played-sound record.
        int played = AudioCenter.playedSounds.Count;
        GameContext.slotAudios.Play_ui_click();
        Assert.Equal(played, AudioCenter.playedSounds.Count);

        // Pausing schedules notifications; switching notifications off empties that schedule and
        // clears the saved setting.
        StandIn.Pause(true);
        Assert.NotEmpty(NotificationManager.scheduled);
        Play.Click(Items + "Notification/GameToggle/On");
        Assert.Empty(NotificationManager.scheduled);
        Assert.False(GameData.Instance.NotificationSetting);

        int asked = TookitManager.calls.Count;
        Play.Click(Items + "Contact/Button");
        Play.Click(Items + "PricacyPolicy/Button");
        Play.Click(Items + "Share/Button");
        // Contact, privacy policy and share each add exactly one toolkit call.
        Assert.Equal(asked + 3, TookitManager.calls.Count);
        Play.Click("SettingDialog(Clone)/CloseButton");
        StandIn.RunSeconds(1);
        Assert.Null(GameObject.Find("SettingDialog(Clone)"));
    }

    [Fact]
    public void VipPanelShowsThePointsToTheNextLevelOrTheTopLevel()
    {
        if (App.Start(this)) return;
        GameData.Instance.VipPoint = 20000;
        Play.EnterLobby();
        Play.Click("SlotGameUICanvas/GameTop/Setting");
        StandIn.RunSeconds(1);
        Play.Click(Items + "Vip/Button");
        StandIn.RunFrame();
        // At 20,000 points the panel shows 20,000 left and a bar at one sixth, checked to three
        // decimals, moving from silver to gold.
        Assert.Equal("Only 20000 PTS until next VIP Level", Play.TextAt("VipPanelDialog(Clone)/Progress/Remain"));
        Assert.Equal(1f / 6, GameObject.Find("VipPanelDialog(Clone)/Progress/Bar").GetComponent<LightProgressBar>().progress, 3);
        Assert.Equal("vip_icon_silver", GameObject.Find("VipPanelDialog(Clone)/Progress/Current").GetComponent<Image>().sprite.name);
        Assert.Equal("vip_icon_gold", GameObject.Find("VipPanelDialog(Clone)/Progress/Next").GetComponent<Image>().sprite.name);
        Play.Click("VipPanelDialog(Clone)/Close");
        StandIn.RunSeconds(1);

        // At 500,000 points the panel shows the top-level view and no progress section.
        GameData.Instance.VipPoint = 500000;
        SlotMenus.Current.ShowVipPanelDialog();
        StandIn.RunFrame();
        Assert.NotNull(GameObject.Find("VipPanelDialog(Clone)/MaxLevel"));
        Assert.Null(GameObject.Find("VipPanelDialog(Clone)/Progress"));
    }

    [Fact]
    public void EscapeInTheLobbyAsksAndYesQuits()
    {
        if (App.Start(this)) return;
        Play.EnterLobby();
        StandIn.PressKey(KeyCode.Escape);
        StandIn.RunSeconds(1);
        // No closes the prompt without quitting; after a second Escape, Yes sets hasQuit.
        Play.Click("ExitConfirmDlg(Clone)/No");
        StandIn.RunSeconds(1);
        Assert.Null(GameObject.Find("ExitConfirmDlg(Clone)"));
        StandIn.PressKey(KeyCode.Escape);
        StandIn.RunSeconds(1);
        Play.Click("ExitConfirmDlg(Clone)/Yes");
        Assert.True(StandIn.hasQuit);
    }
}
