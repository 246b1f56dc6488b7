// Stand-in for Unity IAP (UnityEngine.Purchasing). There is no store: initialisation lists the
// configured products without prices, and every purchase is declined, unless a test's own call
// has set StandardPurchasingModule.TestPaysNextPurchase.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Pending }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; private set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Always empty here. Unity IAP fills it with the price the store reports for the product.
        /// </summary>
        public string localizedPriceString { get { return ""; } }
    }

    public class Product
    {
        internal Product(string id) { definition = new ProductDefinition(id); }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        readonly Product[] m_All;
        internal ProductCollection(Product[] all) { m_All = all; }
        public Product WithID(string id) { return m_All.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();

        /// <summary>Test hook: the next purchase is paid (then it resets). Only tests set it.</summary>
        public static bool TestPaysNextPurchase;

        public static StandardPurchasingModule Instance() { return s_Instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> m_Products = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.m_Products.Select(id => new Product(id)).ToArray());
            // The listener is called before Initialize returns, and no failed initialisation is
            // ever reported. Unity IAP answers later, once the store has replied, and can report a
            // failure.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener m_Listener;

            public Store(IStoreListener listener, Product[] products) { m_Listener = listener; this.products = new ProductCollection(products); }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null || !StandardPurchasingModule.TestPaysNextPurchase)
                {
                    m_Listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                StandardPurchasingModule.TestPaysNextPurchase = false;
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            /// <summary>
            /// Does nothing here. In Unity IAP this call completes a purchase that ProcessPurchase
            /// left Pending.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { }
        }
    }
}
