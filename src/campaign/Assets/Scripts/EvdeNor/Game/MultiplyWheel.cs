/*
 * Runs the multiply-win offer that follows a big win. It shows the win and one coin package,
 * picked at random from two. A successful purchase spins a wheel of multipliers, and the landed
 * multiplier is passed to multipilerCallback once the view hides. Closing instead passes 1. Setup
 * and SetType must be called before Start, because Start reads both win and type to pick the wheel
 * table, the package and the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MultiplyWheel : EasyMonoBehaviour
{
    public enum MultiplyWheelType
    { 
        x10,
        x30,
    }
    

    /// <summary>
    /// callback
    /// </summary>
    [HideInInspector]
    public Action<int> multipilerCallback;
    public WheelRewardLayout wheelRewardLayout;
    public Text winTxt;
    public Text purchaseTxt;
    public Button spinBtn;
    public Button closeBtn;

    public ShowHideView showHideView;
    public Animator wheelAnimator;
    
    private long win;
    private MultiplyWheelType type;
    /// <summary>
    /// The wheel segment values for x10. The index the wheel reports on completion indexes this
    /// array, so index 0 pays 50 and index 3 pays 2.
    /// </summary>
    private int[] multipliers = new int[] { 50, 5, 10, 2, 8, 2, 6, 5, 2, 6, 10, 2, 8, 5, 2, 10, 2, 8, 6, 2 };

    /// <summary>
    /// The twenty segment values for x30, indexed the same way as multipliers. Index 0 pays 200.
    /// </summary>
    private int[] high_multipliers = new int[] { 200, 40, 100, 60, 20, 50, 180, 20, 150, 80, 100, 20, 120, 160, 10, 50, 100, 80, 120, 60 };

    /// <summary>
    /// Chooses and buys the offered package, then calls back into OnPurchaseSuccess so the wheel
    /// can spin.
    /// </summary>
    private BuyFlow buyFlow = new BuyFlow();

    public void Setup(long win)
    {
        this.win = win;
    }

    public void SetType(MultiplyWheelType type)
    {
        this.type = type;
    }

    private void Start()
    {
        AccessStasticsSdk.reportShowStore(AccessStasticsSdk.Store.MultiplyWheel,
         AccessStasticsSdk.ShowStoreReason.ExpirseWhenLuanch);
        StasticsReporter.reportMultiplierWheelL1Show(type.ToString());

        // This must run before purchaseTxt is formatted, because it assigns buyFlow.decide, which
        // the text reads.
        buyFlow.Setup(OnPurchaseSuccess, this.type);

        // Only x30 uses the high table; any other type falls back to the standard one.
        if(type == MultiplyWheelType.x30)
        {
            wheelRewardLayout.rewards = high_multipliers;
        }
        else
        {
            wheelRewardLayout.rewards = multipliers;
        }
     
        wheelRewardLayout.UpdateContent();

        // "N0" adds digit grouping with no decimals, so 1234567 shows as 1,234,567 under an
        // English culture.
        purchaseTxt.text = string.Format("Multiply your BIG WIN\nplus <color=#caa3f6>{0}</color> credits\nand <color=#ede132>{1}</color> VIP points\nfor only <color=#ede132>${2}</color>",
            buyFlow.decide.finalCoins.ToString("N0"), buyFlow.decide.vipPoint.ToString("N0"), buyFlow.decide.price);
        winTxt.text = win.ToString("N0");

        spinBtn.onClick.AddListener(OnStartClick);
        closeBtn.onClick.AddListener(Close);
    }

    public void OnStartClick()
    {
        StasticsReporter.reportMultiplierWheelL1SpinClick(type.ToString());
        // Clicking only starts a purchase. The wheel turns later, and only if the purchase
        // succeeds and BuyFlow calls OnPurchaseSuccess.
        buyFlow.Buy();
    }

    public void OnPurchaseSuccess()
    {
        // Detaching the spin handler stops a second purchase from starting while the wheel turns.
        spinBtn.onClick.RemoveListener(OnStartClick);

        // The completion handler is assigned before TurnWheel, so the result of this turn reaches
        // OnMulComplete.
        wheelRewardLayout.onTurnComplete = OnMulComplete;
        wheelRewardLayout.TurnWheel();
    }

    private void OnMulComplete(int mul)
    {
        DelayInvoke(0.5f, () =>
        {
            // The callback is set on onHide, not called here, so the caller gets the multiplier
            // only after the view has hidden. It passes rewards[mul], the multiplier value, not
            // the index.
            showHideView.onHide = () => { if (multipilerCallback != null) { multipilerCallback(wheelRewardLayout.rewards[mul]); } };
            Hide();
        });
    }

    private void Hide()
    {
        wheelAnimator.Play("MultiplierHide");
        // The 1.3 s delay lets the MultiplierHide animation play before the view is actually
        // hidden.
        DelayInvoke(1.3f, showHideView.Hide);
    }

    private void Close()
    {
        StasticsReporter.reportMultiplierWheelL1Skip(type.ToString());

        // Skipping reports a multiplier of 1 through the same onHide path as a spin.
        showHideView.onHide = () => { if (multipilerCallback != null) { multipilerCallback(1); } };
        Hide();
    }

    private class BuyFlow
    {
        public PurchaseCoinsItemData left;
        public PurchaseCoinsItemData right;
        public PurchaseCoinsItemData decide;

        private Action allowSpinCallback;

        public MultiplyWheelType type;

        public void Setup(Action allowSpinCallback, MultiplyWheelType type)
        {
            this.type = type;
            this.allowSpinCallback = allowSpinCallback;
            // For x10 the offer uses catalog entries 5 and 4 with multiply_wheel ids 0 and 1. For
            // x30 it uses entries 3 and 2 with ids 2 and 3.
            PurchaseCoinsItemData[] items = MallNormalBuyCoins.CreateCoinsItemData();
            if(type == MultiplyWheelType.x10)
            {
                left = items[5];
                right = items[4];

                left.purchaseId = Mall.multiply_wheel[0];
                right.purchaseId = Mall.multiply_wheel[1];
            }
            else
            {
                left = items[3];
                right = items[2];

                left.purchaseId = Mall.multiply_wheel[2];
                right.purchaseId = Mall.multiply_wheel[3];
            }

            // Random.Range with int bounds excludes the upper bound, so it returns 0 or 1, an even
            // chance of left or right.
            decide = UnityEngine.Random.Range(0,2)==0?left:right;
        }

        public void Buy()
        {
            StasticsReporter.reportMultiplierWheelL2Buy(type.ToString());
            // The values are copied into locals so the success lambda credits exactly what was
            // offered.
            int coins = decide.finalCoins;
            int vip = decide.vipPoint;
            
            string purchaseId = decide.purchaseId;
            Mall.Instance.Buy(purchaseId, coins, () => OnBuySuccess(coins,vip, purchaseId));
        }

        private void OnBuy1Click()
        {
            StasticsReporter.reportMultiplierWheelL2Buy(type.ToString());
            int coins = left.finalCoins;
            int vip = left.vipPoint;
            string purchaseId = left.purchaseId;
            Mall.Instance.Buy(purchaseId, coins, () => OnBuySuccess(coins,vip, purchaseId));
        }

        private void OnBuy2Click()
        {
            StasticsReporter.reportMultiplierWheelL2Buy(type.ToString());
            long coins = right.finalCoins;
            int vip =  right.vipPoint;
            string purchaseId = right.purchaseId;
            Mall.Instance.Buy(purchaseId, coins, () => OnBuySuccess(coins,vip,purchaseId));
        }

        private void OnCancelClick()
        {
            StasticsReporter.reportMultiplierWheelL2Close(type.ToString());
        }

        /// <summary>
        /// Credits coins and VIP points first, then calls allowSpinCallback, which starts the
        /// wheel.
        /// </summary>
        private void OnBuySuccess(long coins,int vip,string purchaseId)
        {
            GameContext.Instance.UpdateCoins(coins);
            GameContext.Instance.UpdateVipPoint(vip);
            allowSpinCallback();
        }
    }
}
