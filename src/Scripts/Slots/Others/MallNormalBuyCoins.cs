/*
 * Builds the main coin store dialog: six coin packs, each scaled by the player's VIP billing
 * addition and bound to the six item rows under itemsTf. Tapping a row's buy button starts
 * Mall.Buy; when that reports success, coins and VIP points are credited and the dialog closes.
 * Closing without having tapped buy chains to the Promotion_0d99 dialog through the ShowHideView
 * hide callback.
 */
using UnityEngine;
using UnityEngine.UI;
using VeldaTix.Framework;
using UnityEngine.Events;



public class MallNormalBuyCoins : MonoBehaviour
{

    PurchaseCoinsItemData[] datas;

    /// <summary>
    /// Indexed in step with the pack data, so slot 0 holds the sprite for the largest pack.
    /// </summary>
    public Sprite[] coinsLabels = new Sprite[6];

    public Transform itemsTf;

    /// <summary>
    /// Set on the first buy tap, before the purchase finishes, so even a failed or cancelled
    /// purchase skips the promotion on close.
    /// </summary>
    bool buyed = false;

    public void Start(){
		Setup();
	}

    /// <summary>
    /// Static so other code can build the same pack list; entries run from the 99.99 pack down to
    /// the 1.99 pack.
    /// </summary>
    public static PurchaseCoinsItemData[] CreateCoinsItemData()
    {
        var ret = new PurchaseCoinsItemData[6];
        VipFeature.VipLevel currentLevel = GameData.Instance.VipLevel;
        VipFeature vipFeature = new VipFeature();
        var addition = vipFeature.GetBillingAddition(currentLevel);
        ret[0] = new PurchaseCoinsItemData().Set(250000000, 20000, 99.99f, Mall.purchase_coins[5]);
        ret[1] = new PurchaseCoinsItemData().Set(100000000, 10000, 49.99f, Mall.purchase_coins[4]);
        ret[2] = new PurchaseCoinsItemData().Set(25000000, 4000, 19.99f, Mall.purchase_coins[3]);
        ret[3] = new PurchaseCoinsItemData().Set(7500000, 2000, 9.99f, Mall.purchase_coins[2]);
        ret[4] = new PurchaseCoinsItemData().Set(3000000, 1000, 4.99f, Mall.purchase_coins[1]);
        ret[5] = new PurchaseCoinsItemData().Set(1000000, 400, 1.99f, Mall.purchase_coins[0]);
        for (int i = 0; i < ret.Length; i++)
        {
            // Adds the VIP bonus on top and truncates: with an addition of 0.1 the 1,000,000 pack
            // becomes 1,100,000. The largest pack stays within int range only while the addition
            // is below about 7.5.
            ret[i].finalCoins += (int)(ret[i].finalCoins * addition);
        }
		return ret;
    }

	void Setup()
	{
        datas = CreateCoinsItemData();

        // Bonus badge per row, parallel to datas; the 0 for the last row hides its badge.
        float[] extraValues = new float[] { 4f, 3f, 1.5f, 0.5f, 0.2f, 0f };
        
        for (int i = 0; i < datas.Length; i++)
        {
            // Declared inside the loop so each button's closure keeps its own pack rather than the
            // last one.
            var itemData =datas[i];
            var itemView=new PurchaseCoinsItemView();
            // Row i of itemsTf shows pack i, so itemsTf needs at least six children.
            itemView.FindDependence(itemsTf.GetChild(i));
            itemView.UpdateUI(itemData, coinsLabels[i], extraValues[i], () =>
            {
                GameContext.slotAudios.Play_ui_click();
                buyed = true;
                var addToBalance = itemData.finalCoins;
                Mall.Instance.Buy(itemData.purchaseId, addToBalance, () =>
				{
					MonoSingleton<GameContext>.Instance.UpdateCoins(addToBalance);
					MonoSingleton<GameContext>.Instance.UpdateVipPoint(itemData.vipPoint);
					OnClose();
                });
            });
        }
        transform.Find("Close").GetComponent<Button>().onClick.AddListener(OnClose);

    }

	public void OnClose(){        
        GameContext.slotAudios.Play_close_click();
        AccessStasticsSdk.reportCloseStore();
        var showHide = GetComponent<ShowHideView>();
        // Assigned with =, so any earlier onHide handler is replaced and only the promotion chain
        // runs when the store closes unbought.
        if (!buyed)
            showHide.onHide = () => { Mall.Instance.OnCloseBuyCoinsNoBuy(); };
        showHide.Hide();
	}
}

public class PurchaseCoinsItemData
{
    public int finalCoins;
    public int vipPoint;
    public float price;
    public string purchaseId;

    public PurchaseCoinsItemData Set(int finalCoins, int vipPoint, float price, string purchaseId)
    {
        this.finalCoins = finalCoins;
        this.vipPoint = vipPoint;
        this.price = price;
        this.purchaseId = purchaseId;
        return this;
    }
}

public class PurchaseCoinsItemView
{
    Text extra;
    Image coinsLabel;
    Text finalCoinsV;
    Text vipPointV;
    Text priceV;
    Button button;

    public void FindDependence(Transform tf)
    {
        extra = tf.Find("Extra/Text").GetComponent<Text>();
        coinsLabel = tf.Find("CoinLabel").GetComponent<Image>();
        finalCoinsV = tf.Find("Coins").GetComponent<Text>();
        vipPointV = tf.Find("Vip/VipPoints").GetComponent<Text>();
        priceV = tf.Find("BuyBtn/Text").GetComponent<Text>();
        button = tf.Find("BuyBtn").GetComponent<Button>();
    }

    public void UpdateUI(PurchaseCoinsItemData itemData,Sprite coinsLabel,float extraValue,UnityAction listener)
    {
        // A zero bonus hides the text's parent, which is the whole badge; with 1.5 the text reads
        // 150% above EXTRA.
        if (extraValue == 0)
        {
            extra.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            extra.text = string.Format("{0}%\nEXTRA", (int)(extraValue * 100));
        }

        this.coinsLabel.sprite = coinsLabel;
        finalCoinsV.text = itemData.finalCoins.ToString("N0");
        vipPointV.text = "+" + itemData.vipPoint.ToString("N0");
        // Prints the float with default formatting, so 9.99 shows as $9.99.
        priceV.text = string.Format("${0}", itemData.price);
        // Adds rather than replaces, so calling UpdateUI twice on one view would fire both
        // listeners.
        button.onClick.AddListener(listener);
    }
}
