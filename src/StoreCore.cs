/*
 * Wraps Unity IAP for one non-consumable product, remove_ads. Setup starts initialization with
 * Core as the store listener; OnInitialized stores the controller and extension provider, and
 * until both are stored, buying and restoring only log a failure. A completed remove_ads purchase
 * logs an app event and calls gv.core.RemovedAds, and restoring is tried only on iPhone and macOS
 * players.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.Purchasing;

public static class StoreCore
{
  public const string RemoveAdsIAP = "remove_ads";
  static IStoreController m_StoreController;
  static IExtensionProvider m_StoreExtensionProvider;

  /// <summary>
  /// Initializes only while no controller is stored, so calls after success do nothing.
  /// </summary>
  public static void Setup (Core _core)
  {
    Util.trace("Store Setup", true);
    if (m_StoreController == null)
    {
      InitializePurchasing(_core);
    }
  }

  public static void InitializePurchasing(Core _core)
  {
    Util.trace("Store Initialize Begin", true);
    if(IsInitialized())
    {
      return;
    }
    // The builder registers the single product; UnityPurchasing.Initialize reports back through
    // the listener passed in, here _core.
    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
    builder.AddProduct(RemoveAdsIAP, ProductType.NonConsumable);
    Util.trace("Store Init Trigger", true);
    UnityPurchasing.Initialize(_core, builder);
  }

  private static bool IsInitialized()
  {
  	return m_StoreController != null && m_StoreExtensionProvider != null;
  }

  public static void BuyItem()
  {
    BuyProductID(RemoveAdsIAP);
  }

  /// <summary>
  /// A purchase starts only when the store is ready and the product exists and is available; either
  /// failure is only logged, and callers get no result.
  /// </summary>
  static void BuyProductID(string productId)
  {
    Util.trace("Buy Product Attempt: " + productId + "  " + IsInitialized(), true);
  	if (IsInitialized())
  	{
  		Product product = m_StoreController.products.WithID(productId);
      if(product != null)
      {
        Util.trace("Store Product " + product.ToString(), true);
      }
      else
      {
        Util.trace("Store Product was null", true);
      }

  		if (product != null && product.availableToPurchase)
  		{
  			Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
       
        Util.trace("Store Product Begin", true);
  			m_StoreController.InitiatePurchase(product);
  		}
  		else
  		{
  			Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
  		}
  	}
  	else
  	{
  		Debug.Log("BuyProductID FAIL. Not initialized.");
  	}
  }

  public static void RestorePurchases()
  {
  	if (!IsInitialized())
  	{
  		Debug.Log("RestorePurchases FAIL. Not initialized.");
  		return;
  	}

  	// Restore uses the Apple extension and its callback only logs the outcome; restored products
  	// reach the store listener as purchases.
  	if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
  	{
  		Debug.Log("RestorePurchases started ...");
      var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
      apple.RestoreTransactions((bool result) => {
        Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
      });
  	}
  	else
  	{
  		Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
  	}
  }

  public static void OnInitialized (IStoreController controller, IExtensionProvider extensions)
  {
    Debug.Log("OnInitialized: PASS");
    m_StoreController = controller;
   	m_StoreExtensionProvider = extensions;
  }

  public static void OnInitializeFailed (InitializationFailureReason error)
  {
    Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
  }

  /// <summary>
  /// Returning Complete tells Unity IAP the purchase is finished so it is not delivered again;
  /// unknown product ids are completed with no effect.
  /// </summary>
  public static PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
  {
    var _id = args.purchasedProduct.definition.id;
    Util.trace("Purchase Success " + _id, true);
    switch(_id)
    {
      case RemoveAdsIAP:
        FB.LogAppEvent("remove_ads_bought", 1);
        gv.core.RemovedAds();
      break;
    }

    return PurchaseProcessingResult.Complete;
  }

  /// <summary>
  /// Only logs; a failed purchase changes no state here.
  /// </summary>
  public static void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
  {
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}
}
