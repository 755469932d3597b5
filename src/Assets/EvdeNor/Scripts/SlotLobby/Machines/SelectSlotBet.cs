/*
 * Runs a three-panel carousel that shows the previous, current and next available slot game.
 * ShowSlot records the game and shows the view. OnEnable reads the available list from
 * listContent's SelectSlotPanel, places the side panels one width to the left and right, gives
 * each panel the shared button prefabs and cover map, and fills them. OnPrevious and OnNext slide
 * the row by one width, then snap it back and refill the panels around the new game.
 */
using DG.Tweening;
using EvdeNor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选机界面下注控制
/// </summary>
public class SelectSlotBet : MonoBehaviour
{
    /// 内容
    public Transform listContent;

    //推荐按钮
    public GameObject recommendBtn;
    public GameObject recommendBtnLock;
    public GameObject recommendJackpotBtn;
    public GameObject recommendJackpotBtnLock;

    //下注界面背景边框
    public GameObject prefab_pinkBorder;
    public GameObject prefab_yellowBorder;

    /// 当前游戏类型
    private List<SlotsGameType> gameTypes;
    /// <summary>
    /// The game in the middle panel; ShowSlot must set it before OnEnable runs, because OnEnable
    /// fills the panels from it.
    /// </summary>
    private SlotsGameType current;

    private RectTransform contentsRectRt;

    private SelectSlotContent[] selectSlotContent = new SelectSlotContent[3];

    private void Awake()
    {
        contentsRectRt = transform.Find("Contents") as RectTransform;
        selectSlotContent[0] = contentsRectRt.Find("Left").GetComponent<SelectSlotContent>();
        selectSlotContent[1] = contentsRectRt.Find("Mid").GetComponent<SelectSlotContent>();
        selectSlotContent[2] = contentsRectRt.Find("Right").GetComponent<SelectSlotContent>();
    }

    /// <summary>
    /// Enable函数
    /// </summary>
    private void OnEnable()
    {
        // Image and Mask on Contents stay off while the view is open, so the side panels are not
        // clipped; OnClose turns them back on.
        contentsRectRt.GetComponent<Image>().enabled = false;
        contentsRectRt.GetComponent<Mask>().enabled = false;

        gameTypes = listContent.GetComponent<SelectSlotPanel>().avaiableGameTypes;

        UpdatePosition(0);
        UpdatePosition(2);

        // The cover sprites come from the SelectSlotPanel at this fixed hierarchy path, so
        // renaming any object along that path breaks the lookup.
        var typeToCover = GameObject.Find("GameCanvas/SlotList/ContentViewport/ContentParent/Content").GetComponent<SelectSlotPanel>().typeToCover;

        for (int i = 0; i < selectSlotContent.Length; i++)
        {
            selectSlotContent[i].SetupDependence(
                recommendBtn, recommendBtnLock,
                recommendJackpotBtn, recommendJackpotBtnLock,
                prefab_pinkBorder,prefab_yellowBorder,
                typeToCover);
        }

        SetSlotContent(current);
    }

    void UpdatePosition(int i)
    {
        var pos = contentsRectRt.GetChild(i).localPosition;
        // Child 0 goes to minus one width and child 2 to plus one width; the middle child is not
        // moved.
        pos.x = (i - 1) * contentsRectRt.rect.width;
        contentsRectRt.GetChild(i).localPosition = pos;
    }

    int GetIndex(SlotsGameType type)
    {
        for (int i = 0; i < gameTypes.Count; i++)
        {
            if (gameTypes[i] == type) return i;
        }
        return -1;
    }

    public void ShowSlot(SlotsGameType slotsGameType)
    {
        current = slotsGameType;
        GetComponent<ShowHideView>().Show();
    }

    public void OnClose()
    {
        contentsRectRt.GetComponent<Image>().enabled = true;
        contentsRectRt.GetComponent<Mask>().enabled = true;
        GetComponent<ShowHideView>().Hide();
    }

    private void SetSlotContent(SlotsGameType slotsGameType)
    {
        SlotsGameType left = GetPrevious(slotsGameType);
        SlotsGameType mid = slotsGameType;
        SlotsGameType right = GetNext(slotsGameType);

        selectSlotContent[0].IntroduceSlotGame(left);
        selectSlotContent[1].IntroduceSlotGame(mid);
        selectSlotContent[2].IntroduceSlotGame(right);
    }

    private SlotsGameType GetPrevious(SlotsGameType current)
    {
        // Wraps around: with four games, the previous game of the first one is the fourth, and
        // GetNext of the fourth returns the first.
        int index = GetIndex(current);
        if (index == 0)
        {
            return gameTypes[gameTypes.Count - 1];
        }
        else
        {
            return gameTypes[index - 1];
        }
    }

    private SlotsGameType GetNext(SlotsGameType current)
    {
        int index = GetIndex(current);
        if (index == gameTypes.Count - 1)
        {
            return gameTypes[0];
        }
        else
        {
            return gameTypes[index + 1];
        }
    }

    public void OnPrevious()
    {
        // Sliding right by one width brings the left panel to the centre. On completion the row
        // jumps back to 0 and the panels are refilled, so the middle panel now shows what the left
        // one showed.
        contentsRectRt.DOLocalMoveX(contentsRectRt.GetWidth(), 0.6f)
            .OnComplete(() =>
            {
                contentsRectRt.localPosition = new Vector3(0, contentsRectRt.localPosition.y, contentsRectRt.localPosition.z);
                current = GetPrevious(current);
                SetSlotContent(current);
            });
    }

    public void OnNext()
    {
        contentsRectRt.DOLocalMoveX(-contentsRectRt.GetWidth(), 0.6f)
            .OnComplete(() =>
            {
                contentsRectRt.localPosition = new Vector3(0, contentsRectRt.localPosition.y, contentsRectRt.localPosition.z);
                current = GetNext(current);
                SetSlotContent(current);
            });
    }
}
