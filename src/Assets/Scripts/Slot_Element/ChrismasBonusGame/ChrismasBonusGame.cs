/*
 * Runs a two-stage bonus: the player opens one gift box for a multiplier, then spins a wheel for a
 * second, and wins TotalBet times both. Start loads multipliers and weights from the symbol entity
 * manager. Each stage draws its result by weighted random choice before any animation reveals it.
 * Timed Invokes chain the stages: select reveals the tapped box, revealLeftMul the rest, fadeOut
 * swaps in the wheel, and SpinZhuanpan rotates it to WheelStop. WheelStop shows the result and
 * calls exitBonusGame, which pays out, starts the victory animation and destroys this object.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChrismasBonusGame : MonoBehaviour
{
    public AudioSource ambientSound;
    public bool didTap;

    public List<giftBoxButton> candidates;
    public int totalProbability;
    public int[] probability;
    public string mulSpritePath;
    public List<int> allMuls = new List<int>();
    private List<Sprite> multiplierSprites = new List<Sprite>();
    public int selectBoxMultiplier;
    public GameObject gift_boxes;

    public Image[] fadeOutImages;

    public GameObject turntableGameObject;
    public RectTransform turntableRorateRT;
    public AnimationCurve rotateCurve;
    public int totalWheelProbability;
    public int[] Wheelprobability;
    public RectTransform turntableBG;
    public Image turntableTitle;
    public GameObject particleObject;
    public List<int> allWheelMul = new List<int>();
    public int selectWheelMul = 1;
    private bool didSpin;
    public Sprite[] digitalSprites;
    public Image[] betDigits;
    public Image boxMulDigits;
    public Image boxMul_unknown;
    public RectTransform boxMulDigitsRT;

    public Image wheelmul_unknown;
    public RectTransform wheelMulDigitsRt;
    public Image[] wheelMulDigits;
    public RectTransform resultDigitsRt;
    public Image result_unknown;
    public Image[] resultDigits;
    public RectTransform treeRect;
    public RectTransform equaltionRect;
    public Image[] displayEqualtionImages;
    public Image bg;
    void Start()
    {
        playAmbientSound();
        initGiftBoxPage();
        initBonusWheelPage();
        setBetNumber(SlotBetInfo.TotalBet);
    }  
    #region sound
    private void playAmbientSound()
    {
        if(MonoSingletion<PlayerData>.Instance.SoundOn)
        {
            if (ambientSound == null)
            {
                ambientSound = GetComponent<AudioSource>();
            }
            ambientSound.Play();
            ambientSound.DOFade(0.5f, 1f);
        }
    }
    private void stopAmbientSound()
    {
        if (MonoSingletion<PlayerData>.Instance.SoundOn)
        {
            ambientSound.DOFade(0, 1f).OnComplete(()=>{
                ambientSound.Stop();
            });
        }
    }
    #endregion
    #region giftboxPage
    private void initGiftBoxPage()
    {
        allMuls.Clear();
        int[] giftboxMul = SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.SelectBonusGiftBoxMultiplier;
        for (int i = 0; i < giftboxMul.Length; i++)
        {
            allMuls.Add(giftboxMul[i]);
        }
        probability = SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.SelectBonusGiftBoxProbability;
        for (int i = 0; i < probability.Length; i++)
        {
            // The sum of the weights is the range for generateMulIdx's draw.
            totalProbability += probability[i];
        }
        initMultiplierSprites();
    }

    private void initMultiplierSprites()
    {
        // Sprites are taken from index 1 onward, one per multiplier, so multiplier i pairs with
        // loaded sprite i+1.
        Sprite[] allSprites = ResourcesEx.LoadAll<Sprite>(mulSpritePath);
        for (int i = 0; i < allMuls.Count; i++)
        {
            multiplierSprites.Add(allSprites[i + 1]);
        }
    }
    public void select(int idx)
    {
        // Only the first tap counts.
        if (didTap)
        {
            return;
        }
        didTap = true;
        // The tapped box gets a drawn multiplier. Its value and sprite are removed at the same
        // index, keeping allMuls and multiplierSprites aligned for the boxes revealed later.
        int randomMulIdx = generateMulIdx();
        selectBoxMultiplier = getUserMul(randomMulIdx);

        candidates[idx].reveal(spriteForMulIdx(randomMulIdx));
        candidates.RemoveAt(idx);
        BoxOpened();
        Invoke("revealLeftMul", 0.7f);
    }
    private Sprite spriteForMulIdx(int mulIdx)
    {
        Sprite res = multiplierSprites[mulIdx];
        multiplierSprites.RemoveAt(mulIdx);
        return res;
    }
    private int getUserMul(int idx)
    {
        int userMul = allMuls[idx];
        allMuls.RemoveAt(idx);
        return userMul;
    }
    private void revealLeftMul()
    {
        for (int i = 0; i < candidates.Count; i++)
        {
            // Each remaining box gets the remaining sprites in list order.
            candidates[i].reveal(multiplierSprites[i]);
        }
        candidates.Clear();
        allMuls.Clear();
        Invoke("fadeOut", 2.5f);
    }
    private void fadeOut()
    {
        for (int i = 0; i < fadeOutImages.Length; i++)
        {
            // The callback runs once per image; the activeSelf checks let only the first one swap
            // the boxes for the turntable and call DisplayTurntable.
            fadeOutImages[i].DOFade(0, 1f).OnComplete(() => {
                if (gift_boxes.activeSelf)
                {
                    gift_boxes.SetActive(false);
                }
                if(!turntableGameObject.activeSelf)
                {
                    turntableGameObject.SetActive(true);
                    DisplayTurntable();
                }
            });
        }
    }
    int generateMulIdx()
    {
        // Weighted draw over running sums. Example: weights 50, 30 and 20 give a total of 100; a
        // roll of 65 is not below 50 but is below 80, so index 1. If no weight is positive, index
        // 0 is returned.
        int randomCount = Random.Range(0, totalProbability);
        int currentProbability = 0;
        for (int i = 0; i < probability.Length; i++)
        {
            currentProbability += probability[i];
            if (randomCount < currentProbability)
            {
                return i;
            }
        }
        return 0;
    }
    #endregion
    #region turntablePage
    void DisplayTurntable()
    {
        particleObject.SetActive(true);
        RectTransform titleRT = turntableTitle.GetComponent<RectTransform>();
        // From() animates in from these values: the title shrinks from 1.5 and fades in, and the
        // panel slides from y 728 into place.
        titleRT.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f).From();
        turntableTitle.DOFade(0.0f, 0.5f).From();
       
        turntableBG.DOAnchorPosY(728f, 0.5f).From().SetEase(Ease.OutBack);
    }
    void initBonusWheelPage()
    {
        allWheelMul.Clear();
        int[] WheelMul = SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.SelectBonusWheelMultiplier;
        for (int i = 0; i < WheelMul.Length; i++)
        {
            allWheelMul.Add(WheelMul[i]);
        }
        Wheelprobability = SymbolEntityManagerFactory<MerryChirsmasSymbolEntityManager>.Instance.SelectBonusWheelProbability;
        for (int i = 0; i < Wheelprobability.Length; i++)
        {
            totalWheelProbability += Wheelprobability[i];
        }
    }
    int generateWheelMulIdx()
    {
        int randomCount = Random.Range(0, totalWheelProbability);
        int currentProbability = 0;
        for (int i = 0; i < Wheelprobability.Length; i++)
        {
            currentProbability += Wheelprobability[i];
            if (randomCount < currentProbability)
            {
                return i;
            }
        }
        return 0;
    }
    public void SpinZhuanpan()
    { 
        if(didSpin)
        {
            return;
        }
        didSpin = true;
        int WheelmulIdx = generateWheelMulIdx();
        selectWheelMul = allWheelMul[WheelmulIdx];
        // Segments are 45 degrees apart. Example: index 3 gives 90, so the target is -3870
        // degrees, ten clockwise turns plus 270. FastBeyond360 keeps every turn. Index 0 gives a
        // target of -4005.
        float stopAngle = 45*(WheelmulIdx-1);
        turntableRorateRT.DORotate(new Vector3(0, 0, -1 * (3960 - stopAngle)), 5, RotateMode.FastBeyond360).SetEase(rotateCurve).OnComplete(()=> {
            WheelStop();
        });
       
    }
    /// <summary>
    /// Splits a number into decimal digits, most significant first; 305 gives {3, 0, 5}.
    /// </summary>
    public int[] numberArrayFromNumber(int number)
    {
        string numberString = number.ToString();
        char[] NumberCharArray = numberString.ToCharArray();
        int[] numberArray = new int[NumberCharArray.Length];
        for (int i = 0; i < NumberCharArray.Length; i++)
        {
            numberArray[i] = int.Parse(NumberCharArray[i].ToString());
        }
        return numberArray;
    }
    public void setBetNumber(int bet)
    {
        int[] numberArray = numberArrayFromNumber(bet);
        int length = numberArray.Length;
        // More digits than slots leaves the display unchanged.
        if (betDigits.Length < length)
        {
            return;
        }
        for (int i = 0; i < length; i++)
        {
            // Slots fill from the end, so betDigits[0] holds the last digit; 250 puts 2 in slot 2,
            // 5 in slot 1 and 0 in slot 0.
            betDigits[length - 1 - i].sprite = digitalSprites[numberArray[i]];
            betDigits[length - 1 - i].enabled = true;
        }
    }
    public void setBoxMul(int boxMul)
    {
        // The multiplier indexes digitalSprites directly, so it shows as one digit sprite.
        boxMulDigits.sprite = digitalSprites[boxMul];
        boxMulDigits.enabled = true;
    }
    public void BoxOpened()
    {
        boxMulDigitsRT.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).OnComplete(() =>{
            boxMul_unknown.enabled = false;
            setBoxMul(selectBoxMultiplier);
            boxMulDigitsRT.DOScale(Vector3.one,0.3f);
        });
    }
    public void setWheelMul(int wheelMul)
    {
        int[] numberArray = numberArrayFromNumber(wheelMul);
        int length = numberArray.Length;
        // One digit goes in slot 2; two digits go in slot 1 (tens) and slot 0 (units), so 12 puts
        // 1 in slot 1 and 2 in slot 0.
        if (length == 1)
        {
            wheelMulDigits[2].sprite = digitalSprites[wheelMul];
            wheelMulDigits[2].enabled = true;
        }
        else
        {
            wheelMulDigits[1].sprite = digitalSprites[numberArray[0]];
            wheelMulDigits[1].enabled = true;
            wheelMulDigits[0].sprite = digitalSprites[numberArray[1]];
            wheelMulDigits[0].enabled = true;
        }
    }
    public void setResult(int result)
    {
        int[] numberArray = numberArrayFromNumber(result);
        int length = numberArray.Length;
        if (resultDigits.Length < length)
        {
            return;
        }
        // Unlike the bet display, result slots fill in reading order from slot 0.
        for (int i = 0; i < length; i++)
        {
            resultDigits[i].sprite = digitalSprites[numberArray[i]];
            resultDigits[i].enabled = true;
        }
    }
    public void WheelStop()
    {
        // Each reveal pops its digits to 1.3 scale, swaps the unknown image for the number, and
        // shrinks back before the next reveal starts.
        wheelMulDigitsRt.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).OnComplete(() => {
            wheelmul_unknown.enabled = false;
            setWheelMul(selectWheelMul);
            wheelMulDigitsRt.DOScale(Vector3.one, 0.3f).OnComplete(() => {
                resultDigitsRt.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.3f).OnComplete(() => {
                    result_unknown.enabled = false;
                    setResult(SlotBetInfo.TotalBet*selectBoxMultiplier* selectWheelMul);
                    resultDigitsRt.DOScale(Vector3.one, 0.3f).OnComplete(()=> {
                        Invoke("exitBonusGame", 0.5f);
                    });
                   
                });
            });
        });
    }

    public void exitBonusGame()
    {
       // PlayResultAnimation starts after 1s, while the page animates out over up to 2.2s.
       Invoke("PlayResultAnimation", 1f);
       stopAmbientSound();
        RectTransform titleRT = turntableTitle.GetComponent<RectTransform>();
        titleRT.DOScale(new Vector3(2f, 2f, 2f), 1f);
        turntableTitle.DOFade(0.2f, 1f);
        turntableBG.DOAnchorPosY(728f, 1f).SetEase(Ease.InBack);
        equaltionRect.DOScale(new Vector3(2f, 2f, 2f), 1f);
        for (int i = 0; i < displayEqualtionImages.Length; i++)
        {
            displayEqualtionImages[i].DOFade(0.0f, 1.0f);
        }
        treeRect.DOAnchorPosX(1500, 2f);
        // Payout happens when the background fade ends: Money and WinExtraMoney both get TotalBet
        // times both multipliers, and the object is destroyed 0.1s later.
        bg.DOFade(0.0f, 2.2f).OnComplete(() => {
            Destroy(gameObject,0.1f);
            MonoSingletion<PlayerData>.Instance.Money += SlotBetInfo.TotalBet * selectBoxMultiplier * selectWheelMul;
            GameEventHandler.Instance.WinExtraMoney(SlotBetInfo.TotalBet * selectBoxMultiplier * selectWheelMul);
        });
    }
    public void PlayResultAnimation()
    {
        // The victory prefab is displayed and registered only if it is not already shown.
        if (!GUIView.ContainView("fire_cannon/Prefabs/胜利动画"))
        {
            GameObject victoryGo = GUIView.Display("Canvas", "fire_cannon/Prefabs/胜利动画", 0.2f, false);
            GUIView.AddSubview("fire_cannon/Prefabs/胜利动画", victoryGo.GetComponent<RectTransform>());
        }
        int victoryType = 0;
        // Adds the spin's reward and scatter win to the bonus, and the ratio to TotalBet uses
        // integer division. Example: bet 10 and total 250 gives 25, so type 1; 40 or more gives
        // type 2, and under 20 gives type 0.
        int victoryMoney = SlotBetInfo.TotalBet * selectBoxMultiplier * selectWheelMul + GUISlotMachine.Instance.Settle.result.rewardMoney+GUISlotMachine.Instance.Settle.result.scatterWinMoney;
        if(victoryMoney/SlotBetInfo.TotalBet >= 40)
        {
            victoryType = 2;
        }
        else if(victoryMoney / SlotBetInfo.TotalBet >= 20)
        {
            victoryType = 1;
        }
        VictorAnimationController.Instance.WinMoney = victoryMoney;
        VictorAnimationController.Instance.victoryType = victoryType;
        // The bonus is also added to the settle's extraIncome.
        GUISlotMachine.Instance.Settle.extraIncome += SlotBetInfo.TotalBet * selectBoxMultiplier * selectWheelMul;
        VictorAnimationController.Instance.AnimationDidFinishEvent += AnimationCompleteAction;
        VictorAnimationController.Instance.Invoke("StartAnimation", 0.3f);
    }

    void AnimationCompleteAction()
    {
        // Runs the bonus-game finish action once the victory animation reports that it is done.
        GUIAnimationController<MerryChirsmasAnimationController>.Instance.DoBonusGameFinishAction();
    }
    #endregion
}
