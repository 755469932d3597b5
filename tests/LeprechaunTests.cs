using System;
using EvdeNor;
using slot.Leprechaun;
using slotgame.toolkit;
using EvdeNor.SlotConfig;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VeldaTix.Framework;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Leprechaun's jobs through the Slots scene and its HUD. Each spin's reels are seeded just before the click; the
// RTP strategy kept from a first run (day 0: level 2 strips) makes the seeds' rounds the same on every run.
public class LeprechaunTests
{
    const string Hud = "SlotGameUICanvas/";
    const string Spin = Hud + "GameBottom/GameSpin";
    const int TotalBet = 40 * 120;

    // Boots, waits for the Lobby and enters Leprechaun as choosing it in the lobby does.
    static LeprechaunScrop Enter()
    {
        PersistenceData.SetInt("rtp_strategy_index", 0);
        Program.Boot();
        Assert.True(StandIn.RunUntil(() => SceneManager.GetActiveScene().name == "Lobby", 10));
        SlotInformation info = SlotData.Instance.GetInformation(SlotsGameType.Leprechaun);
        var bet = new PaylineBet();
        bet.Setup(info.paylineCount);
        GameRouting.GoSlotScene(info, bet);
        Assert.True(StandIn.RunUntil(() => Object.FindObjectOfType<LeprechaunScrop>() != null, 5));
        StandIn.RunFrames(2);
        return Object.FindObjectOfType<LeprechaunScrop>();
    }

    static void Click(string path)
    {
        GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    static void SpinSeeded(int seed)
    {
        Random.InitState(seed);
        Click(Spin);
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    static bool Spinning()
    {
        return Text(Spin + "/Title") == "STOP";
    }

    static long WinShown()
    {
        return GameObject.Find(Hud + "GameBottom/TotalWin/Win").GetComponent<JumpText>().endValue;
    }

    // The round is over and its win credited: the HUD buttons are back.
    static bool Settled()
    {
        Transform max = Find(Hud + "GameBottom/MAX");
        return !Spinning() && max != null && max.GetComponent<Button>().interactable;
    }

    // A press held for 0.6 s, then the click that ends it.
    static void Hold(SpinButton button)
    {
        button.OnPointerDown(null);
        StandIn.RunSeconds(0.6f);
        button.OnPointerUp(null);
        button.GetComponent<Button>().onClick.Invoke();
    }

    // The round just stopped shows a win (not a huge one).
    static bool Won()
    {
        return !Spinning() && Find(Hud + "NormalWinTip/Tip") != null;
    }

    static Transform Find(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.transform;
    }

    static SlotGameSymbol Cell(LeprechaunScrop slot, int x, int y)
    {
        return slot.symbols.GetSymbols().Pick(x, y);
    }

    [Fact]
    public void SpinTakesTheBetTurnsTheReelsAndCreditsTheLineWins()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        long exp = GameData.Instance.ExperienceForNextLevel;
        SpinSeeded(8);
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        Assert.Equal(exp + TotalBet / 100, GameData.Instance.ExperienceForNextLevel);
        StandIn.RunSeconds(2.5f);
        Assert.True(Spinning());
        Assert.True(StandIn.RunUntil(() => !Spinning(), 1));
        Assert.True(StandIn.RunUntil(() => Text(Hud + "SlotGameTip/WinText") != "", 1));
        Assert.Matches("^Line [0-9]+ wins [0-9,]+$", Text(Hud + "SlotGameTip/WinText"));
        Assert.True(StandIn.RunUntil(Settled, 5));
        Assert.Equal(7200, WinShown());
        Assert.Equal(coins - TotalBet + 7200, GameData.Instance.Coins);
        Assert.Equal(GameData.Instance.Coins, GameObject.Find(Hud + "GameTop/Coins/Balance").GetComponent<JumpText>().endValue);
    }

    [Fact]
    public void ASecondClickStopsTheReelsAtOnce()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        SpinSeeded(0);
        StandIn.RunSeconds(0.3f);
        Click(Spin);
        Assert.True(StandIn.RunUntil(() => !Spinning(), 0.5f));
        Assert.True(StandIn.RunUntil(Settled, 2));
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
    }

