// Stands in for Unity IAP (UnityEngine.Purchasing) and the store behind it: it offers the products it is given,
// answers every purchase unpaid unless a test sets PurchasesPaid, and a restore finds nothing. Like a store, it has its own
// price list (in US dollars, as a seller sets it in the store's console) and shows those prices on the products it offers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;
using StandIns;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum AppStore { NotSpecified, GooglePlay }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum Result { True, False, Unsupported }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, UserCancelled, PaymentDeclined }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AmazonApps { public const string Name = "AmazonAppStore"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        public string isoCurrencyCode { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
        public string localizedPriceString { get; internal set; } = "--";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; } = true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        public Product[] all { get; internal set; }
        public Product WithStoreSpecificID(string id) => all.FirstOrDefault(p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> storeIds = new Dictionary<string, string>();
        public void Add(string id, string store) => storeIds[store] = id;
        public IEnumerator GetEnumerator() => storeIds.GetEnumerator();
    }

    public class StandardPurchasingModule
    {
        /// <summary>
        /// This is always GooglePlay in this stub, whatever the platform, whereas Unity IAP reports
        /// the store the app actually runs against.
        /// </summary>
        public AppStore appStore => AppStore.GooglePlay;
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            storeIDs.storeIds.TryGetValue(GooglePlay.Name, out var storeId);
            products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId ?? id, type = type } });
            return this;
        }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
        void SetApplicationUsername(string applicationUsername);
        void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension { }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Initialization here always succeeds a frame later with every product it is given, and
        /// OnInitializeFailed is never called. Unity IAP asks the store and may fail or mark
        /// products unavailable.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products.ToArray());
            NextFrame.Run(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>The store on this machine. Only a test sets PurchasesPaid; receipts it issues are the only ones the validator accepts.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        public static bool PurchasesPaid;
        internal static readonly HashSet<string> IssuedReceipts = new HashSet<string>();
        const int SubscriptionDays = 7;
        static readonly Dictionary<string, decimal> PricesUsd = new Dictionary<string, decimal>
        {
            { "cooking.vip", 4.99m }, { "cooking.removeads", 2.99m }, { "cooking.gem1", 0.99m },
            { "cooking.gem2", 4.99m }, { "cooking.giftpack1", 1.99m }, { "cooking.piggybank", 1.99m },
        };

        readonly IStoreListener _listener;
        readonly List<Product> _pending = new List<Product>();
        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, Product[] all)
        {
            _listener = listener;
            products = new ProductCollection { all = all };
            foreach (var product in all)
                if (PricesUsd.TryGetValue(product.definition.storeSpecificId, out var price))
                {
                    product.metadata.localizedPrice = price;
                    product.metadata.localizedPriceString = "$" + price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                    product.metadata.isoCurrencyCode = "USD";
                }
        }

        public void InitiatePurchase(Product product)
        {
            NextFrame.Run(() =>
            {
                if (!PurchasesPaid)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.transactionID = Guid.NewGuid().ToString("N");
                product.receipt = IssueReceipt(product);
                _pending.Add(product);
                if (_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product }) == PurchaseProcessingResult.Complete)
                    _pending.Remove(product);
            });
        }

        public void ConfirmPendingPurchase(Product product) => _pending.Remove(product);

        static string IssueReceipt(Product product)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var purchase = new Dictionary<string, object>
            {
                { "orderId", product.transactionID }, { "productId", product.definition.storeSpecificId },
                { "purchaseTime", now }, { "purchaseState", 0 }, { "purchaseToken", product.transactionID },
                { "developerPayload", JsonSerializer.Serialize(new Dictionary<string, object> { { "is_free_trial", false }, { "has_introductory_price_trial", false } }) },
            };
            if (product.definition.type == ProductType.Subscription)
                purchase["expiryTime"] = now + SubscriptionDays * 86400000L;
            string payload = JsonSerializer.Serialize(new Dictionary<string, object> { { "json", JsonSerializer.Serialize(purchase) }, { "signature", product.transactionID } });
            string receipt = JsonSerializer.Serialize(new Dictionary<string, object> { { "Store", GooglePlay.Name }, { "TransactionID", product.transactionID }, { "Payload", payload } });
            IssuedReceipts.Add(receipt);
            return receipt;
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
        /// <summary>
        /// Deferred purchases never happen in this stub, so the callback is dropped and never
        /// called. Unity IAP calls it on Apple devices when a purchase awaits approval.
        /// </summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
        /// <summary>
        /// This is always empty here, while Unity IAP returns the introductory price details of
        /// Apple subscription products.
        /// </summary>
        public Dictionary<string, string> GetIntroductoryPriceDictionary() => new Dictionary<string, string>();
        public void SetApplicationUsername(string applicationUsername) { }
        /// <summary>
        /// The refresh always fails a frame later in this stub, calling only errorCallback. Unity
        /// IAP on Apple fetches a new receipt and passes it to successCallback.
        /// </summary>
        public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) => NextFrame.Run(errorCallback);
    }

    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            try { return Convert(JsonDocument.Parse(json).RootElement); }
            catch (JsonException) { return null; }
        }

        internal static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out var l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IStoreExtension { }
}
