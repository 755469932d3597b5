using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;


/// <summary>
/// Wraps Unity IAP: registers every Mall.all_purchase id as consumable and reports purchase
/// outcomes through purchaseProduct.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Static, so the store connection outlives this component and is shared by every Purchaser.
	/// Start skips initialization once it is set.
	/// </summary>
	private static IStoreController m_StoreController;// The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider;// The store-specific Purchasing subsystems.

	/// <summary>
	/// Public and mutable. BuyConsumable buys and ProcessPurchase recognises only this current
	/// value.
	/// </summary>
	public static string kProductIDConsumable = "com.slot.jackpot.bonus.chips1";// Product identifiers for all products capable of being purchased: 
															   // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
															   // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
															   // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

	public Action<string, bool, PurchaseEventArgs> purchaseProduct;

	/// <summary>
	/// Only the controller is checked here. InitializePurchasing repeats the full check.
	/// </summary>
	void Start()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing();
		}
	}

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        foreach (var item in Mall.all_purchase)
        {
            // Registered as consumable, so each product can be bought again.
            builder.AddProduct(item, ProductType.Consumable);
        }

        // Completes asynchronously in OnInitialized or OnInitializeFailed. Until then
        // IsInitialized is false and buy attempts only log.
        UnityPurchasing.Initialize(this, builder);
    }

	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void BuyConsumable()
	{
		// Buy the consumable product using its general identifier. Expect a response either 
		// through ProcessPurchase or OnPurchaseFailed asynchronously.
		BuyProductID(kProductIDConsumable);
	}

    /// <summary>
    /// Returns null when uninitialized, unknown to the store or not available to purchase, so
    /// callers must check.
    /// </summary>
    public Product GetProduct(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                return product;
            }
            else
            {
                return null;
            }
        }

        return null;
    }

	private void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
																										   // asynchronously.
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log("RestorePurchases FAIL. Not initialized.");
			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... report that restoring has started
			Debug.Log("RestorePurchases started ...");
		}
		// Otherwise ...
		else
		{
			// ... report the fact the Purchasing system is not supported on the current platform.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	// Store callback

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect the Purchasing references.
		Debug.Log("OnInitialized: PASS");

		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions;

	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}


	/// <summary>
	/// Complete is returned for every product, recognised or not, so the store treats each
	/// transaction as finished once this returns.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		// A consumable product has been purchased by this user.
		if (String.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
		{
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));// The consumable item has been successfully purchased, notify the listener.

            if (purchaseProduct != null)
            {
                // The listener gets the id, a success flag and the store's event args.
                purchaseProduct(kProductIDConsumable, true, args);
            }
		}
		// Or ... an unknown product has been purchased by this user.
        else
        {
    		Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

		// Return a flag indicating whether this product has completely been received, or if the application needs 
		// to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
		// saving purchased products to the cloud, and when that save is delayed. 
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

		if (purchaseProduct != null)
		{
		    // Failures are reported under kProductIDConsumable whatever product failed, with null
		    // args, so listeners must not read args on failure.
		    purchaseProduct(kProductIDConsumable, false, null);
		}
	}
}
