/*
 * Plays the big-win celebration: a title for the win level, a coin layer, a number that slides in
 * and counts up, and layered music, then raises a one-shot finish event. Awake publishes the
 * instance, and Start builds the music table and subscribes EndAnimation to onGameWillSpin.
 * StartAnimation blocks breakAnimation for 1.5 s. For a victoryType of 0 or more it shows the
 * visuals, and the finish event fires 1.2 s after the slide-in ends. For a negative victoryType it
 * only schedules the finish event.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class VictorAnimationController : MonoBehaviour
{
    /// <summary>
    /// The values 0 to 2 match the indexes in victoryTitleObjects.
    /// </summary>
    public enum VictoryLevelType { bigwin = 0, megawin, epicwin };
    public Action AnimationDidFinishEvent;
    int vl = 0;
    int winMoney = 0;

    public AudioSource[] music;
    /// <summary>
    /// Each entry lists indexes into music. PlayLevelMusic receives victoryType + 1, so entry 0 is
    /// used for victoryType -1.
    /// </summary>
    public List<int[]> levelMusicList = new List<int[]>();

    public GameObject MainObject;
    public GameObject[] victoryTitleObjects;
    public GameObject coinsObject;

    public GUIImageText winCoinsNumberText;
    public RectTransform winCoinsNumberRT;
    public DG.Tweening.Ease ease;

    public bool canBreakAnimation = false;

    static VictorAnimationController mIns = null;
    public static VictorAnimationController Instance { get { return mIns; } }

    void Awake()
    {
        mIns = this;
    }

    // Use this for initialization
    void Start()
    {
        setLevelMusicList();
        GameEventHandler.Instance.onGameWillSpin += new Action(EndAnimation);
    }

    void OnDestroy()
    {
        GameEventHandler.Instance.onGameWillSpin -= EndAnimation;
    }

    public int victoryType
    {
        get { return vl; }
        set { vl = value; }
    }
    public int WinMoney
    {
        get { return winMoney; }
        set { winMoney = value; }
    }

    public void animateTextBoardForMoney(int targetmoney)
    {
        // From() starts the board at x = 1280 and slides it to its current position over 1 s.
        // DoFinishAction is called 1.2 s after the slide ends.
        winCoinsNumberRT.DOAnchorPosX(1280, 1).From().SetEase(ease).OnComplete(() => 
        {
            Invoke("DoFinishAction", 1.2f);
        });
        winCoinsNumberText.ShowNumberWithAnimation(targetmoney, () =>
        {
            RectTransform rtt = winCoinsNumberText.gameObject.GetComponent<RectTransform>();
            // A 0.02 s move to 0.01 and back runs after the count finishes.
            rtt.DOAnchorPosX(0.01f, 0.02f).OnComplete(() =>
            {
                rtt.DOAnchorPosX(0, 0.02f);
            });
        }, true, 30, 5);
    }
    private void setCanBreakAnimation()
    {
        canBreakAnimation = true;
    }
    public void breakAnimation()
    {
        if (!canBreakAnimation)
        {
            return;
        }
        // Negative types have no visuals to close, so breaking is ignored for them.
        if (victoryType >= 0)
        {
            EndAnimation();
        }
    }

    public void StartAnimation()
    {
        canBreakAnimation = false;
        // Invoke finds the method by its name string, so renaming setCanBreakAnimation breaks this
        // call without any compile error.
        Invoke("setCanBreakAnimation", 1.5f);
        if (PlayerData.Instance.SoundOn)
            PlayLevelMusic(victoryType + 1);
        if (victoryType >= 0)
        {
            MainObject.SetActive(true);
            coinsObject.SetActive(true);
            activeTitle();
            animateTextBoardForMoney(WinMoney);
        }
        else if(PlayerData.Instance.SoundOn)
        {
            Invoke("DoFinishAction", 1.5f);
        }
        else
        {
            Invoke("DoFinishAction", 0.5f);
        }
    }

    private void activeTitle()
    {
        for (int i = 0; i < victoryTitleObjects.Length; i++)
        {
            // Shows only the title whose index equals victoryType.
            victoryTitleObjects[i].SetActive(i == victoryType);
        }
    }

    private void DeactiveTitle()
    {
        for (int i = 0; i < victoryTitleObjects.Length; i++)
        {
            victoryTitleObjects[i].SetActive(false);
        }
    }

    private void EndAnimation()
    {
        DeactiveTitle();

        MainObject.SetActive(false);

        // Every source is stopped, whichever level started it.
        StopAllMusic();
    }

    private void setLevelMusicList()
    {
        int[] la = new int[] { 0 };
        int[] lb = new int[] { 1, 2 };
        int[] lc = new int[] { 1, 3, 4 };
        int[] ld = new int[] { 1, 3, 5 };

        levelMusicList.Add(la);
        levelMusicList.Add(lb);
        levelMusicList.Add(lc);
        levelMusicList.Add(ld);
    }

    public void PlayLevelMusic(int level)
    {
        for (int i = 0; i < levelMusicList[level].Length; i++)
        {
            music[levelMusicList[level][i]].Play();
        }
    }

    private void StopAllMusic()
    {
        for (int i = 0; i < music.Length; i++)
        {
            music[i].Stop();
        }
    }

    /// <summary>
    /// Clears the handler after running it, so each StartAnimation needs a new subscription.
    /// </summary>
    private void DoFinishAction()
    {
        if (AnimationDidFinishEvent != null)
        {
            AnimationDidFinishEvent();
            AnimationDidFinishEvent = null;
        }
    }
}
