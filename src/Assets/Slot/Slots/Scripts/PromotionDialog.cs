/*
 * Shows one promotional coin offer and sells it. Start resolves child widgets, builds four fixed
 * offers and shows the one indexed by type, with coins raised by the player's VIP billing bonus. A
 * purchase goes through Mall and, on success, credits coins and VIP points and closes the dialog.
 * For every type but p099 a countdown refreshes every second.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using EvdeNor;

public class PromotionDialog : MonoBehaviour
{
    private ImageNmber coins;
    private Text originPrice;
    private Text price;
    private Button buyBtn;
    private Text vipPoint;
    private Text expirseTime;
    private DateTime lastExpirseTime;

    private TimeSpan minutes10Span = new TimeSpan(0, 10, 0);

    public PromotionData.Type type;

    private PromotionData[] datas = new PromotionData[4];


    // Use this for initialization
    void Start()
    {
        coins = transform.Find("Center/Coins").GetComponent<ImageNmber>();
        originPrice = transform.Find("Center/OriginPrice").GetComponent<Text>();
        price = transform.Find("Center/Price").GetComponent<Text>();
        buyBtn = transform.Find("BuyBtn").GetComponent<Button>();
        vipPoint = transform.Find("VipPoints").GetComponent<Text>();

        datas[0] = new PromotionData(3000000, 4.99f, 0.99f, 200, Mall.promotion_item[0], "GET IT NOW!");
        datas[1] = new PromotionData(10000000, 8.99f, 1.99f, 400, Mall.promotion_item[1], "CLAIM!");
        datas[1].originCoins = 1000000;
        datas[2] = new PromotionData(100000000, 49.9f, 4.99f, 1000, Mall.promotion_item[2], "GET IT NOW!");
        datas[3] = new PromotionData(250000000, 99.99f, 8.99f, 1800, Mall.promotion_item[3], "DEAL!");

        // type must be set, by SetType or the inspector, before Start runs; its enum order matches
        // the datas indexes.
        int index = (int)type;

        PromotionData data = datas[index];

        long totalCoins = ComputeTotalCoins(data);

        coins.SetNumber(totalCoins);

        // p199 shows the old coin amount instead of the old price.
        if (type != PromotionData.Type.p199)
        {
            originPrice.text = string.Format("WAS ${0}", data.originPrice.ToString());
        }
        else
        {
            transform.Find("Center/OriginCoins").GetComponent<Text>().text = data.originCoins.ToString("N0") + "COINS";
        }

        price.text = string.Format("<color=#ffffffff>ONLY</color> ${0}!", data.price);
        buyBtn.transform.GetComponentInChildren<Text>().text = data.buyBtnText;
        vipPoint.text = string.Format("+{0} VIP PTS", data.vipPoint);

        buyBtn.onClick.AddListener(() =>
        {
            // Captures data and totalCoins as computed in Start, so later VIP changes don't change
            // what is credited.
            Mall.Instance.Buy(data.purchaseId, totalCoins,
                () =>
                {
                    GameContext.Instance.UpdateCoins(totalCoins);
                    GameContext.Instance.UpdateVipPoint(data.vipPoint);
                    OnClose();
                });
        });

        transform.Find("Close").GetComponent<Button>().onClick.AddListener(OnClose);

        if (type != PromotionData.Type.p099)
        {
            expirseTime = transform.Find("Center/CountDown/Text").GetComponent<Text>();
            lastExpirseTime = new ExpiresTime().GetLastExpiresTime();
            InvokeRepeating("UpdateExpirseText", 0f, 1f); 
        }
    }

    void OnDisable()
    {
        // Start runs once, so re-enabling does not restart the countdown.
        CancelInvoke("UpdateExpirseText");
    }

    private void UpdateExpirseText()
    {
        // Ten minutes minus the time since the last expiry, e.g. 3 min 20 s elapsed shows
        // 00:06:40.
        TimeSpan ts = minutes10Span - (DateTime.Now - lastExpirseTime);
        expirseTime.text = string.Format("00:{0}:{1}", AppendTime(ts.Minutes), AppendTime(ts.Seconds));
    }

    private string AppendTime(int number)
    {
        // Pads 0 to 9 with a leading zero, e.g. 7 as 07.
        if (number < 10)
        {
            return "0" + number;
        }
        else
        {
            return number.ToString();
        }
    }

    public void SetType(PromotionData.Type t)
    {
        type = t;
    }

    void OnClose()
    {
        AccessStasticsSdk.reportCloseStore();
        var showHideView = GetComponent<ShowHideView>();
        // onAfterHide is read here, so it must be assigned before the dialog closes.
        showHideView.onHide = onAfterHide;
        showHideView.Hide();
    }

    [HideInInspector]
    public Action onAfterHide;

    public long ComputeTotalCoins(PromotionData data)
    {
        VipFeature vipFeature = new VipFeature();

        VipFeature.VipLevel vm = vipFeature.ComputeVipLevel(GameData.Instance.VipPoint);

        float addition = vipFeature.GetBillingAddition(vm);

        // Multiplies in float and truncates; e.g. with an addition of 0.2, 3,000,000 coins become
        // 3,600,000.
        return (long)(data.coins * (1 + addition));
    }
}
