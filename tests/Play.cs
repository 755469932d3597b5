using EvdeNor;
using EvdeNor.SlotConfig;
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
        // Throws if the path finds nothing, so a missing button fails the test at once.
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
        // Its result is not asserted here, unlike in EnterSlot.
        InScene("Lobby", 10);
        StandIn.RunFrame();
        Click("EnterLobbyCanvas/EnterLobby/Login/AsGuest");
        StandIn.RunSeconds(6);
    }

    public const string Spin = "SlotGameUICanvas/GameBottom/GameSpin";

    public static Transform Find(string path)
    {
        GameObject go = GameObject.Find(path);
        // Gives null for a missing object, so waits can poll for it.
        return go == null ? null : go.transform;
    }

    // Boots with the RTP strategy kept from a first run (so a seeded spin gives the same reels each time), waits for
    // the Lobby and opens the slot as choosing it there at the recommended bet does.
    public static T EnterSlot<T>(SlotsGameType type) where T : SlotGame
    {
        // Set before Boot so the first run's strategy is the one played.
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

    // Boots at that level with the RTP strategy kept from a first run, enters the lobby as a guest, chooses the slot
    // there and plays at its first recommended bet that is not a jackpot bet.
    public static T ChooseInLobby<T>(SlotsGameType type, int level) where T : Object
    {
        PersistenceData.SetInt("rtp_strategy_index", 0);
        GameData.Instance.Level = level;
        EnterLobby();
        Click("GameCanvas/SlotList/ContentViewport/ContentParent/Content/" + type);
        StandIn.RunSeconds(1);
        Click("SlotGameMenus/SelectSlotBet/Contents/Mid/BetList/RecommendBtn(Clone)");
        Assert.True(StandIn.RunUntil(() => Object.FindObjectOfType<T>() != null, 10));
        StandIn.RunFrames(2);
        return Object.FindObjectOfType<T>();
    }

    // A grid of reels of cells, from rows of symbol keys (row 0 first): a key's place in `keys` is its symbol's id.
    public static SymbolGrid Grid(PowerfulSlotConfig config, string keys, params string[] rows)
    {
        var root = new GameObject("grid").transform;
        for (int x = 0; x < 5; x++)
        {
            var reel = new GameObject(x.ToString()).transform;
            reel.SetParent(root);
            for (int y = 0; y < rows.Length; y++)
            {
                var cell = new GameObject(y.ToString()).AddComponent<SlotGameSymbol>();
                cell.transform.SetParent(reel);
                // A key missing from `keys` gives index -1.
                cell.symbol = config[keys.IndexOf(rows[y][x])];
            }
        }
        var finder = new ComponentFinder2D<SlotGameSymbol>();
        // Always five reels; the number of rows comes from `rows`.
        finder.Setup(root, 5, rows.Length);
        var cells = new ViewComponentGrid<SlotGameSymbol>();
        cells.Setup(finder);
        var grid = new SymbolGrid();
        grid.Setup(cells, 5, rows.Length);
        return grid;
    }

    public static void SpinSeeded(int seed)
    {
        // Seeded right before the click, so the spin's random draws depend on the seed alone.
        Random.InitState(seed);
        Click(Spin);
    }

    // The round is over and its win credited: the HUD's buttons are back.
    public static bool Settled()
    {
        Transform max = Find("SlotGameUICanvas/GameBottom/MAX");
        // While the reels turn the spin button reads STOP.
        return TextAt(Spin + "/Title") != "STOP" && max != null && max.GetComponent<Button>().interactable;
    }

    public static long WinShown()
    {
        return Find("SlotGameUICanvas/GameBottom/TotalWin/Win").GetComponent<JumpText>().endValue;
    }
}
