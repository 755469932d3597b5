/*
 * Entry point for the in-game store: opens the coin store and promotion dialogs from the mall
 * asset bundle under the current slot menu, and runs purchases through the Purchaser component.
 * Buy hands a product id to the Purchaser; on success it reports the sale, starts server
 * validation and runs the caller's reward callback. A LackCoinsEvent opens the coin store, and
 * closing that store without buying chains to the Promotion_0d99 dialog. DecideLauncnGameExpirse
 * picks a launch promotion from the tier that ExpiresTime stored.
 */
using UnityEngine;

using VeldaTix.Framework;
using System;
using DG.Tweening;
using UnityEngine.UI;
using EvdeNor;
using EvdeNor.Purchase;

public class Mall : EasyMonoBehaviour
{

    /// <summary>
    /// Every product id the store sells; the four arrays below split these same ids by the screen
    /// that sells them.
    /// </summary>
    public static string[] all_purchase = new string[] {
        "com.slot.jackpot.bonus.chips2",
        "com.slot.jackpot.bonus.chips3",
        "com.slot.jackpot.bonus.chips4",
        "com.slot.jackpot.bonus.chips5",
        "com.slot.jackpot.bonus.chips6",
        "com.slot.jackpot.bonus.chips7",
        "com.slot.jackpot.bonus.chips2xs",
        "com.slot.jackpot.bonus.chips1",
        "com.slot.jackpot.bonus.chips5xs",
        "com.slot.jackpot.bonus.chips7s",
        "com.slot.jackpot.bonus.chip2bl",
        "com.slot.jackpot.bonus.chips5bl",
        "com.slot.jackpot.bonus.chips10bl",
        "com.slot.jackpot.bonus.chips20bl",
        "com.slot.jackpot.bonus.chip1s",
        "com.slot.jackpot.bonus.chips3s",
        "com.slot.jackpot.bonus.chip6s"
    };

    /// <summary>
    /// MallNormalBuyCoins pairs index 0 with its 1.99 pack and index 5 with its 99.99 pack.
    /// </summary>
    public static string[] purchase_coins = 
    {
        "com.slot.jackpot.bonus.chips2",
        "com.slot.jackpot.bonus.chips3",
        "com.slot.jackpot.bonus.chips4",
        "com.slot.jackpot.bonus.chips5",
        "com.slot.jackpot.bonus.chips6",
        "com.slot.jackpot.bonus.chips7"
    };

    public static string[] promotion_item = 
    {
        "com.slot.jackpot.bonus.chips1",
        "com.slot.jackpot.bonus.chips2xs",
        "com.slot.jackpot.bonus.chips5xs",
        "com.slot.jackpot.bonus.chips7s"
    };

    public static string[] multiply_wheel = 
    {
        "com.slot.jackpot.bonus.chip2bl",
        "com.slot.jackpot.bonus.chips5bl",
        "com.slot.jackpot.bonus.chips10bl",
        "com.slot.jackpot.bonus.chips20bl",
    };

    /// <summary>
    /// SmallPack indexes this in step with its own three coin arrays, so the lengths must match.
    /// </summary>
    public static string[] small_pack = 
    {
        "com.slot.jackpot.bonus.chip1s",
        "com.slot.jackpot.bonus.chips3s",
        "com.slot.jackpot.bonus.chip6s"
    };
    
    /// <summary>
    /// Looks the object up by name on every access, with no caching; an object named _GameScrop
    /// carrying a Mall component must exist, or GetComponent is called on null.
    /// </summary>
    public static Mall Instance {
        get{ 
            return GameObject.Find ("_GameScrop").GetComponent<Mall> ();
        }
    }

    private void Start ()
    {
        // Paired with the RemoveListener in OnDestroy, so a destroyed Mall stops receiving
        // LackCoinsEvent.
        AddListener<LackCoinsEvent> (OnLackCoins);
    }

    /// <summary>
    /// Resolved on each access, so dialogs attach to whichever slot menu is current when they open.
    /// </summary>
    Transform SlotGameMenus{ get { return SlotMenus.Current.transform; } }

    private void OnDestroy ()
    {
        RemoveListener<LackCoinsEvent> (OnLackCoins);
    }

