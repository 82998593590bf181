// Stands in for Unity IAP (UnityEngine.Purchasing) and the store behind it: the billing service is
// not reachable here. The store is the one this Android build buys from, Google Play. Initialize
// answers OnInitialized with the products it was given; every purchase answers OnPurchaseFailed
// (unpaid) unless a test's own call to StandInStore.SetPaid(true) says otherwise. A paid purchase
// gets a Google Play-shaped receipt, {"Store", "TransactionID", "Payload": {"json", "signature"}},
// whose json holds orderId (the transaction id), productId, purchaseState 0 (paid) and packageName,
// and whose signature is base64 HMAC-SHA256 of the json with StandInStore.ReceiptKey: the key the
// server stand-in (stubs/GameServer, Game.ReceiptKey) holds too, so that it and the stand-in
// CrossPlatformValidator can tell the receipts this store issued. Answers come on the main thread
// in a later frame, from a hidden DontDestroyOnLoad MonoBehaviour, as the store's own do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public enum AppStore
    {
        NotSpecified,
        GooglePlay
    }

    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    // PurchasingUnavailable is 0: callers read a missing reason as 0.
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        UserCancelled
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public interface IPurchasingModule
    {
    }

    public sealed class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }

        public AppStore appStore
        {
            get { return AppStore.GooglePlay; }
        }
    }

    // Product id for each store name.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly List<KeyValuePair<string, string>> _ids = new List<KeyValuePair<string, string>>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                _ids.Add(new KeyValuePair<string, string>(store, id));
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        // The stand-in store goes by the first store id given, else by the product id.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            string storeSpecificId = id;
            if (storeIDs != null)
            {
                foreach (KeyValuePair<string, string> storeId in storeIDs)
                {
                    storeSpecificId = storeId.Value;
                    break;
                }
            }
            Products.Add(new ProductDefinition(id, storeSpecificId, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    // What the store says of a product. The stand-in store has no price list: the title is the
    // product id, the price 0 with no currency and no price text.
    public class ProductMetadata
    {
        internal ProductMetadata(string title)
        {
            localizedTitle = title;
            localizedDescription = string.Empty;
            isoCurrencyCode = string.Empty;
        }

        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        // Set by a paid purchase.
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product[] all { get; private set; }

        public Product WithStoreSpecificID(string id)
        {
            foreach (Product product in all)
            {
                if (product.definition.storeSpecificId == id)
                {
                    return product;
                }
            }
            return null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.Products)
            {
                products.Add(new Product(definition));
            }
            var store = new StandInStore(listener, new ProductCollection(products.ToArray()));
            StandInStore.Deliver(() => listener.OnInitialized(store, store));
        }
    }

    // The store behind the controller. Unpaid unless a test's own call makes it paid.
    public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // The key the receipts are signed with; the server stand-in has the same.
        internal const string ReceiptKey = "stand-in store receipts";

        private static bool _paid;
        private static StandInStoreCallbacks _callbacks;
        private static readonly List<Product> _pending = new List<Product>();

        private readonly IStoreListener _listener;

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        // For a test's own use only (the game never calls it): true makes later purchases paid,
        // false (the default) makes them fail as cancelled.
        public static void SetPaid(bool paid)
        {
            _paid = paid;
        }

        public ProductCollection products { get; private set; }

        // Products bought but not yet confirmed by ConfirmPendingPurchase.
        public static IList<Product> PendingPurchases
        {
            get { return _pending.AsReadOnly(); }
        }

        public void InitiatePurchase(Product product)
        {
            bool paid = _paid;
            Deliver(() =>
            {
                if (!paid)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                product.transactionID = Guid.NewGuid().ToString("N");
                string json = new JObject
                {
                    ["orderId"] = product.transactionID, ["packageName"] = Application.identifier, ["productId"] = product.definition.storeSpecificId,
                    ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), ["purchaseState"] = 0, ["purchaseToken"] = product.transactionID,
                }.ToString(Newtonsoft.Json.Formatting.None);
                string payload = new JObject { ["json"] = json, ["signature"] = Sign(json) }.ToString(Newtonsoft.Json.Formatting.None);
                product.receipt = new JObject { ["Store"] = GooglePlay.Name, ["TransactionID"] = product.transactionID, ["Payload"] = payload }.ToString(Newtonsoft.Json.Formatting.None);
                if (_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                {
                    _pending.Add(product);
                }
            });
        }

        internal static string Sign(string json)
        {
            return Convert.ToBase64String(HMACSHA256.HashData(Encoding.UTF8.GetBytes(ReceiptKey), Encoding.UTF8.GetBytes(json)));
        }

        public void ConfirmPendingPurchase(Product product)
        {
            _pending.Remove(product);
        }

        public T GetExtension<T>()
        {
            return this is T ? (T)(object)this : default(T);
        }

        // No purchase is ever deferred (waiting for approval) in the stand-in store.
        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }

        internal static void Deliver(Action callback)
        {
            if (_callbacks == null)
            {
                var go = new GameObject("IAPUtil");
                go.hideFlags = HideFlags.HideInHierarchy;
                Object.DontDestroyOnLoad(go);
                _callbacks = go.AddComponent<StandInStoreCallbacks>();
            }
            _callbacks.Pending.Enqueue(callback);
        }
    }

    // The hidden object whose Update runs the store's answers a frame after the call.
    internal sealed class StandInStoreCallbacks : MonoBehaviour
    {
        internal readonly Queue<Action> Pending = new Queue<Action>();

        private void Update()
        {
            int count = Pending.Count;
            for (int i = 0; i < count; i++)
            {
                Pending.Dequeue()();
            }
        }
    }
}
