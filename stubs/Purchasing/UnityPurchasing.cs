// Stand-in for Unity IAP (UnityEngine.Purchasing): a store whose purchases all fail as not paid, unless a test's own code sets UnityPurchasing.TestPurchasesPaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    /// <summary>Every product has the same stand-in price.</summary>
    public class ProductMetadata
    {
        public string localizedPriceString { get { return "$0.99"; } }
        public decimal localizedPrice { get { return 0.99m; } }
        public string isoCurrencyCode { get { return "USD"; } }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class UnityPurchasing
    {
        /// <summary>Stand-in only. Set by a test's own code and by nothing in the game, the host or the data: while
        /// false (always, outside such a test) every purchase fails as not paid.</summary>
        public static bool TestPurchasesPaid { get; set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStoreController controller = new StandInStoreController(listener);
            foreach (string id in builder.productIds)
            {
                controller.products.all.Add(new Product { definition = new ProductDefinition { id = id }, metadata = new ProductMetadata() });
            }
            Console.WriteLine("[Purchasing] store ready with " + builder.productIds.Count + " products");
            // OnInitialized is called before Initialize returns, and with null extensions. Unity
            // IAP calls it later, once the store has answered, and passes an extension provider.
            listener.OnInitialized(controller, null);
        }
    }

    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener listener;

        public StandInStoreController(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            if (UnityPurchasing.TestPurchasesPaid)
            {
                Console.WriteLine("[Purchasing] purchase of " + product.definition.id + " paid (test)");
                // The result ProcessPurchase returns is not read. Unity IAP uses it to decide
                // whether the transaction is finished.
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            }
            else
            {
                Console.WriteLine("[Purchasing] purchase of " + product.definition.id + " refused: not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
