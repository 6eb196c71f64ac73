// Stand-in for Unity IAP (UnityEngine.Purchasing): a store with no catalogue and no payment. Initialising
// reports the products the game configured; every purchase answers unpaid through OnPurchaseFailed, unless a
// test's own call FakeStore.PayNextPurchase() made the next one paid: then ProcessPurchase gets a receipt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;

namespace UnityEngine.Purchasing
{
    public class GooglePlay { public const string Name = "GooglePlay"; }
    public class AppleAppStore { public const string Name = "AppleAppStore"; }

    public enum FakeStoreUIMode { DeveloperUser }
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { ProductUnavailable, UserCancelled, PaymentDeclined }
    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }

    public interface IAppleExtensions
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    /// <summary>Store name → the product's id in that store.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (var s in stores) m_ids[s] = id; }
        internal string For(string store) { string id; return m_ids.TryGetValue(store, out id) ? id : null; }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The game runs as an Android build: the Google Play id is the one the store knows.
            products.Add(new ProductDefinition(id, storeIDs.For(GooglePlay.Name) ?? id));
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

    /// <summary>The store has no price list: prices are empty.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get { return string.Empty; } }
        public string isoCurrencyCode { get { return string.Empty; } }
        public decimal localizedPrice { get { return 0m; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub; the real store gives false for a product it does not know or
        /// cannot sell.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

    public abstract class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new FakeStore(listener, builder.products);
            Debug.Log("[IAP] initialised with " + builder.products.Count + " products");
            // OnInitialized is called synchronously, inside Initialize, and it never fails; Unity
            // IAP calls it later, once the store has answered, or calls OnInitializeFailed.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store stand-in: controller and (no-op) Apple extensions.</summary>
    public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // Set for this engine session only: Engine.Reset clears it.
        private static bool s_payNext;
        /// <summary>Transactions this store issued: transaction id → store product id.</summary>
        internal static readonly Dictionary<string, string> Issued = new Dictionary<string, string>();

        /// <summary>Test-only: makes the next purchase paid. Nothing else sets it.</summary>
        public static void PayNextPurchase() { s_payNext = true; }

        internal static void Reset() { s_payNext = false; }

        private readonly IStoreListener m_listener;

        internal FakeStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            m_listener = listener;
            products = new ProductCollection(definitions.ConvertAll(d => new Product(d)).ToArray());
        }

        public ProductCollection products { get; private set; }

        /// <summary>
        /// The store answers every extension request with itself, so only interfaces FakeStore
        /// implements can be cast; any other T throws InvalidCastException, unlike Unity IAP, which
        /// returns that store's extension.
        /// </summary>
        public T GetExtension<T>() { return (T)(object)this; }
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
        /// <summary>
        /// Reports success without replaying anything through ProcessPurchase, unlike the real
        /// Apple restore, which redelivers owned purchases.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { Debug.Log("[IAP] restore: nothing to restore"); callback(true); }

        public void InitiatePurchase(string productId, string payload)
        {
            Product product = Array.Find(products.all, p => p.definition.id == productId);
            if (product == null)
            {
                Debug.Log("[IAP] purchase of unknown product " + productId);
                m_listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, productId)), PurchaseFailureReason.ProductUnavailable);
                return;
            }
            bool paid = s_payNext;
            s_payNext = false;
            if (!paid)
            {
                Debug.Log("[IAP] purchase of " + productId + ": unpaid");
                product.receipt = null;
                product.transactionID = null;
                m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            string tid = "FAKE." + Guid.NewGuid().ToString("N");
            Issued[tid] = product.definition.storeSpecificId;
            product.transactionID = tid;
            product.receipt = Receipt(tid, product.definition.storeSpecificId, payload);
            Debug.Log("[IAP] purchase of " + productId + ": paid, " + tid);
            // The returned PurchaseProcessingResult is not read here, so no transaction is ever
            // held pending and redelivered as the real store does.
            m_listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        // {Store, TransactionID, Payload: {json: {orderId, packageName, productId, ...}, signature}}
        private static string Receipt(string tid, string sku, string payload)
        {
            string json = Json(w =>
            {
                w.WritePropertyName("orderId"); w.Write(tid);
                w.WritePropertyName("packageName"); w.Write(Application.identifier);
                w.WritePropertyName("productId"); w.Write(sku);
                // purchaseTime and purchaseState are written as strings, while Google's purchase
                // data holds them as numbers; Validate parses them back from strings.
                w.WritePropertyName("purchaseTime"); w.Write(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString());
                w.WritePropertyName("purchaseState"); w.Write("0");
                w.WritePropertyName("developerPayload"); w.Write(payload);
                w.WritePropertyName("purchaseToken"); w.Write(tid);
            });
            // The signature is empty here; a real Google receipt carries a signature that a
            // validator checks against the app's public key.
            string inner = Json(w => { w.WritePropertyName("json"); w.Write(json); w.WritePropertyName("signature"); w.Write(string.Empty); });
            return Json(w =>
            {
                w.WritePropertyName("Store"); w.Write(GooglePlay.Name);
                w.WritePropertyName("TransactionID"); w.Write(tid);
                w.WritePropertyName("Payload"); w.Write(inner);
            });
        }

        private static string Json(Action<JsonWriter> body)
        {
            var sb = new StringBuilder();
            var w = new JsonWriter(sb);
            w.WriteObjectStart();
            body(w);
            w.WriteObjectEnd();
            return sb.ToString();
        }
    }
}
