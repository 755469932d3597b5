/*
 * Counts gift boxes collected toward the bonus game, shows the count as a fill bar and flies box
 * images to the bar. The count is saved in PlayerPrefs per bet index and reloaded on start and on
 * bet change. A caller sets the number of boxes to move and a finish callback, then starts each
 * box moving. When the last box arrives the count is added. Reaching giftBoxNumberToTriggerBonus
 * starts the bonus, defers the callback until the bonus animation ends, and then wraps the count.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class presentCollectView : MonoBehaviour
{
    private static presentCollectView mIns;
    public AudioSource triggerBonusAudio;
   
    public Transform BoxMovePanel;
    public Image giftCollectProgress;
    public int giftBoxNumberToTriggerBonus;
    private int _currentGiftBox;
    public RectTransform smallBell;
    private int totalMoveBox;
    private int currentMovedBox;
    public System.Action BoxMoveFinishAction;
    public AnimationCurve curve;
    private Vector3 destnation = new Vector3(454, -131, 0);
    /// <summary>
    /// Set in Start, so it is null until this component has started.
    /// </summary>
    public static presentCollectView Instance
    {
        get {
            return mIns;
        }
    }
    public int currentGiftBox
    {
        get {
            return _currentGiftBox;
        }
        // updateView runs before the field is assigned so it can compare new and old values. Every
        // assignment is saved under the current bet index's key, and any value at or above the
        // threshold starts the bonus game.
        set {
            updateView(value);
            _currentGiftBox = value;
            PlayerPrefs.SetInt("CurrentgiftBoxNumber" + GUIBottomBarController.Instance.curBetIdx.ToString(), _currentGiftBox);
            if(value>=giftBoxNumberToTriggerBonus)
            {
                TriggerBonusGame();
            }  
        }
    }
    #region life cycle
    void Start()
    {
        mIns = this;
        GameEventHandler.Instance.onBetIndexChange += changeCurrentGiftBoxNumberWhenBetIdxchange;
        triggerBonusAudio = GetComponent<AudioSource>();
        giftBoxNumberToTriggerBonus = SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.giftBoxNumberToTriggerBonus;
        InitCurrentGiftBox();
    }
    #endregion

    #region event
    private void OnDestroy()
    {
        GameEventHandler.Instance.onBetIndexChange -= changeCurrentGiftBoxNumberWhenBetIdxchange;
    }

    public void SetBonusGameFinishAction()
    {
        if (BoxMoveFinishAction != null)
        {
            // The pending action plus resetProcessView is moved onto the animation controller's
            // AnimationFinishAction and cleared here, so it runs once, when that animation
            // finishes.
            BoxMoveFinishAction += resetProcessView;
            GUIAnimationController<MerryChirsmasAnimationController>.Instance.AnimationFinishAction += BoxMoveFinishAction;
            BoxMoveFinishAction = null;
        }
    }
    #endregion
    public void TriggerBonusGame()
    {
        if (MonoSingletion<PlayerData>.Instance.SoundOn)
        {
            playTriggerBonusAudio();
            // With sound on, the bell punches 20 degrees, then 15 degrees after a further 1.1s,
            // and the bonus starts 2.9s later; with sound off it starts at once.
            smallBell.DOPunchRotation(new Vector3(0, 0, 20), 0.5f, 10, 0.5f).SetLoops(1, LoopType.Yoyo).OnComplete(() => {
                smallBell.DOPunchRotation(new Vector3(0, 0, 15), 0.5f, 10, 0.4f).SetLoops(1, LoopType.Yoyo).SetDelay(1.1f);
            });
            GUIAnimationController<MerryChirsmasAnimationController>.Instance.Invoke("BonusGame", 2.9f);
        }
        else
        {
            GUIAnimationController<MerryChirsmasAnimationController>.Instance.BonusGame();
        }
    }
    #region sound
    void playTriggerBonusAudio()
    {
        if (MonoSingletion<PlayerData>.Instance.SoundOn)
        {
            triggerBonusAudio.Play();
            // Volume rises to 0.7 over 0.5s, holds for 2.2s, then drops to 0 over 0.2s.
            triggerBonusAudio.DOFade(0.7f, 0.5f).OnComplete(() => {
                triggerBonusAudio.DOFade(0, 0.2f).SetDelay(2.2f);
            });
        }
    }
    #endregion
    #region initialization
    void changeCurrentGiftBoxNumberWhenBetIdxchange(int newbet)
    {
        // Reads the count for the bet index held by GUIBottomBarController, not newbet, and sets
        // the field directly so a loaded value never starts the bonus; the write-back stores an
        // explicit 0 when nothing was saved.
        int newCurrentGiftBox = PlayerPrefs.GetInt("CurrentgiftBoxNumber" + GUIBottomBarController.Instance.curBetIdx.ToString(), 0);
        updateView(newCurrentGiftBox);
        _currentGiftBox = newCurrentGiftBox;
        PlayerPrefs.SetInt("CurrentgiftBoxNumber" + GUIBottomBarController.Instance.curBetIdx.ToString(), _currentGiftBox);
    }
    private void InitCurrentGiftBox()
    {
        _currentGiftBox = PlayerPrefs.GetInt("CurrentgiftBoxNumber" + GUIBottomBarController.Instance.curBetIdx.ToString(), 0);
        updateView(_currentGiftBox);
    }

    private void updateCurrentGiftBox(int newGiftBox)
    {
        currentGiftBox += newGiftBox;
    }
    #endregion
    #region gift boxs move
    public void UpdateFinishAction(System.Action complete)
    {
        BoxMoveFinishAction = null;
        BoxMoveFinishAction += complete;
    }
    /// <summary>
    /// Must be called before any box moves, since the last arrival is detected when currentMovedBox
    /// reaches this total.
    /// </summary>
    public void UpdateTotalMoveObject(int total)
    {
        totalMoveBox = total;
        currentMovedBox = 0;
    }
    public void TransformGift(GameObject gift)
    {
        if (gift.transform.parent!= BoxMovePanel)
        {
            gift.transform.SetParent(BoxMovePanel);
            Image boxImage = gift.GetComponent<Image>();
            boxImage.material = null;
        }
    }
    /// <summary>
    /// Unlike TransformGift, this clears the material even if the box is already in BoxMovePanel,
    /// then starts the flight.
    /// </summary>
    public void MoveGameobject(GameObject gift)
    {
        if (gift.transform.parent != BoxMovePanel)
        {
            gift.transform.SetParent(BoxMovePanel);
        }
        Image boxImage = gift.GetComponent<Image>();
        boxImage.material = null;
        MoveBox(boxImage);
    }

    void MoveBox(Image box)
    {
        RectTransform boxRT = box.GetComponent<RectTransform>();
        boxRT.DOAnchorPosY(boxRT.anchoredPosition.y+120, 0.2f).OnComplete(()=> {
            boxRT.DOAnchorPos(new Vector2(destnation.x, destnation.y), 0.3f).SetEase(curve).OnComplete(()=> {
                currentMovedBox++;
                if (currentMovedBox == totalMoveBox)
                {
                    // Checked before the count is added. Example: threshold 8, count 6, three
                    // boxes gives 9, so the callback is deferred and hooked before the setter
                    // starts the bonus; with count 4 the total is 7 and it runs now.
                    if (currentGiftBox + totalMoveBox >= giftBoxNumberToTriggerBonus)
                    {
                        if (BoxMoveFinishAction != null)
                        {
                            BoxMoveFinishAction += resetProcessView;
                            GUIAnimationController<MerryChirsmasAnimationController>.Instance.AnimationFinishAction += BoxMoveFinishAction;
                            BoxMoveFinishAction = null;
                        }
                        currentGiftBox += totalMoveBox;
                    }
                    else
                    {
                        currentGiftBox += totalMoveBox;
                        if (BoxMoveFinishAction != null)
                        {
                            BoxMoveFinishAction();
                            BoxMoveFinishAction = null;
                        }
                    }
                }
            });
            // Runs alongside the flight: scale to 1.3 times, then 0.4 times the enlarged scale, so
            // a box at scale 1 ends at 0.52 before fading out.
            boxRT.DOScale(new Vector3(1.3f * boxRT.localScale.x, 1.3f * boxRT.localScale.x, 1f), 0.1f).OnComplete(() => {
                boxRT.DOScale(new Vector3(0.4f * boxRT.localScale.x, 0.4f * boxRT.localScale.x, 1f), 0.3f).OnComplete(()=> {
                    box.DOFade(0, 0.1f);
                });
            });
        });
    }

    /// <summary>
    /// Steps the box through path one point per 0.02s by recursing from each completion, then
    /// counts the arrival the same way as MoveBox.
    /// </summary>
    private void MoveBoxWithPath(RectTransform rt, Vector3[] path, int curIdx)
    {
        RectTransform boxRT = rt;
        boxRT.DOAnchorPos(new Vector2(path[curIdx].x, path[curIdx].y), 0.02f).SetEase(Ease.Linear).OnComplete(() => {
            if (curIdx < path.Length - 1)
            {
                MoveBoxWithPath(boxRT, path, curIdx + 1);
            }
            else
            {
                currentMovedBox++;
                if (currentMovedBox == totalMoveBox)
                {
                    if (currentGiftBox + totalMoveBox >= giftBoxNumberToTriggerBonus)
                    {
                        if (BoxMoveFinishAction != null)
                        {
                            BoxMoveFinishAction += resetProcessView;
                            GUIAnimationController<MerryChirsmasAnimationController>.Instance.AnimationFinishAction += BoxMoveFinishAction;
                            BoxMoveFinishAction = null;
                        }
                        currentGiftBox += totalMoveBox;
                    }
                    else
                    {
                        currentGiftBox += totalMoveBox;
                        if (BoxMoveFinishAction != null)
                        {
                            BoxMoveFinishAction();
                            BoxMoveFinishAction = null;
                        }
                    }
                }
            }
        });
    }
    #endregion
    #region view update
    void updateView(int value)
    {
        // A lower value means the count was reset, so the bar jumps to empty and fills up to the
        // new value.
        if(value < _currentGiftBox)
        {
            giftCollectProgress.fillAmount = 0;
        }
        // Each box is 0.125 of the bar, capped at the threshold; for example 3 boxes give a fill
        // of 0.375.
        giftCollectProgress.DOFillAmount(0.125f * Mathf.Min(value, giftBoxNumberToTriggerBonus), 0.5f);
    }

    private void resetProcessView()
    {
        // Goes through the setter, so the result is shown and saved; for example threshold 8 and
        // count 9 leaves 1.
        currentGiftBox = currentGiftBox % giftBoxNumberToTriggerBonus;
    }
    #endregion
}
