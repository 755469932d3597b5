/*
 * Fills one carousel panel with a slot game's name, description, cover, themed border, jackpot
 * display and three recommended bet buttons. SetupDependence must be called before
 * IntroduceSlotGame: it looks up the child views by name and stores the shared prefabs and cover
 * map. Each IntroduceSlotGame call rebuilds the border and buttons and resets one PaylineBet,
 * which the buttons adjust before GameRouting enters the game with it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EvdeNor;

public class SelectSlotContent : MonoBehaviour 
{
    //选机界面内容
    private Text slotName;
    private Text slotIntroduce;
    private Image slotCoverImage;

    private GameObject betList;

    private VerticalJackpotPool verticalJackpotPool;

    public void FindDependence()
    {
        slotName = transform.Find("Name").GetComponent<Text>();
        slotIntroduce = transform.Find("Content").GetComponent<Text>();
        slotCoverImage = transform.Find("SlotCover").GetComponent<Image>();
        betList = transform.Find("BetList").gameObject;
        verticalJackpotPool = transform.Find("SlotCover/VerticalJackpotPoolSelectBet").GetComponent<VerticalJackpotPool>();
        borderParent = transform.Find("SlotCover/BorderParent");
    }

    private PaylineBet paylineBet;

    //推荐按钮
    private GameObject recommendBtn;
    private GameObject recommendBtnLock;
    private GameObject recommendJackpotBtn;
    private GameObject recommendJackpotBtnLock;

    //下注背景边框
    private GameObject prefab_pinkBorder;
    private GameObject prefab_yellowBorder;
    private Transform borderParent;

    private Dictionary<SlotsGameType, Sprite> typeToCover;

    public void SetupDependence(
        GameObject recommendBtn,
        GameObject recommendBtnLock,
        GameObject recommendJackpotBtn,
        GameObject recommendJackpotBtnLock,
        GameObject prefab_pinkBorder,
        GameObject prefab_yellowBorder,
        Dictionary<SlotsGameType, Sprite> typeToCover)
    {
        FindDependence();

        this.recommendBtn = recommendBtn;
        this.recommendBtnLock = recommendBtnLock;
        this.recommendJackpotBtn = recommendJackpotBtn;
        this.recommendJackpotBtnLock = recommendJackpotBtnLock;

        this.prefab_pinkBorder = prefab_pinkBorder;
        this.prefab_yellowBorder = prefab_yellowBorder;

        this.typeToCover = typeToCover;
    }

    public void IntroduceSlotGame(SlotsGameType slotsGameType)
    {
        // One PaylineBet per panel, created on first use and set up again for each game shown.
        if (paylineBet == null)
        {
            paylineBet = new PaylineBet();
        }

        SlotInformation information = SlotData.Instance.GetInformation(slotsGameType);

        slotName.text = information.name;
        slotIntroduce.text = information.content;
        // The dictionary indexer throws if the game has no cover.
        slotCoverImage.sprite = typeToCover[slotsGameType];

        // Only the first child is removed, and Destroy takes effect at the end of the frame, so
        // the old border briefly sits beside the new one.
        if (borderParent.childCount > 0)
        {
            Destroy(borderParent.GetChild(0).gameObject);
        }
        
        if(information.slotButtonTheme == SelectSlotItem.Theme.Pink)
        {
            Instantiate(prefab_pinkBorder, borderParent);
            verticalJackpotPool.GetComponent<LobbySlotJackpot>().SetTheme(SelectSlotItem.Theme.Pink);
        }
        else                           /// Theme.Yellow
        {
            Instantiate(prefab_yellowBorder, borderParent);
            verticalJackpotPool.GetComponent<LobbySlotJackpot>().SetTheme(SelectSlotItem.Theme.Yellow);
        }

        //initial
        betList.destroyChildren();
        // These two games are set up with thirty times their payline count; every other game uses
        // the count as it is.
        if (information.slotGameType == SlotsGameType.SlidingDiamond || information.slotGameType == SlotsGameType.MerryChirsmas)
        {
            paylineBet.Setup(information.paylineCount * 30);
        }
        else
        {
            paylineBet.Setup(information.paylineCount);
        }

        verticalJackpotPool.SetSlotJackpot(information.jackpot);

        SlotGameJackpot slotJackpot = JackpotCenter.GetSlotJackpot(information.jackpot);

        // Slot 0 is built from BiggerOneLineBet, slot 1 from OneLineBet and slot 2 from
        // SmallerOneLineBet, and each is added to betList in that order.
        RecommendBetButton[] recommendBtns = new RecommendBetButton[3];

        // The jackpot variant is chosen when the bigger total exceeds the jackpot threshold. A
        // level limit then swaps in the locked variant, which does nothing when clicked and shows
        // the level from GetOneLineMinCanBetLevel.
        if (slotJackpot != null && slotJackpot.ExceedThreshold(paylineBet.BiggerOneLineBet * paylineBet.paylineCount))
        {
            if (paylineBet.LevelLimitIncrease)
            {
                recommendBtns[0] = Object.Instantiate(recommendJackpotBtnLock, betList.transform).GetComponent<RecommendBetButton>();
                recommendBtns[0].SetLv(paylineBet.GetOneLineMinCanBetLevel(paylineBet.BiggerOneLineBet));
                recommendBtns[0].onclick = () =>
                    {
                    };
            }
            else
            {
                recommendBtns[0] = Object.Instantiate(recommendJackpotBtn, betList.transform).GetComponent<RecommendBetButton>();
                recommendBtns[0].onclick = () =>
                    {
                        // Increase runs before GoScene, so the game starts with the raised bet on
                        // the shared PaylineBet.
                        paylineBet.Increase();
                        GoScene(information);
                    };
            }
            
        }
        else if(paylineBet.LevelLimitIncrease)
        {
            recommendBtns[0] = Object.Instantiate(recommendBtnLock, betList.transform).GetComponent<RecommendBetButton>();
            recommendBtns[0].SetLv(paylineBet.GetOneLineMinCanBetLevel(paylineBet.BiggerOneLineBet));
            recommendBtns[0].onclick = () =>
            {
            };
        }
        else
        {
            recommendBtns[0] = Object.Instantiate(recommendBtn, betList.transform).GetComponent<RecommendBetButton>();
            recommendBtns[0].onclick = () =>
                {
                    paylineBet.Increase();
                    GoScene(information);
                };
        }
        

        // Buttons 1 and 2 have no locked variant; only the jackpot threshold picks their prefab.
        if (slotJackpot != null && slotJackpot.ExceedThreshold(paylineBet.Total))
        {
            recommendBtns[1] = Object.Instantiate(recommendJackpotBtn, betList.transform).GetComponent<RecommendBetButton>();
        }
        else
        {
            recommendBtns[1] = Object.Instantiate(recommendBtn, betList.transform).GetComponent<RecommendBetButton>();
        }

        if (slotJackpot != null && slotJackpot.ExceedThreshold(paylineBet.SmallerOneLineBet * paylineBet.paylineCount))
        {
            recommendBtns[2] = Object.Instantiate(recommendJackpotBtn, betList.transform).GetComponent<RecommendBetButton>();
        }
        else
        {
            recommendBtns[2] = Object.Instantiate(recommendBtn, betList.transform).GetComponent<RecommendBetButton>();
        }

        // Each amount shown is the per-line bet times the payline count; for example, 5 per line
        // on 20 lines shows 100.
        recommendBtns[0].SetBetAmount(paylineBet.BiggerOneLineBet * paylineBet.paylineCount);
        recommendBtns[1].SetBetAmount(paylineBet.OneLineBet * paylineBet.paylineCount);
        recommendBtns[2].SetBetAmount(paylineBet.SmallerOneLineBet * paylineBet.paylineCount);

        //add onclick events
        recommendBtns[1].onclick = () =>
        {
            GoScene(information);
        };
        // Decrease runs before GoScene, so this button enters the game at the smaller bet.
        recommendBtns[2].onclick = () =>
        {
            paylineBet.Decrease();
            GoScene(information);
        };

        // Only the button at the current bet gets the breathing effect.
        recommendBtns[1].SetBreathButton();
    }

    public void GoScene(SlotInformation info)
    {
        // Passes the panel's PaylineBet, which carries any Increase or Decrease made by the
        // clicked button.
        GameRouting.GoSlotScene(info, paylineBet);
    }
}
