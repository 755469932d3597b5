/*
 * Shows a free-spin counter bar during a bonus in one scene. Start builds the bar at its hidden
 * position. When the bonus state first enters, LoadBonusEvent subscribes to the bonus state's
 * Target and Process callbacks and to the no-more-bonus event, so each change to those values
 * redraws the remaining count. StartBonus plays a sound and slides the bar in, and ExitBonus
 * slides it back out. OnDestroy removes the subscriptions and clears the singleton.
 */
using UnityEngine;
using DG.Tweening;

public class TripleDoubleHeartBonusFSMManager : BonusFSMManager
{
    public RectTransform freespinTips;
    /// <summary>
    /// ExitBonus uses only the y of this position when hiding; InitFreeSpinTips applies the x once.
    /// </summary>
    public Vector2 tipsHiddenPosition = new Vector2(200, -181f);
    public GUIImageText freeSpinCntText;

    public int freeSpinTarget;

    public string freespinStartSoundPath = "audioclip/NEW/common_freespin_start";
    AudioSource fss;
    /// <summary>
    /// The source is created on first use on the bar's own GameObject, so freespinTips must already
    /// exist; Start arranges that.
    /// </summary>
    public AudioSource freeSpinSound
    {
        get
        {
            if (fss == null)
            {
                fss = freespinTips.gameObject.AddComponent<AudioSource>();
                fss.playOnAwake = false;
                fss.loop = false;
                fss.volume = 0.7f;
                fss.clip = ResourcesEx.Load<AudioClip>(freespinStartSoundPath);
            }
            return fss;
        }
    }

    private static TripleDoubleHeartBonusFSMManager mIns = null;
    private static readonly object locker = new object();

    /// <summary>
    /// This static is separate from the base singleton, and only an instance created here gets the
    /// 1.2 second bonus entry delay.
    /// </summary>
    public static new TripleDoubleHeartBonusFSMManager Instance
    {
        get
        {
            if (mIns == null)
            {
                lock (locker)
                {
                    GameObject obj = GameObject.Find("Canvas");
                    mIns = obj.AddComponent<TripleDoubleHeartBonusFSMManager>();
                    mIns.enterBonusDelayInterval = 1.2f;
                }
            }
            return mIns;
        }
    }


    void InitFreeSpinTips()
    {
        GameObject resource = ResourcesEx.Load<GameObject>("fire_cannon/Prefabs/TripleDoubleHeart/freespin-bar");
        GameObject clone = Instantiate(resource);
        GameObject parentGO = GameObject.Find("Canvas");
        clone.transform.SetParent(parentGO.transform);
        freespinTips = clone.GetComponent<RectTransform>();
        freespinTips.localScale = Vector3.one;
        freespinTips.localPosition = new Vector3(0, 0, -1f);
        // Setting x and y after the line above keeps its z of -1 and puts the bar at the hidden
        // position.
        freespinTips.anchoredPosition = tipsHiddenPosition;
        freeSpinCntText = clone.GetComponentInChildren<GUIImageText>();
    }

    void Start()
    {
        InitFreeSpinTips();
    }

    void OnDestroy()
    {
        mIns.UploadEvent();
        mIns = null;
    }

    #region interface
    public override void LoadBonusEvent()
    {
        GUISlotMachine.Instance.Bonus.BonusTargetTimesSetAction += setFreespinTimes;
        GUISlotMachine.Instance.Bonus.BonusProcessUpdateAction += updateFreespinProcess;
        GameEventHandler.Instance.onNoMoreBonusOrFreeSpin += ExitBonus;
    }
    #endregion



    /// <summary>
    /// The null checks let teardown unsubscribe even when the slot machine, its bonus state or the
    /// event handler is already null.
    /// </summary>
    void UploadEvent()
    {
        if (GUISlotMachine.Instance != null && GUISlotMachine.Instance.Bonus != null)
        {
            GUISlotMachine.Instance.Bonus.BonusTargetTimesSetAction -= setFreespinTimes;
            GUISlotMachine.Instance.Bonus.BonusProcessUpdateAction -= updateFreespinProcess;
        }
        if (GameEventHandler.Instance != null)
        {
            GameEventHandler.Instance.onNoMoreBonusOrFreeSpin -= ExitBonus;
        }
    }

    public void setFreespinTimes(int freespinTimes)
    {
        freeSpinTarget = freespinTimes;
    }

    public void updateFreespinProcess(int process)
    {
        // Example: a target of 10 and a process of 3 show 7, and a process of 12 is clamped to
        // show 0.
        int remainingFreeSpin = freeSpinTarget - process;
        if (remainingFreeSpin < 0)
        {
            remainingFreeSpin = 0;
        }
        freeSpinCntText.ShowNumber(remainingFreeSpin);
    }

    #region implement abstract fuctions
    public override void StartBonus()
    {
        freeSpinSound.Play();
        // A process of 0 shows the full target before any bonus spin is counted.
        updateFreespinProcess(0);
        freespinTips.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutQuint);
    }
    public override void ExitBonus()
    {
        freespinTips.DOAnchorPosY(tipsHiddenPosition.y, 0.5f);
    }
    #endregion
}
