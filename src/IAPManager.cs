using System.Collections.Generic;
using UnityEngine;

using System;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;


/// <summary>
/// Connects to the store, registers every product and routes store callbacks to the game managers.
/// The store references are static, so they are shared by every instance, and Start skips
/// initialization once any instance has connected.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public PurchasableObject[] consumables;

    public List<KeyValuePair<string, int>> skinCosts = new List<KeyValuePair<string, int>>();

	// General product identifiers for the consumable and non-consumable products.
	// Use these handles in the code to reference which product to purchase. They are prefixed with
	// the bundle identifier when registered with and looked up in the store.
	public static string boundleID = "se.fendafen.cavefall.";
	public static string kProductDisableAds = "disableads";
	public static string kProductLevel1 = "unlocklevel1";
	public static string kProductLevel2 = "unlocklevel2";
	public static string kProductLevel3 = "unlocklevel4";

    private bool disableAdsFromGameover = false;


	// Use this for initialization
	void Start()
	{
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}

    /// <summary>
    /// Takes an id without the boundleID prefix. m_StoreController stays null until OnInitialized
    /// runs, so calling this earlier throws a NullReferenceException.
    /// </summary>
    public string getLocalizedPrize(string ID)
    {
        return m_StoreController.products.WithID(boundleID + ID).metadata.localizedPriceString;
    }

	/// <summary>
	/// Game code always passes ids without the prefix. The prefix is added here and in every
	/// lookup, so registration and lookup stay in step as long as they all use boundleID.
	/// </summary>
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

        // consumables must be assigned before Start runs, because a null array throws here.
        foreach (PurchasableObject p in consumables)
        {
            builder.AddProduct(boundleID + p.purchasingID, ProductType.Consumable);
        }
        builder.AddProduct(boundleID + kProductDisableAds, ProductType.NonConsumable);

        builder.AddProduct(boundleID + kProductLevel1, ProductType.NonConsumable);
        builder.AddProduct(boundleID + kProductLevel2, ProductType.NonConsumable);
        builder.AddProduct(boundleID + kProductLevel3, ProductType.NonConsumable);

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
		// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}


	public bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// fromGO is stored so that OnPurchaseFailed can resume the game-over ad countdown. It is only
	/// overwritten by the next call and is never cleared.
	/// </summary>
	public void BuyDisableAds(bool fromGO)
    {
        disableAdsFromGameover = fromGO;
        BuyProductID(kProductDisableAds);
    }

    /// <summary>
    /// Level numbers other than 1, 2 and 3 do nothing.
    /// </summary>
    public void BuyUnlockLevel(int level)
    {
        if (level == 1)
            BuyProductID(kProductLevel1);
        else if (level == 2)
            BuyProductID(kProductLevel2);
        else if (level == 3)
            BuyProductID(kProductLevel3);
    }

	/// <summary>
	/// productId has no prefix. When the store is not initialized, the request is dropped and the
	/// caller has to buy again.
	/// </summary>
	public void BuyProductID(string productId)
	{

		// If Purchasing has been initialized ...
		if (IsInitialized())
		{


			// ... look up the Product reference with the general product identifier and the Purchasing 
			// system's products collection.
			Product product = m_StoreController.products.WithID(boundleID + productId);

			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase)
			{
				Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
				// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
				// asynchronously.
                m_StoreController.InitiatePurchase(product);

            }
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation  
				Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                Singleton<UIManager>.Instance.activateInfoPanel("Purchasing error", "Not purchasing product, either is not found or is not available for purchase.");
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
			// retrying initiailization.
			Debug.Log ("BuyProductID FAIL. Not initialized.");
			// Initialization is asynchronous, so this only prepares a later attempt and never
			// completes the current one.
			InitializePurchasing();
		}
	}



	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{

        
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			Debug.Log ("RestorePurchases FAIL. Not initialized.");
			return;
		}

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log ("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions ((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		} 
		// Otherwise ...
		else 
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}


	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Purchasing has succeeded initializing. Collect our Purchasing references.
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
	/// Always returns Complete, even for unrecognized ids, so the store treats every delivered
	/// transaction as finished. Restored products also arrive here, so the grants below must
	/// tolerate being repeated.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
        // The ad-removal product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, boundleID + kProductDisableAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            Singleton<UIManager>.Instance.activateInfoPanel("Purchase successful", "Disabling ads. Thank you for your support!");

            // Ads are disabled before the game-over ad flow is ended.
            Singleton<MainManager>.Instance.disableAds();
            Singleton<UIManager>.Instance.GameOverAdEnded();
        }
        // Or ... a level unlock has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, boundleID + kProductLevel1, StringComparison.Ordinal))
        {
            Singleton<MainManager>.Instance.UnlockLevel(1, false, false);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, boundleID + kProductLevel2, StringComparison.Ordinal))
        {
            Singleton<MainManager>.Instance.UnlockLevel(2, false, false);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, boundleID + kProductLevel3, StringComparison.Ordinal))
        {
            Singleton<MainManager>.Instance.UnlockLevel(3, false, false);
        }
        else
        {
            // Consumables are matched by ordinal comparison and the first match wins. With
            // duplicate purchasingIDs, only the first entry's currencyAmount is credited.
            bool foundMatch = false;

            foreach (PurchasableObject p in consumables)
            {
                if (String.Equals(args.purchasedProduct.definition.id, boundleID + p.purchasingID, StringComparison.Ordinal))
                {
                    Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                    Singleton<MainManager>.Instance.addCurrencyAsReward(p.currencyAmount);
                    foundMatch = true;
                    break;
                }
            }

            if (!foundMatch)
            {
                // No product has been matched. This is an unrecognized product.
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
        }
		return PurchaseProcessingResult.Complete;
	}


	/// <summary>
	/// Only a failed disable-ads purchase started from game over resumes the ad coroutine and
	/// countdown. Other failures are only logged.
	/// </summary>
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user.

        if(product == m_StoreController.products.WithID(boundleID + kProductDisableAds))
        {
            if (disableAdsFromGameover)
            {
                Singleton<AdManager>.Instance.continueAdsCoroutine();
                // scrGameOver may be null when the purchase was not started from that screen.
                if (Singleton<UIManager>.Instance.scrGameOver != null)
                {
                    Singleton<UIManager>.Instance.scrGameOver.adsCountdown.ResetCountdown();
                }
            }
        }

		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
			product.definition.storeSpecificId, failureReason));
	}
}
