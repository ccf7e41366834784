// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers unpaid. A purchase ends in
// OnPurchaseFailed(PaymentDeclined) unless a test sets UnityPurchasing.testStorePays; then the
// stand-in writes a receipt for this app and hands the product to ProcessPurchase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined, UserCancelled, ProductUnavailable, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreConfiguration { }

    public interface IStoreExtension { }

    public interface IAppleConfiguration : IStoreConfiguration
    {
        string appReceipt { get; }

        bool canMakePayments { get; }
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public sealed class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => instance;
    }

    /// <summary>Store-specific product ids: { id, new string[] { store } }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                idByStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => idByStore.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        readonly AppleConfiguration apple = new AppleConfiguration();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (apple is T configuration)
                return configuration;
            throw new NotSupportedException("The stand-in store has no " + typeof(T).Name);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, null);

        /// <summary>Adds a product once per id; the stand-in store sells it under that id.</summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            if (!products.Any(p => p.id == id))
                products.Add(new ProductDefinition(id, type));
            return this;
        }

        sealed class AppleConfiguration : IAppleConfiguration
        {
            /// <summary>The stand-in store is not Apple's: there is no app receipt.</summary>
            public string appReceipt => "";

            public bool canMakePayments => UnityPurchasing.testStorePays;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        public ProductType type { get; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }

        public bool availableToPurchase => true;

        /// <summary>Set by a paid purchase; null before.</summary>
        public string transactionID { get; internal set; }

        /// <summary>The stand-in store's receipt of the last paid purchase; null before.</summary>
        public string receipt { get; internal set; }

        /// <summary>A test may hand its own product and receipt to ProcessPurchase.</summary>
        public Product(ProductDefinition definition, string transactionID = null, string receipt = null)
        {
            this.definition = definition;
            this.transactionID = transactionID;
            this.receipt = receipt;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        internal ProductCollection(IEnumerable<Product> products) => all = products.ToList();

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Set only by a test; the start never sets it. While false the store takes no payment and
        /// every purchase is declined.
        /// </summary>
        public static bool testStorePays;

        /// <summary>Hands the builder's products to the listener at once.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = new StandInStore(listener, builder.products.Select(d => new Product(d)));
            listener.OnInitialized(store, store);
        }
    }

    sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasing.testStorePays)
            {
                Debug.Log("Store (stand-in): purchase of " + product.definition.id + " declined, no payment is taken");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = StandInReceipt.Write(Application.identifier, product.definition.id, product.transactionID, DateTime.UtcNow);
            Debug.Log("Store (stand-in): purchase of " + product.definition.id + " paid by the test, transaction " + product.transactionID);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T extension)
                return extension;
            throw new NotSupportedException("The stand-in store has no " + typeof(T).Name);
        }

        /// <summary>Restores nothing: calls back true and makes no ProcessPurchase call.</summary>
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
    }

    /// <summary>The receipt the stand-in store writes; Security.cs reads it back.</summary>
    sealed class StandInReceipt
    {
        internal const string StoreName = "StandIn";

        public string Store { get; set; }

        public string AppId { get; set; }

        public string ProductId { get; set; }

        public string TransactionId { get; set; }

        public DateTime PurchaseDate { get; set; }

        internal static string Write(string appId, string productId, string transactionId, DateTime purchaseDate)
        {
            return JsonSerializer.Serialize(new StandInReceipt { Store = StoreName, AppId = appId, ProductId = productId, TransactionId = transactionId, PurchaseDate = purchaseDate });
        }

        /// <summary>The receipt in this text, or null when it is not one.</summary>
        internal static StandInReceipt Read(string text)
        {
            try
            {
                StandInReceipt r = JsonSerializer.Deserialize<StandInReceipt>(text ?? "");
                return r != null && r.Store == StoreName && r.ProductId != null && r.TransactionId != null ? r : null;
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