    public void BuyCoins()
    {
        GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.mall, SlotGameMenus, "Assets/_EvdeNor/Game/Prefab/Mall/MallBuyCoins.prefab");
    }

    public void ShowSmallPackCoins(Action afterHide)
    {
        var mall = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.mall, SlotGameMenus, "Assets/_EvdeNor/Game/Prefab/Mall/SmallPackCoins.prefab");
        new SmallPack().Setup(mall.transform, afterHide);
    }

    public void Show_099Promotion()
    {
        var promotion = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.mall, SlotGameMenus, "Assets/_EvdeNor/Game/Prefab/Mall/MallPromotion_0d99.prefab");
        promotion.GetComponent<PromotionDialog>().SetType(PromotionData.Type.p099);
    }

    public void Show_199Promotion()
    {
        var promotion = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.mall, SlotGameMenus, "Assets/_EvdeNor/Game/Prefab/Mall/MallPromotion_1d99.prefab");
        promotion.GetComponent<PromotionDialog>().SetType(PromotionData.Type.p199);
    }

    /// <summary>
    /// onAfterHide goes to the dialog so callers can chain work after it closes; the 0d99 and 1d99
    /// variants take no callback.
    /// </summary>
    public void Show_499Promotion(Action onAfterHide=null)
    {
        var promotion = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.mall, SlotGameMenus, "Assets/_EvdeNor/Game/Prefab/Mall/MallPromotion_4d99.prefab");
        var p = promotion.GetComponent<PromotionDialog>();
        p.SetType(PromotionData.Type.p499);
        p.onAfterHide = onAfterHide;
    }

    public void Show_899Promotion(Action onAfterHide = null)
    {
        var promotion = GameContext.PresetBundles.Instantiate(PresetGameAssetBundle.mall, SlotGameMenus, "Assets/_EvdeNor/Game/Prefab/Mall/MallPromotion_8d99.prefab");
        var p = promotion.GetComponent<PromotionDialog>();
        p.SetType(PromotionData.Type.p899);
        p.onAfterHide = onAfterHide;
    }

    public void OnLackCoins (EventArgs e)
    {
        AccessStasticsSdk.reportShowStore(AccessStasticsSdk.Store.Normal, AccessStasticsSdk.ShowStoreReason.LackCoins);
        BuyCoins();
    }

    /// <summary>
    /// Purchaser holds the product id in a static field and the result handler in a single field,
    /// so each call replaces whatever the previous call set.
    /// </summary>
    public void Buy(string purchaseId,long coins,Action onComplete)
    {
        Purchaser iap = GameObject.Find ("_GameScrop").GetComponent<Purchaser>();
        Purchaser.kProductIDConsumable = purchaseId;
        iap.purchaseProduct=(productId, success,purchaseEventArgs) =>
		{
            // A failed purchase does nothing here: no report and no callback.
            if(success)
            {
				var pd = purchaseEventArgs.purchasedProduct;
				var isoCurrencyCode = pd.metadata.isoCurrencyCode;
				var receipt = purchaseEventArgs.purchasedProduct.receipt;
				// decimal.ToInt32 truncates, so a localized price of 4.99 is reported as 4.
				AccessStasticsSdk.reportPurchaseDoneBeforeValidation(isoCurrencyCode,decimal.ToInt32(pd.metadata.localizedPrice),(int)coins,pd.definition.id);
				// Validation runs as a coroutine on this Mall; onComplete below runs right after
				// it starts, without waiting for the server's answer.
				new ValidatePurchase(pd,decimal.ToInt32(coins), receipt).PurchaseVerify(receipt,this);
				GameData.Instance.NoAds = true;
				if(onComplete!=null)
				{
					onComplete();
				}
            }
        };
        // The handler has to be assigned before BuyConsumable starts the purchase.
        iap.BuyConsumable();
        AccessStasticsSdk.reportClickStoreItem();
    }

    /// <summary>
    /// Runs when the coin store closes with no purchase; the store is reported as shown before the
    /// dialog opens.
    /// </summary>
    public void OnCloseBuyCoinsNoBuy()
    {
        AccessStasticsSdk.reportShowStore(AccessStasticsSdk.Store.Promotion_0d99, AccessStasticsSdk.ShowStoreReason.CloseBuyCoinsWithNoBuy);
        Show_099Promotion();
    }

    /// <summary>
    /// Once a popup has shown, showExpiresCount stays above zero and later calls return at once; a
    /// launch that does not pop leaves it at zero, so a later call can still show one.
    /// </summary>
    public void DecideLauncnGameExpirse()
    {
        if (ExpiresTime.showExpiresCount > 0)
            return;
        var time = new ExpiresTime();
        time.UpdateExpiresTime();
        if (!time.NeedPopExpiresStore())
            return;
        // Any stored tier other than Promotion_1d99 and Promotion_4d99 falls to the 8d99 dialog,
        // including the fallback that GetStoreTypeEnumIndex returns.
        var current = (AccessStasticsSdk.Store)time.GetStoreTypeEnumIndex();
        if(current==AccessStasticsSdk.Store.Promotion_1d99)
            Show_199Promotion();
        else if (current == AccessStasticsSdk.Store.Promotion_4d99)
            Show_499Promotion();
        else
            Show_899Promotion();
        AccessStasticsSdk.reportShowStore(current, AccessStasticsSdk.ShowStoreReason.ExpirseWhenLuanch);
        ExpiresTime.showExpiresCount++;
    }
}
