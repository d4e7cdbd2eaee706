// Stand-in for Unity IAP (UnityEngine.Purchasing): a plain BILLING stand-in with no store behind it.
// Initialize answers at once with the configured products. A purchase is UNPAID: it ends in
// OnPurchaseFailed(product, PaymentDeclined), unless a test's own code sets
// StandardPurchasingModule.TestAnswerPaid = true. Then ProcessPurchase gets the product with a new
// transaction id and a receipt shaped as Unity IAP's:
//   {"Store":"GooglePlay","TransactionID":"GPA....","Payload":"{\"json\":\"{\\\"packageName\\\":..,
//    \\\"productId\\\":..,\\\"purchaseToken\\\":..,\\\"purchaseState\\\":0}\"}"}
// (on an iPhone player: "Store":"AppleAppStore" and the Payload a base64 receipt). Every answer is
// given synchronously, inside the call that asked for it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type) : this(id, id, type) { }
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Every product is marked available here, unlike Unity IAP, where availability comes
            // from the store's product data.
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_listProducts = new List<Product>();

        public Product[] all { get { return m_listProducts.ToArray(); } }

        /// <summary>The product with this id (or store id), or null.</summary>
        public Product WithID(string id)
        {
            return m_listProducts.FirstOrDefault(p => p.definition.id == id) ?? m_listProducts.FirstOrDefault(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    /// <summary>
    /// Empty here, unlike Unity IAP, whose IExtensionProvider offers GetExtension for
    /// store-specific extensions.
    /// </summary>
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void FetchAdditionalProducts(HashSet<ProductDefinition> additionalProducts, Action successCallback, Action<InitializationFailureReason> failCallback);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>
        /// Billing answer for tests only: false (the default) makes every purchase unpaid. Only a
        /// test's own code may set it.
        /// </summary>
        public static bool TestAnswerPaid = false;

        private static StandardPurchasingModule s_xInstance;
        public static StandardPurchasingModule Instance()
        {
            if (s_xInstance == null) s_xInstance = new StandardPurchasingModule();
            return s_xInstance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_listProducts = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        /// <summary>
        /// The modules passed in are ignored and nothing keeps them, unlike Unity IAP, where the
        /// module decides which store is used.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public HashSet<ProductDefinition> products { get { return new HashSet<ProductDefinition>(m_listProducts); } }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!m_listProducts.Any(p => p.id == id)) m_listProducts.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.m_listProducts.Count == 0)
            {
                Debug.Log("UnityPurchasing.Initialize: no products");
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            StoreController controller = new StoreController(listener);
            controller.Add(builder.m_listProducts);
            Debug.Log("UnityPurchasing.Initialize: " + builder.m_listProducts.Count + " products");
            listener.OnInitialized(controller, new ExtensionProvider());
        }
    }

    internal sealed class ExtensionProvider : IExtensionProvider { }

    internal sealed class StoreController : IStoreController
    {
        private readonly IStoreListener m_xListener;
        private readonly ProductCollection m_xProducts = new ProductCollection();
        private static int s_nTransaction;

        internal StoreController(IStoreListener listener) { m_xListener = listener; }

        public ProductCollection products { get { return m_xProducts; } }

        internal void Add(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition def in definitions)
                if (m_xProducts.WithID(def.id) == null) m_xProducts.m_listProducts.Add(new Product(def));
        }

        public void FetchAdditionalProducts(HashSet<ProductDefinition> additionalProducts, Action successCallback, Action<InitializationFailureReason> failCallback)
        {
            Add(additionalProducts);
            // failCallback is never called. Every fetch succeeds, and it adds only definitions
            // whose id is not already present.
            if (successCallback != null) successCallback();
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase || !m_xProducts.m_listProducts.Contains(product))
            {
                Debug.Log("Purchasing: product unavailable " + (product == null ? "null" : product.definition.id));
                m_xListener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandardPurchasingModule.TestAnswerPaid)
            {
                Debug.Log("Purchasing: " + product.definition.id + " not paid");
                m_xListener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            s_nTransaction++;
            string strToken = Guid.NewGuid().ToString("N");
            string strStore;
            string strPayload;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                strStore = "AppleAppStore";
                product.transactionID = (DateTime.UtcNow.Ticks / 1000 * 100 + s_nTransaction % 100).ToString();
                string strAppReceipt = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "bundle_id", Application.identifier },
                    { "product_id", product.definition.storeSpecificId },
                    { "transaction_id", product.transactionID }
                });
                strPayload = Convert.ToBase64String(Encoding.UTF8.GetBytes(strAppReceipt));
            }
            else
            {
                strStore = "GooglePlay";
                string strOrder = Guid.NewGuid().ToString("N");
                product.transactionID = string.Format("GPA.{0}-{1}-{2}-{3}", strOrder.Substring(0, 4), strOrder.Substring(4, 4), strOrder.Substring(8, 4), strOrder.Substring(12, 5));
                string strPurchaseJson = JsonConvert.SerializeObject(new Dictionary<string, object>
                {
                    { "packageName", Application.identifier },
                    { "productId", product.definition.storeSpecificId },
                    { "purchaseToken", strToken },
                    { "purchaseState", 0 }
                });
                // The Payload holds only "json" and no "signature", unlike Unity IAP's Google Play
                // receipts, which carry both.
                strPayload = JsonConvert.SerializeObject(new Dictionary<string, object> { { "json", strPurchaseJson } });
            }
            product.receipt = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "Store", strStore },
                { "TransactionID", product.transactionID },
                { "Payload", strPayload }
            });
            Debug.Log("Purchasing: " + product.definition.id + " paid, transaction " + product.transactionID);
            // The value ProcessPurchase returns is ignored, so Pending leaves nothing pending and
            // nothing is delivered again. Unity IAP, by contrast, keeps a Pending purchase until
            // it is confirmed.
            m_xListener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
