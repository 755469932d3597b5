using EvdeNor;
using slotgame.toolkit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;

// What a person does in the player: boot, click, wait.
static class Play
{
    public static void Click(string path)
    {
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    public static string TextAt(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    public static bool InScene(string name, float seconds)
    {
        return StandIn.RunUntil(() => SceneManager.GetActiveScene().name == name, seconds);
    }

    // Boots, waits for the Lobby scene and enters it as a guest.
    public static void EnterLobby()
    {
        Program.Boot();
        InScene("Lobby", 10);
        StandIn.RunFrame();
        Click("EnterLobbyCanvas/EnterLobby/Login/AsGuest");
        StandIn.RunSeconds(6);
    }

    public const string Spin = "SlotGameUICanvas/GameBottom/GameSpin";

    public static Transform Find(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.transform;
    }

    // Boots with the RTP strategy kept from a first run (so a seeded spin gives the same reels each time), waits for
    // the Lobby and opens the slot as choosing it there at the recommended bet does.
    public static T EnterSlot<T>(SlotsGameType type) where T : SlotGame
    {
        PersistenceData.SetInt("rtp_strategy_index", 0);
        Program.Boot();
        Assert.True(InScene("Lobby", 10));
        SlotInformation info = SlotData.Instance.GetInformation(type);
        var bet = new PaylineBet();
        bet.Setup(info.paylineCount);
        GameRouting.GoSlotScene(info, bet);
        Assert.True(StandIn.RunUntil(() => Object.FindObjectOfType<T>() != null, 5));
        StandIn.RunFrames(2);
        return Object.FindObjectOfType<T>();
    }

    public static void SpinSeeded(int seed)
    {
        Random.InitState(seed);
        Click(Spin);
    }

    // The round is over and its win credited: the HUD's buttons are back.
    public static bool Settled()
    {
        Transform max = Find("SlotGameUICanvas/GameBottom/MAX");
        return TextAt(Spin + "/Title") != "STOP" && max != null && max.GetComponent<Button>().interactable;
    }

    public static long WinShown()
    {
        return Find("SlotGameUICanvas/GameBottom/TotalWin/Win").GetComponent<JumpText>().endValue;
    }
}
