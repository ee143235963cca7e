// Stand-in for the Unity IAP plug-in (UnityEngine.Purchasing and .Security): a store that answers
// unpaid. Every product is there, none has a receipt and every purchase is declined; the receipt
// validator has no store key, so it refuses every receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	/// <summary>
	/// A product's id in each store.
	/// </summary>
	public class IDs : IEnumerable
	{
		private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
			{
				ids[store] = id;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ids.GetEnumerator();
		}
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			products.Add(new Product(id, null));
			return this;
		}
	}

	public class Product
	{
		internal readonly string id;

		public Product(string id, string receipt)
		{
			this.id = id;
			this.receipt = receipt;
		}

		public bool availableToPurchase
		{
			get { return true; }
		}

		public bool hasReceipt
		{
			get { return receipt != null; }
		}

		public string receipt { get; }
	}

	public class ProductCollection
	{
		private readonly List<Product> all;

		internal ProductCollection(List<Product> all)
		{
			this.all = all;
		}

		public Product WithID(string id)
		{
			return all.Find(product => product.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; }
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);

		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// The store is ready at once with the builder's products.
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, new ProductCollection(builder.products));
			Engine.Print("Unity IAP", "store ready with " + string.Join(", ", builder.products.Select(product => product.id)));
			listener.OnInitialized(store, store);
		}

		private class Store : IStoreController, IExtensionProvider
		{
			private readonly IStoreListener listener;

			public Store(IStoreListener listener, ProductCollection products)
			{
				this.listener = listener;
				this.products = products;
			}

			public ProductCollection products { get; }

			public void InitiatePurchase(Product product)
			{
				Engine.Print("Unity IAP", product.id + " not paid: payment declined");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}

namespace UnityEngine.Purchasing.Security
{
	/// <summary>
	/// A real build generates this from the maker's store key; none ships, so it holds no data.
	/// </summary>
	public static class GooglePlayTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	/// <summary>
	/// A real build generates this from the store's root certificate; none ships, so it holds no data.
	/// </summary>
	public static class AppleTangle
	{
		public static byte[] Data()
		{
			return new byte[0];
		}
	}

	public class IAPSecurityException : Exception
	{
	}

	public interface IPurchaseReceipt
	{
		string productID { get; }
	}

	public enum GooglePurchaseState
	{
		Purchased,
		Cancelled,
		Refunded
	}

	public class GooglePlayReceipt : IPurchaseReceipt
	{
		public string productID { get; }

		public GooglePurchaseState purchaseState { get; }
	}

	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCertificate, string bundleIdentifier)
		{
		}

		/// <summary>
		/// With no store key there is nothing to check a receipt against, so every one is refused.
		/// </summary>
		public IPurchaseReceipt[] Validate(string receipt)
		{
			Engine.Print("Unity IAP", "receipt refused");
			throw new IAPSecurityException();
		}
	}
}
