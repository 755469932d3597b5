/*
 * Runs the bottom bar: bet per line, played lines, total bet and the win board, and keeps the
 * static SlotBetInfo in step with what is shown. Start subscribes to the win and spin events,
 * shows a zero win, loads the bet list from PlayerData and picks the starting bet. Setting
 * curBetIdx raises BetIndexChangeEvent, redraws the bet and writes SlotBetInfo.betPerLine. Setting
 * curPlayedLine writes SlotBetInfo.playedLine, and both setters redraw the total. Instance finds
 * the bar lazily at Canvas/Buttom, and OnDestroy clears it. The paytable and other views are
 * created on first display and reused after that.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class GUIBottomBarController : MonoBehaviour
{
    public Text betText;

    public GUIImageText betImageText;
    public Text linesText;
    public Text totalBet;

    public ParticleSystem winParticle;
    public GUIImageAlphaAnimation winFrameAlphaAnimation;
    public Text winText;
    /// <summary>
    /// Win currently on the board: updateWinMoneyBoard replaces it and updateExtraWinMoney adds to
    /// it.
    /// </summary>
    public int currentWin = 0;

    public GUIImageText winImageText;

    public RectTransform paytableView;

    private List<int> betList = new List<int>();
    /// <summary>
    /// Holds an index into betList, not an amount. Change it only through curBetIdx so the text and
    /// SlotBetInfo.betPerLine stay in step.
    /// </summary>
    private int _curBet = 1;

    /// <summary>
    /// This stays at 1 until SetPlayedLine runs, so until then addPlayedLines cannot go above one
    /// line.
    /// </summary>
    private int maxPlayline = 1;
    private int _curPlayed = 1;

    public string oldPaytablePrefabPath = "游戏界面/paytable/newPaytablebg";
    public string newPaytablePrefabPath = "fire_cannon/Prefabs/Paytable";

    static GUIBottomBarController mIns = null;
    /// <summary>
    /// If Canvas/Buttom is not in the scene, Find returns null and GetComponent throws.
    /// </summary>
    public static GUIBottomBarController Instance
    {
        get
        {
            if (mIns == null)
            {
                GameObject targetObject = GameObject.Find("Canvas/Buttom");
                mIns = targetObject.GetComponent<GUIBottomBarController>();
            }
            return mIns;
        }
    }

    void Start()
    {
        GameEventHandler.Instance.onSlotResultFixed += updateWinMoneyBoard;
        GameEventHandler.Instance.onWinExtraMoney += updateExtraWinMoney;
        GameEventHandler.Instance.onGameWillSpin += StopWinMoneyAnimation;

        // A zero win leaves the frame animation and particles off, because updateWinMoneyBoard
        // starts them only for positive amounts.
        updateWinMoneyBoard(0);

        // The bet list must be loaded before setStartBet reads it.
        UpdateBetList();
        setStartBet();
    }
    public void SetPlayedLine()
    {
        // The chained assignment sets both the cap and the current count to the payline count, and
        // the curPlayedLine setter pushes that count to SlotBetInfo.playedLine.
        maxPlayline = curPlayedLine = GUISlotMachine.Instance.sceneSymbolManager.paylines.Length;
    }


    void OnDestroy()
    {
        GameEventHandler.Instance.onSlotResultFixed -= updateWinMoneyBoard;
        GameEventHandler.Instance.onWinExtraMoney -= updateExtraWinMoney;
        GameEventHandler.Instance.onGameWillSpin -= StopWinMoneyAnimation;

        if (mIns != null)
        {
            mIns = null;
        }
    }

    ///
    ///改变当前的赌注
    ///@param add true表示增加相应赌注，false表示减少赌注
    ///
    public void changeBet(bool add)
    {
        if (add)
        {
            addBet();
        }
        else
        {
            minusBet();
        }
    }

    public int curBetIdx
    {
        get { return _curBet; }
        // The setter raises the event and redraws on every assignment, even when the value does
        // not change.
        set
        {
            _curBet = value;
            GameEventHandler.Instance.BetIndexChangeEvent(value);

            updatePlayerBet();
        }
    }

    private void UpdateBetList()
    {
        PlayerData.Instance.updateBetNumberList();
        betList = PlayerData.Instance.betNumberList;
    }

    /// <summary>
    /// Picks the first bet at least as large as targetBetPerLine. For example, with list {1, 2, 5,
    /// 10} and target 5 it picks index 2. If every bet is smaller, it picks the last one. With an
    /// empty list the index becomes -1 and the betList lookup in updatePlayerBet throws.
    /// </summary>
    private void setStartBet()
    {
        for (int i = 0; i < betList.Count; i++)
        {
            if (SlotBetInfo.targetBetPerLine <= betList[i])
            {
                curBetIdx = i;
                return;
            }
        }
        curBetIdx = betList.Count - 1;
    }

    //增加赌注
    private void addBet()
    {
        // The index is clamped to the last bet, but the sound still plays when the index is
        // already at the limit.
        if (curBetIdx < betList.Count - 1)
        {
            curBetIdx += 1;
        }
        PlayBetSound();
    }

    //减少赌注
    private void minusBet()
    {
        if (curBetIdx > 0)
        {
            curBetIdx -= 1;
        }
        PlayBetSound();
    }

    public void MaxBet()
    {
        GUIDebug.LogError("max bet");
        curBetIdx = betList.Count - 1;
        PlayBetSound();
    }

    private void PlayBetSound()
    {
        // The last index, or any index above 12, plays the max sound. Otherwise the clip number is
        // index plus one, so index 2 plays "bet/pi_bet_03".
        if (curBetIdx == betList.Count - 1 || curBetIdx > 12)
        {
            SoundManager.Instance.PlayAudioEffect("bet/activate_max_bet");
        }
        else
        {
            SoundManager.Instance.PlayAudioEffect("bet/pi_bet_0" + (curBetIdx + 1));
        }
    }

    public void updatePlayerBet()
    {
        //当前betText的内容是指每线赌注，总赌注应该要*30
        if (betText != null)
        {
            // The multiplier is logicPlayedLine (30 by default), not playedLine, so a per-line bet
            // of 5 shows 150 whatever changePlayedLines has set.
            betText.text = (betList[curBetIdx] * SlotBetInfo.logicPlayedLine).ToString();
        }
        else
        {
            betImageText.ShowNumber(betList[curBetIdx] * SlotBetInfo.logicPlayedLine);
        }
        SlotBetInfo.betPerLine = betList[curBetIdx];
        updateTotalBet();
    }

    private int curPlayedLine
    {
        get { return _curPlayed; }
        set
        {
            _curPlayed = value;
            updatePlayedLines();
        }
    }

    public void changePlayedLines(bool add)
    {
        if (add)
        {
            addPlayedLines();
        }
        else
        {
            minusPlayedLines();
        }
    }

    private void addPlayedLines()
    {
        // Together with minusPlayedLines this keeps the count between 1 and maxPlayline.
        if (curPlayedLine < maxPlayline)
        {
            curPlayedLine += 1;
        }
    }

    private void minusPlayedLines()
    {
        if (curPlayedLine > 1)
        {
            curPlayedLine -= 1;
        }
    }

    private void updatePlayedLines()
    {
        if (linesText != null) { linesText.text = curPlayedLine.ToString(); }
        SlotBetInfo.playedLine = curPlayedLine;
        updateTotalBet();
    }

    private void updateTotalBet()
    {
        if (totalBet != null)
        {
            totalBet.text = SlotBetInfo.TotalBet.ToString();
        }
    }

    public void updateWinMoneyBoard(int totalWin)
    {
        currentWin = totalWin;
        // The text is always updated, but the frame animation and particles start only for a
        // positive win.
        if (currentWin > 0 && winFrameAlphaAnimation != null)
        {
            winFrameAlphaAnimation.StartAnimation();
            winParticle.Play();
        }
        GUIDebug.LogError("赢钱：" + totalWin);

        if (winText != null)
        {
            winText.text = totalWin.ToString();
        }
        else
        {
            winImageText.ShowNumber(totalWin);
        }
    }

    public void updateExtraWinMoney(int extraWin)
    {
        // Unlike updateWinMoneyBoard, this starts the animation for any amount, zero included.
        currentWin = currentWin + extraWin;
        if (winFrameAlphaAnimation != null)
        {
            winFrameAlphaAnimation.StartAnimation();
            winParticle.Play();
        }
        if (winText != null)
        {
            winText.text = currentWin.ToString();
        }
        else
        {
            winImageText.ShowNumber(currentWin);
        }
    }

    public void StopWinMoneyAnimation()
    {
        if (winFrameAlphaAnimation != null)
        {
            winFrameAlphaAnimation.StopAnimation();
            winParticle.Stop();
        }
    }

    public void DisplayPaytable()
    {
        // Once created, the paytable is kept in paytableView and shown again rather than being
        // created a second time.
        if (paytableView != null)
        {
            GUIView.DisplayExistedView(paytableView, Vector3.one, 0.2f, true, false);
        }
        else
        {
            var isUse = SlotSceneInfo.getSceneValueForKey("NewPaytable");
            string PaytablePath = string.Empty;
            // A scene value of 0 picks the old prefab and any other number picks the new one; a
            // value that is not a number makes int.Parse throw.
            if (int.Parse(isUse) == 0)
            {
                PaytablePath = oldPaytablePrefabPath;
            }
            else
            {
                PaytablePath = newPaytablePrefabPath;
            }
            GameObject paytableObject = GUIView.Display("Canvas", PaytablePath, 0.2f, false, Ease.Linear, false, true);
            paytableView = paytableObject.GetComponent<RectTransform>();
        }
        SoundManager.Instance.PlayAudioEffect("paytable_open");
    }

    public void displayView(string viewPath)
    {
        // Views are registered by path on first display, so later calls with the same path reuse
        // the existing object.
        if (GUIView.ContainView(viewPath))
        {
            GUIView.DisplayExistedView(GUIView.subviews[viewPath], Vector3.one, 0.2f, true, true);
        }
        else
        {
            GameObject view = GUIView.Display("Canvas", viewPath, 0.2f, false, Ease.Unset, true, true);
            GUIView.AddSubview(viewPath, view.GetComponent<RectTransform>());
        }
    }
}

/// <summary>
/// Static bet state shared with the rest of the game; the bottom bar writes betPerLine and
/// playedLine.
/// </summary>
public class SlotBetInfo
{
    public static int betPerLine;
    /// <summary>
    /// Uses logicPlayedLine and not playedLine, so 30 lines at 5 per line gives 150.
    /// </summary>
    public static int TotalBet { get { return logicPlayedLine * betPerLine; } }
    /// <summary>
    /// Integer division: 30 × 5 / 20 played lines gives 7, dropping the remainder. The division
    /// throws if playedLine is 0, and the bar's line controls never go below 1.
    /// </summary>
    public static int TotalBetPerLine { get { return logicPlayedLine * betPerLine / playedLine; } }
    public static int playedLine = 1;
    public static int logicPlayedLine = 30;
    /// <summary>
    /// setStartBet uses this when it picks the opening bet.
    /// </summary>
    public static int targetBetPerLine = 5;
}
