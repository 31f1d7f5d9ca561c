// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid.
// Initialization succeeds with the products the builder names, but every purchase fails (OnPurchaseFailed, PaymentDeclined).
// Only test code may set StandInStore.testPurchasesSucceed, to have purchases go through ProcessPurchase instead.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id)
        {
            this.id = id;
        }

        public string id { get; private set; }
    }

    // The store has no price list: the price strings stay empty.
    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; } = "";
        public string isoCurrencyCode { get; internal set; } = "";
    }

    public class Product
    {
        internal Product(ProductDefinition definition, bool available)
        {
            this.definition = definition;
            availableToPurchase = available;
            metadata = new ProductMetadata();
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products;

        internal ProductCollection(List<Product> products)
        {
            _products = products;
        }

        // The product with this id, or null.
        public Product WithID(string id)
        {
            return _products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return _instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            // The module argument is ignored and each call gives a new, empty builder, whereas
            // Unity IAP takes the store configuration from the module.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is ignored: consumable and non-consumable products behave alike
            // here, unlike Unity IAP, which treats them differently. An id that is already listed
            // is not added again.
            if (!productIds.Contains(id)) productIds.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Answers at once: OnInitialized with the builder's products, or OnInitializeFailed when it names none.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.productIds.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new StandInStore(listener, builder.productIds.Select(id => new Product(new ProductDefinition(id), true)).ToList());
            listener.OnInitialized(store, store);
        }
    }

    // The store behind IStoreController (Unity keeps its own inside the library).
    public class StandInStore : IStoreController, IExtensionProvider
    {
        // Set only by tests: purchases then succeed. Nothing in the game or the stand-ins sets it.
        public static bool testPurchasesSucceed;

        private static int _lastTransaction;
        private readonly IStoreListener _listener;

        internal StandInStore(IStoreListener listener, List<Product> products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            InitiatePurchase(product ?? new Product(new ProductDefinition(productId), false));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase || products.WithID(product.definition.id) != product)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!testPurchasesSucceed)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = "STANDIN-" + (++_lastTransaction);
            // The result of ProcessPurchase is ignored: a Pending answer is neither kept nor
            // delivered again, unlike Unity IAP, which holds a pending transaction until it is
            // confirmed.
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