    [Fact]
    public void ATapWhileARoundSettlesSkipsToTheNextSpinButNeverPaysTwice()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        SpinSeeded(0);
        for (int seed = 1; !Won(); seed++)
        {
            Assert.True(StandIn.RunUntil(() => !Spinning(), 4));
            if (Won()) break;
            SpinSeeded(seed + 30);  // seeds whose rounds lose, then win (not a huge win)
            Assert.True(Spinning());
            Assert.Equal(coins - (seed + 1) * TotalBet, GameData.Instance.Coins);
        }
        coins = GameData.Instance.Coins;
        long win = long.Parse(Text(Hud + "NormalWinTip/Tip/Win").Replace(",", ""));
        Click(Spin);
        Assert.False(Spinning());
        StandIn.RunSeconds(5);
        Assert.True(Settled());
        Assert.Equal(win, WinShown());
        Assert.Equal(coins + win, GameData.Instance.Coins);
    }

    [Fact]
    public void TooFewCoinsToBetAsksForCoins()
    {
        if (App.Start(this)) return;
        Enter();
        int asked = 0;
        EventBus.bus.AddListener<LackCoinsEvent>(e => asked++);
        GameData.Instance.Coins = TotalBet;
        Click(Spin);
        Assert.Equal(1, asked);
        Assert.False(Spinning());
        Assert.Equal(TotalBet, GameData.Instance.Coins);
    }

    [Fact]
    public void BetButtonsClimbTheLadderUpToTheLevelCap()
    {
        if (App.Start(this)) return;
        Enter();
        string bet = Hud + "GameBottom/TotalBet/";
        Click(bet + "-");
        Assert.Equal("2,400", Text(bet + "Bet"));
        Click(bet + "+");
        Assert.Equal("4,800", Text(bet + "Bet"));
        Assert.Null(Find("SlotGameMenus/Tip_Level_MaxBet(Clone)"));
        Click(bet + "+");
        Assert.Equal("4,800", Text(bet + "Bet"));
        Assert.Equal("120 per line", Text("SlotGameMenus/Tip_Level_MaxBet(Clone)/MaxBet/Value"));

        GameData.Instance.Level = 10;
        Click(Hud + "GameBottom/MAX");
        Assert.Equal("120,000", Text(bet + "Bet"));
        Assert.True(GameObject.Find(Hud + "JackpotEnableDisable/TipJackpotEnable") != null);
        for (int i = 0; i < 6; i++) Click(bet + "-");
        Assert.Equal("4,800", Text(bet + "Bet"));
        Assert.True(GameObject.Find(Hud + "JackpotEnableDisable/TipJackpotDisable") != null);
    }

    [Fact]
    public void HoldingSpinTurnsAutoSpinOnAndOff()
    {
        if (App.Start(this)) return;
        Enter();
        var button = GameObject.Find(Spin).GetComponent<SpinButton>();
        long coins = GameData.Instance.Coins;
        Random.InitState(0);
        Hold(button);
        Assert.Equal("HOLD TO CANCEL", Text(Spin + "/SubTitle"));
        Assert.True(Spinning());
        StandIn.RunSeconds(20);
        int spins = GameData.Instance.HistorySpinCount;
        Assert.True(spins >= 3);

        Hold(button);
        Assert.Equal("HOLD FOR AUTO", Text(Spin + "/SubTitle"));
        Assert.True(StandIn.RunUntil(Settled, 10));
        StandIn.RunSeconds(10);
        Assert.True(Settled());
        Assert.True(GameData.Instance.HistorySpinCount <= spins + 1);
    }

    [Fact]
    public void FiveWildsOnTheLastReelStartAWildStreakThatSpreadsLeftWhileItWins()
    {
        if (App.Start(this)) return;
        LeprechaunScrop slot = Enter();
        long coins = GameData.Instance.Coins;
        string columns = "GameCanvas/Leprechaun(Clone)/Machine/WildColumns/";
        SpinSeeded(399);
        Assert.True(StandIn.RunUntil(() => Find(Hud + "GameBottom/Feature/WildStreakUI(Clone)") != null, 5));
        for (int y = 0; y < 3; y++) Assert.Equal("Wild", Cell(slot, 4, y).symbol.name);
        Assert.NotNull(Find(columns + "4"));
        Assert.True(StandIn.RunUntil(Spinning, 2));
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(() => Find(columns + "3") != null, 10));
        Assert.True(StandIn.RunUntil(() => Find(Hud + "GameBottom/Feature/WildStreakUI(Clone)") == null, 30));
        for (int y = 0; y < 3; y++) Assert.Equal("Wild", Cell(slot, 3, y).symbol.name);
        Assert.True(StandIn.RunUntil(Settled, 5));
        Assert.True(WinShown() > 0);
        Assert.Equal(coins - TotalBet + WinShown(), GameData.Instance.Coins);
    }

    [Fact]
    public void TwoScattersStartFreeSpinsWithWildColumnRespinsAndTheirDialogs()
    {
        if (App.Start(this)) return;
        Enter();
        long coins = GameData.Instance.Coins;
        string menus = "SlotGameMenus/", feature = Hud + "GameBottom/Feature/";
        SpinSeeded(220);
        Assert.True(StandIn.RunUntil(() => Find(menus + "StartFreeSpinView(Clone)") != null, 10));
        Assert.Equal(8, Find(menus + "StartFreeSpinView(Clone)/FreeSpinImgNumber/Count").GetComponent<ImageNmber>().number);
        StandIn.RunSeconds(1);
        Click(menus + "StartFreeSpinView(Clone)/StartBtn");
        Assert.True(StandIn.RunUntil(() => Find(feature + "FreeSpinBottomUI(Clone)") != null, 2));
        Assert.True(StandIn.RunUntil(() => Find(feature + "WildReSpinUI(Clone)") != null, 120));
        Assert.True(StandIn.RunUntil(() => Find(menus + "MoreFreeSpinView(Clone)") != null, 120));
        StandIn.RunSeconds(1);
        Click(menus + "MoreFreeSpinView(Clone)/StartBtn");
        Assert.True(StandIn.RunUntil(() => Find(menus + "FreeSpinWinDialog(Clone)") != null, 300));
        Assert.Equal(coins - TotalBet, GameData.Instance.Coins);
        Assert.True(StandIn.RunUntil(Settled, 12));
        Assert.Null(Find(menus + "FreeSpinWinDialog(Clone)"));
        Assert.Null(Find(Hud + "GameBottom/Feature"));
        Assert.Equal(coins - TotalBet + WinShown(), GameData.Instance.Coins);
    }

    static LeprechaunSlotConfig Config()
    {
        var config = new LeprechaunSlotConfig();
        config.From(Resources.Load<TextAsset>("EvdeNor/Configs/Leprechaun").text);
        return config;
    }

    // Reels of cells from three rows of symbol initials, row 0 first: W Wild, S Scatter, L Leprechaun, P Pot,
    // H Horseshoe, C Clover, A, K, Q, J, T Ten.
    static SymbolGrid Grid(LeprechaunSlotConfig config, params string[] rows)
    {
        var root = new GameObject("grid").transform;
        for (int x = 0; x < 5; x++)
        {
            var reel = new GameObject(x.ToString()).transform;
            reel.SetParent(root);
            for (int y = 0; y < 3; y++)
            {
                var cell = new GameObject(y.ToString()).AddComponent<SlotGameSymbol>();
                cell.transform.SetParent(reel);
                cell.symbol = config["WSLPHCAKQJT".IndexOf(rows[y][x])];
            }
        }
        var finder = new ComponentFinder2D<SlotGameSymbol>();
        finder.Setup(root, 5, 3);
        var cells = new ViewComponentGrid<SlotGameSymbol>();
        cells.Setup(finder);
        var grid = new SymbolGrid();
        grid.Setup(cells, 5, 3);
        return grid;
    }

    [Fact]
    public void WildsSubstituteOnALineAndAnAllWildLinePaysTheWildsTable()
    {
        if (App.Start(this)) return;
        LeprechaunSlotConfig c = Config();
        int[] top = c.paylines[1];
        Func<string, WildPaylineFeature> pay = row => new WildPaylineFeature().ComputeResult(Grid(c, row, "JQTAK", "TJQKQ"), top, c.Wild);
        Assert.Equal(c["WSLPHCAKQJT".IndexOf('A')].paytable[3], pay("AWAKQ").odds);
        Assert.Equal(3, pay("AWAKQ").effectiveSymbolCount);
        Assert.Equal(c.Wild.paytable[5], pay("WWWWW").odds);
        Assert.Equal(c.Wild.paytable[3], pay("WWWKJ").odds);
        Assert.Equal(0, pay("SWWAK").odds);
        Assert.Equal(0, pay("AKAAA").odds);
        Assert.Equal(c.Wild.paytable[5], new XnWildPaylineFeature().ComputeResult(Grid(c, "WWWWW", "JQTAK", "TJQKQ"), top, c.Wild, c.Wild, c.Wild).odds);
    }

    [Fact]
    public void ScattersStartFreeSpinsAndAWildLastReelTheWildStreak()
    {
        if (App.Start(this)) return;
        LeprechaunSlotConfig c = Config();
        Func<LeprechaunResult, string[], LeprechaunResult> result = (previous, rows) =>
        {
            var r = new LeprechaunResult { slotConfig = c, symbolGrid = Grid(c, rows), previous = previous };
            r.ComputeFinal();
            return r;
        };
        LeprechaunResult free = result(null, new[] { "SAKQS", "JQTAK", "TJAKQ" });
        Assert.True(free.isStartFreeSpin);
        Assert.Equal(c.freeSpinNum[2], free.freeSpinRemainCount);
        Assert.Equal(c.Scatter.paytable[2] * 40, free.totalOdds);
        Assert.False(result(null, new[] { "SAKQT", "JQTAK", "TJAKQ" }).isStartFreeSpin);

        LeprechaunResult inFree = result(free, new[] { "AWAKQ", "JQTAK", "TJQKQ" });
        Assert.Equal(new[] { 1 }, inFree.FreeSpinReSpinWildColumns);
        Assert.Equal(c.freeSpinNum[2] - 1 + 1, inFree.freeSpinRemainCount);

        LeprechaunResult streak = result(null, new[] { "JAKQW", "QTJAW", "TJAKW" });
        Assert.True(streak.isStartReSpin);
        Assert.False(result(null, new[] { "JAKQW", "QTJAW", "TJAKA" }).isStartReSpin);
        Assert.True(result(streak, new[] { "AAAWW", "QTJWW", "TJAWW" }).isEmitReSpin);
        Assert.False(result(streak, new[] { "AWWWW", "QWWWW", "TWWWW" }).isEmitReSpin);
    }

    [Fact]
    public void TheLevelCapsTheOneLineBet()
    {
        if (App.Start(this)) return;
        var bet = new PaylineBet();
        bet.Setup(40);
        Assert.Equal(120, bet.OneLineBet);
        Assert.True(bet.LevelLimitIncrease);
        for (int i = 0; i < 3; i++) bet.Decrease();
        Assert.Equal(30, bet.OneLineBet);
        int[] levels = { 4, 5, 10, 20 };
        long[] caps = { 120, 600, 3000, 60000 };
        for (int i = 0; i < levels.Length; i++)
        {
            GameData.Instance.Level = levels[i];
            bet.UseLevelMaxBet();
            Assert.Equal(caps[i], bet.OneLineBet);
            Assert.Equal(levels[i] < 20, bet.LevelLimitIncrease);
        }
    }
}
