// Stand-in for the Unity IAP SDK (UnityEngine.Purchasing): no billing service here.
// UnityPurchasing.Initialize answers listener.OnInitializeFailed(PurchasingUnavailable), so the game never
// gets a store controller, shows "cannot buy now" and ProcessPurchase is never called: nothing is ever paid.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable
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
		PurchasingUnavailable
	}

	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// The id and type are dropped here; Unity IAP's AddProduct records the product for the
			// store to fetch.
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
	}

	public class ProductMetadata
	{
		public string isoCurrencyCode { get; }
		public string localizedDescription { get; }
		public decimal localizedPrice { get; }
		public string localizedPriceString { get; }
		public string localizedTitle { get; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase { get; }
		public bool hasReceipt { get; }
		public string receipt { get; }
		public string transactionID { get; }
	}

	public class ProductCollection
	{
		public Product[] all { get; }

		public Product WithID(string id)
		{
			// Always null here; Unity IAP's WithID returns the product with that id, and null only
			// when there is none.
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product, string payload);
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason reason);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
		}
	}
}
