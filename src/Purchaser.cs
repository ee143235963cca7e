/*
 * Sets up Unity IAP for one non-consumable remove-ads product and applies its receipt state to the
 * ads and UI. Start initializes only when the static store controller is unset. OnInitialized
 * checks any receipt already present, and ProcessPurchase checks each new one. Both go through
 * validateProduct, which shows or hides the banner and the remove-ads button by the Google Play
 * purchase state.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : Singleton<Purchaser>, IStoreListener
{
	/// <summary>
	/// Both fields are static, so every instance shares them, and when both are non-null purchasing
	/// counts as initialized.
	/// </summary>
	private static IStoreController m_StoreController;
	private static IExtensionProvider m_StoreExtensionProvider;
	
	private static string kProductIDRemoveAds = "removeads";
	
	private static string kProductNameGooglePlayRemoveAds = "com.randomsomastack.removeads";

	protected Purchaser() {}
	
	public void Start()
	{
		if (m_StoreController == null)
		{
			InitializePurchasing(); 
		}
	}

	public void InitializePurchasing()
	{
		if (IsInitialized())
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Maps the product id to its Google Play store id.
		builder.AddProduct(kProductIDRemoveAds, ProductType.NonConsumable, new IDs(){{ kProductNameGooglePlayRemoveAds,GooglePlay.Name }});

		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
	{
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void BuyRemoveAds()
	{
		BuyProductID(kProductIDRemoveAds);
	}


	/// <summary>
	/// Returns without feedback when purchasing is not initialized or the product is unavailable,
	/// and any exception is caught and discarded.
	/// </summary>
	private void BuyProductID(string productId)
	{
		try
		{
			if (IsInitialized())
			{
				Product product = m_StoreController.products.WithID(productId);
				if (product != null && product.availableToPurchase)
				{
					m_StoreController.InitiatePurchase(product);
				}
				else
				{
				}
			}
			else
			{
			}
		}
		catch (Exception)
		{
		}
	}


	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		
		Product product = m_StoreController.products.WithID(kProductIDRemoveAds);
		// A receipt found at startup is validated too, so ads and button match it from launch.
		if (product != null && product.hasReceipt)
		{
			validateProduct(product.receipt);
		}
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		validateProduct(args.purchasedProduct.receipt);

		// Complete tells Unity IAP the purchase needs no further processing, and it is returned
		// whatever validation found.
		return PurchaseProcessingResult.Complete;
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
	}
	
	private void validateProduct(string inProductReceipt)
	{
		// Receipts are checked against the tangle data and the app's bundle identifier.
		var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
		
		try
		{
			// Validate throws IAPSecurityException for a receipt that fails its checks; the catch
			// below discards it, leaving ads and button as they were.
			var result = validator.Validate(inProductReceipt);
			
			foreach (IPurchaseReceipt productReceipt in result)
			{
				// Only receipts for the Google Play remove-ads id are acted on; all others are
				// skipped.
				if (string.Equals(productReceipt.productID, kProductNameGooglePlayRemoveAds, StringComparison.Ordinal))
				{
					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					
					if (null != google)
					{
						switch (google.purchaseState)
						{
							// Any other purchase state leaves ads and UI unchanged.
							case GooglePurchaseState.Purchased:
								Singleton<GoogleAds>.Instance.hideBannerAd();
								Singleton<UIManager>.Instance.hideRemoveAdsButton();
								break;
							case GooglePurchaseState.Cancelled:
							case GooglePurchaseState.Refunded:
								Singleton<GoogleAds>.Instance.showBannerAd();
								Singleton<UIManager>.Instance.showRemoveAdsButton();
								break;
						}
					}
				}
			}
		}
		catch (IAPSecurityException)
		{
		}
	}
}
