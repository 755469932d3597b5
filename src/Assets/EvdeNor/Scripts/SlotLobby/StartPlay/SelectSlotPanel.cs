/*
 * Builds and lays out the horizontal list of slot machines. Awake maps cover sprites to game types
 * by sprite name. Start instantiates one item per SlotData entry, then wraps each child in a
 * SelectSlotItem to lock, theme and wire it, and collects the playable types into
 * avaiableGameTypes. It then sizes the list and counts its pages. SelectSlotBet later reads
 * avaiableGameTypes and typeToCover from this component.
 */
using DG.Tweening;
using EvdeNor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectSlotPanel : MonoBehaviour
{
    /// 总页数
    public int pageCount;

    /// 格子的长宽，不随所在设备屏幕的长宽变化而变化
    public Vector2 itemSize;

    /// 列表前面和后面的偏移
    public int firstOffset = 90;

    /// 列表item之间的间隔
    public int itemOffset = 16;

    public float oneCellDuraion = 0.2f;

    //默认颜色
    private Color disableColor = ColorUtils.Convert(0xB6B6B6FF);

    /// 指针
    public Indicator indicator;

    [HideInInspector]
    public List<SlotsGameType> avaiableGameTypes = new List<SlotsGameType>();

    /// 描述游戏项的预制
    public GameObject prefab_slot_item;
    //解锁状态
    public GameObject prefab_unlock;
    //即将开放状态
    public GameObject prefab_comming;
    //jackpot状态
    public GameObject prefab_jackpot;

    //下注界面背景边框预制
    public GameObject prefab_pinkBorder;
    public GameObject prefab_yellowBorder;

    //机器封面，此处传入下标的原因是因为resource加载sprites排序的问题
    public Sprite[] slotCovers;

    //类型、封面
    public Dictionary<SlotsGameType, Sprite> typeToCover = new Dictionary<SlotsGameType, Sprite>();

    /// 列表宽度
    private float width;
    private RectTransform panelRt;

    public Sprite GetCover(SlotsGameType type)
    {
        return typeToCover[type];
    }

    // Use this for initialization
    void Awake()
    {
        // Sprites whose names do not parse are logged and skipped; two sprites for the same type
        // make Dictionary.Add throw.
        foreach (Sprite sprite in slotCovers)
        {
            object result = TryParse(sprite.name);
            if (result != null)
            {
                SlotsGameType slotGameType = (SlotsGameType)result;
                typeToCover.Add(slotGameType, sprite);
            }
        }
    }

    /// <summary>
    /// 调用 CreateList 创建列表
    /// 调用 DecrateList 修饰GameObject
    /// </summary>
    void Start()
    {
        CreateList();
        DecrateList();
        UpdateUI();
        indicator.Setup();
    }

    /// <summary>
    /// 创建机器列表
    /// </summary>
    void CreateList()
    {
        List<SlotInformation> list = SlotData.Instance.informations;
        foreach (var item in list)
        {
            GameObject go = Instantiate(prefab_slot_item, transform);
            string slotGameTypeString = item.slotGameType.ToString();
            go.name = slotGameTypeString;
            // Throws if typeToCover has no sprite for this game, so every game in SlotData needs a
            // cover with a matching name.
            go.GetComponent<UnityEngine.UI.Image>().sprite = typeToCover[item.slotGameType];
        }
    }

    /// <summary>
    /// 美化机器列表
    /// </summary>
    void DecrateList()
    {
        int level = GameData.Instance.Level;/// 获取当前玩家的等级
        // Every child is decorated, and each item's type comes from the child name that CreateList
        // set.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform tf = transform.GetChild(i);

            // 遍历列表中每一个GameObject，调用细粒度类SelectSlotItem进行装饰
            SelectSlotItem item = new SelectSlotItem();

            item.prefab_unlock = prefab_unlock;
            item.prefab_comming = prefab_comming;
            item.prefab_jackpot = prefab_jackpot;
            item.disableColor = disableColor;
            item.prefab_pinkBorder = prefab_pinkBorder;
            item.prefab_yellowBorder = prefab_yellowBorder;
            item.root = tf;

            object result = TryParse(tf.gameObject.name);
            if (result != null)
            {
                SlotsGameType slotGameType = (SlotsGameType)result;
                item.information = SlotData.Instance.GetInformation(slotGameType);
            }

            //设置点击s列表回调
            item.onItemClick = ShowSelectSlotBet;
            item.SetupItem();
            // Submit must follow SetupItem, which decides whether the game is playable.
            item.Submit(avaiableGameTypes);
        }
    }

    /// <summary>
    /// 点击列表时回调
    /// </summary>
    void ShowSelectSlotBet(SlotsGameType type)
    {
        var go = GameObject.Find("SlotGameMenus").transform.Find("SelectSlotBet").GetComponent<SelectSlotBet>();
        go.ShowSlot(type);
    }

    /// <summary>
    /// Returns the boxed enum value, or null after logging; Enum.Parse also accepts a numeric
    /// string.
    /// </summary>
    object TryParse(string name)
    {
        try
        {
            return Enum.Parse(typeof(SlotsGameType), name);
        }
        catch (Exception)
        {
            DLog.Log("error type:" + name);
            return null;
        }
    }

    /// <summary>
    /// 更新列表长度
    /// </summary>
    public void UpdatePages()
    {
        panelRt = transform as RectTransform;
        // Two end offsets, plus one item and gap per child, minus the trailing gap: 10 items of
        // width 300 with the defaults give 90 + 3160 + 90 − 16 = 3324.
        width = firstOffset + (itemSize.x + itemOffset) * transform.childCount + firstOffset - itemOffset;
        Vector2 size = new Vector2(width, itemSize.y);
        panelRt.SetSize(size);

        (transform.parent as RectTransform).SetSize(size);

        RectTransform container = transform.parent.parent.transform as RectTransform;

        // A remainder above 0.25 adds a page: 3324 over a container 1000 wide gives 4 pages, while
        // exactly 3000 gives 3.
        if (width % container.rect.width > 0.25f)
        {
            pageCount = (int)(width / container.rect.width) + 1;
        }
        else
        {
            pageCount = (int)(width / container.rect.width);
        }
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    public void SetListToHidePosition()
    {
        // Moves the list one full width to the left; width comes from UpdatePages, so it is 0 if
        // UpdatePages has not run.
        SetTranslateX(-width);
    }

    public void SetTranslateX(float tx)
    {
        if (panelRt == null)
        {
            panelRt = transform as RectTransform;
        }

        panelRt.SetLeftBottomPosition(new Vector2(tx, 0));
    }

    /// <summary>
    /// 设置列表出现时动画
    /// </summary>
    public void ShowPageEntryAnima(Action callback)
    {
        // Called first because it also assigns panelRt, which the tween below needs; the slide
        // back to 0 starts after 0.8 s and lasts oneCellDuraion per item.
        SetListToHidePosition();
        DOTween.Sequence().Append(panelRt.DOLocalMoveX(0, oneCellDuraion * transform.childCount))
            .SetDelay(0.8f).OnComplete(() =>
            {
                if (null != callback)
                {
                    callback();
                }
            });
    }

    /// <summary>
    /// 更新UI
    /// </summary>
    public void UpdateUI()
    {
        UpdatePages();
        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform item = transform.GetChild(i) as RectTransform;
            item.SetSize(itemSize);
            // Item i starts at firstOffset plus i item-and-gap steps: with width 300, item 2
            // starts at 90 + 2 × 316 = 722.
            float selfX = firstOffset + i * (itemSize.x + itemOffset);
            item.SetLeftBottomPosition(new Vector2(selfX, 0));
        }
    }

    /// <summary>
    /// 获取当前页
    /// </summary>
    public int GetCurrentPage(Vector2 value)
    {
        // Splits the 0..1 position into equal page steps and clamps the end: with 4 pages, 0.6
        // gives page 2 and 1.0 gives page 3 rather than 4.
        float step = 1f / pageCount;
        return Mathf.Min((int)(value.x / step), pageCount - 1);
    }
}
