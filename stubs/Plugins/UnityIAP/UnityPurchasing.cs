// Plain stand-in for Unity IAP's billing that answers unpaid: initialising succeeds a moment later with the
// configured products, priced from a plain table, and every purchase fails (OnPurchaseFailed with PaymentDeclined)
// a moment later on the main thread. Only a test's own StandInStore.StandInPays = true makes a purchase pay.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitializeFailed(InitializationFailureReason error);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    /// <summary>The stand-in store: the only store there is, Google Play as the game's Android build names it.</summary>
    public class StandardPurchasingModule
    {
        internal const string StoreName = "GooglePlay";
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class IDs
    {
        internal readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) byStore[store] = id;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored in this stub; in Unity IAP it supplies the store that the
        /// builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The product type is dropped and only the GooglePlay id is kept, with id as the
            // fallback; Unity IAP keeps both in the definition.
            storeIDs.byStore.TryGetValue(StandardPurchasingModule.StoreName, out string storeId);
            definitions.Add(new ProductDefinition(id, storeId ?? id));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string title, string description, string currency, decimal price)
        {
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currency;
            localizedPrice = price;
            // This stub always formats the price in dollars; in Unity IAP the price string comes
            // from the store.
            localizedPriceString = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
        }

        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
        public string localizedPriceString { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// This stub always gives true; in Unity IAP it is false for products the store did not
        /// return.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Prices in US dollars of the configured products, in the order they were added; any further ones cost 0.99.</summary>
        static readonly decimal[] prices = { 1.99m, 4.99m, 9.99m, 19.99m, 49.99m, 99.99m };

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Product[] products = builder.definitions.Select((d, i) => new Product(d, new ProductMetadata(d.id, "Stand-in product " + d.storeSpecificId, "USD", i < prices.Length ? prices[i] : 0.99m))).ToArray();
            PlayerLoop.After(StandInStoreController.ReplySeconds, () =>
            {
                if (products.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else
                {
                    StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products));
                    listener.OnInitialized(controller, controller);
                }
            });
        }
    }

    class StandInStoreController : IStoreController, IExtensionProvider
    {
        internal const float ReplySeconds = 0.5f;
        static int transactions;
        readonly IStoreListener listener;

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            PlayerLoop.After(ReplySeconds, () =>
            {
                if (!StandInStore.StandInPays)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = "STANDIN." + ++transactions;
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.storeSpecificId + "\"}";
                // The returned PurchaseProcessingResult is ignored in this stub; in Unity IAP it
                // decides whether the transaction stays pending.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }
    }
}
