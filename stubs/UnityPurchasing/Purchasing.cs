// Stand-in for Unity IAP (UnityEngine.Purchasing) and the store behind it: a billing stand-in that answers unpaid.
// A purchase fails and nothing has a receipt, unless a test's own call (StandInStore.PayNextPurchase) pays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public sealed class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public sealed class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public sealed class ProductMetadata
    {
        /// <summary>The store's price text; this store has no price list, so it is empty unless a test gives one.</summary>
        public string localizedPriceString { get; internal set; } = "";
    }

    public sealed class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase => true;
        public bool hasReceipt => definition.type != ProductType.Consumable && StandInStore.receipts.Contains(definition.id);
    }

    public sealed class ProductCollection
    {
        readonly List<Product> all;
        internal ProductCollection(IEnumerable<Product> products) { all = products.ToList(); }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public sealed class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    /// <summary>The store on this machine, for tests: what the account owns, and whether the next purchase is paid.</summary>
    public static class StandInStore
    {
        internal static readonly HashSet<string> receipts = new HashSet<string>();
        internal static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        internal static bool payNext;

        static StandInStore() { Host.Resetting += () => payNext = false; }

        /// <summary>The next purchase is paid: the store delivers it (and keeps a receipt of a non-consumable).</summary>
        public static void PayNextPurchase() => payNext = true;

        /// <summary>Gives a product a price text, as the store's listing would.</summary>
        public static void SetPrice(string productId, string price) => prices[productId] = price;

        /// <summary>A fresh account: no receipts, no prices, nothing paid.</summary>
        public static void Forget()
        {
            receipts.Clear();
            prices.Clear();
            payNext = false;
        }
    }

    sealed class StandInController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        public ProductCollection products { get; }

        internal StandInController(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            products = new ProductCollection(builder.definitions.Select(d => new Product(d)));
            foreach (var price in StandInStore.prices) { Product p = products.WithID(price.Key); if (p != null) p.metadata.localizedPriceString = price.Value; }
        }

        public void InitiatePurchase(Product product)
        {
            if (!StandInStore.payNext)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            // The ProcessPurchase result is ignored here, so returning Pending changes nothing. In
            // Unity IAP, a Pending purchase stays open until it is confirmed.
            StandInStore.payNext = false;
            if (product.definition.type != ProductType.Consumable) StandInStore.receipts.Add(product.definition.id);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        /// <summary>
        /// This reports success without replaying any purchases. Unity's iOS restore calls
        /// ProcessPurchase for each owned item.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StandInController(listener, builder);
            // OnInitialized is called before Initialize returns. Unity IAP answers later,
            // asynchronously.
            listener.OnInitialized(controller, controller);
        }
    }
}
