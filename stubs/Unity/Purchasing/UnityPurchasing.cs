// Stand-in for Unity IAP (UnityEngine.Purchasing) and the app store behind it, a billing service
// that is not rebuilt: the store lists every product the game asks for, with the price the host
// gave it (none: 0), and answers every purchase unpaid (PaymentDeclined). Only a test's own call to
// Store.AnswerNextPurchasePaid makes it answer one purchase paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IPurchasingModule { }

	public interface IExtensionProvider { }

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(string productId);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);

		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; internal set; }
		public string localizedPriceString { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		/// <summary>
		/// Always true in this stub; in Unity IAP a product is available only when the store
		/// returned it as purchasable.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
	}

	public class ProductCollection
	{
		private readonly List<Product> list;

		internal ProductCollection(List<Product> list) { this.list = list; }

		public Product[] all { get { return list.ToArray(); } }

		public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		/// <summary>
		/// The modules are ignored here; in Unity IAP they choose the store that purchases go to.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>The store answers on a later frame, as a real store does.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			Store store = new Store(listener, builder.products);
			PlayerLoop.RunOnMainThread(() => listener.OnInitialized(store, store));
		}
	}

	/// <summary>The app store's side: its price list and its answer to a purchase.</summary>
	public class Store : IStoreController, IExtensionProvider
	{
		private static readonly Dictionary<string, decimal> prices = new Dictionary<string, decimal>();
		private static bool payNext;
		private static int transactions;

		private readonly IStoreListener listener;
		private readonly ProductCollection collection;

		/// <summary>Host API: the price the store lists for a product.</summary>
		public static void SetPrice(string productId, decimal price) { prices[productId] = price; }

		/// <summary>Test API only: the next purchase is paid.</summary>
		public static void AnswerNextPurchasePaid() { payNext = true; }

		internal Store(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			List<Product> list = new List<Product>();
			foreach (ProductDefinition d in definitions)
			{
				decimal price;
				prices.TryGetValue(d.id, out price);
				// Unity IAP takes the price text and currency code from the store, formatted for
				// the player's locale; here the text is always the invariant two-decimal form,
				// e.g. 1.5 gives "1.50", and the code is always USD.
				ProductMetadata meta = new ProductMetadata { localizedPrice = price, localizedPriceString = price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), isoCurrencyCode = "USD" };
				list.Add(new Product { definition = d, metadata = meta });
			}
			collection = new ProductCollection(list);
		}

		public ProductCollection products { get { return collection; } }

		public void InitiatePurchase(string productId)
		{
			Product product = collection.WithID(productId);
			bool paid = payNext;
			payNext = false;
			PlayerLoop.RunOnMainThread(() =>
			{
				if (product == null)
				{
					listener.OnPurchaseFailed(new Product { definition = new ProductDefinition(productId, ProductType.Consumable), metadata = new ProductMetadata() }, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (!paid)
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				transactions++;
				product.transactionID = "token." + productId + "." + transactions + "." + Guid.NewGuid().ToString("N");
				string payload = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(product.transactionID));
				product.receipt = "{\"Store\":\"" + (Application.platform == RuntimePlatform.IPhonePlayer ? "AppleAppStore" : "GooglePlay")
					+ "\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + payload + "\"}";
				// The returned Complete or Pending is ignored here; in Unity IAP, Pending keeps
				// the purchase open until the game confirms it.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}
	}
}
