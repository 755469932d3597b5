// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Extension).
// No store is reached. UnityPurchasing.Initialize initialises at once: it calls the listener's
// OnInitialized with a controller that knows the products added to the ConfigurationBuilder.
// Every purchase answers unpaid: InitiatePurchase calls OnPurchaseFailed(product, PaymentDeclined).
// Only a test's own call may make purchases succeed, by setting StandInBilling.succeedPurchases
// (false by default); then InitiatePurchase gives the product a receipt and calls ProcessPurchase.
// Callbacks are made synchronously. Only the members the game calls are here.
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    // The stand-in's own switch and record: no game code sets or reads these, only tests.
    public static class StandInBilling
    {
        // False: every purchase fails as unpaid. Only a test may set it to true.
        public static bool succeedPurchases;

        // Ids of the products whose purchase was asked, in order.
        public static List<string> purchasesAsked = new List<string>();
    }

    public enum ProductType
    {
        Consumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class ProductMetadata
    {
        public string isoCurrencyCode = "USD";
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition = new ProductDefinition();
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase;
        public string receipt;
    }

    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            foreach (Product product in all)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }

        internal void Add(Product product)
        {
            all.Add(product);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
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

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!productIds.Contains(id))
            {
                productIds.Add(id);
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStoreController controller = new StandInStoreController(listener);
            foreach (string id in builder.productIds)
            {
                Product product = new Product();
                product.definition.id = id;
                product.definition.storeSpecificId = id;
                product.availableToPurchase = true;
                controller.products.Add(product);
            }
            listener.OnInitialized(controller, new StandInExtensionProvider());
        }
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
    }

    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener listener;
        private readonly ProductCollection collection = new ProductCollection();
        private int transactions;

        public StandInStoreController(IStoreListener listener)
        {
            this.listener = listener;
        }

        public ProductCollection products
        {
            get
            {
                return collection;
            }
        }

        public void InitiatePurchase(Product product)
        {
            StandInBilling.purchasesAsked.Add(product.definition.id);
            if (!StandInBilling.succeedPurchases)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            transactions++;
            product.receipt = MakeReceipt(product, "standin-" + transactions);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        // A receipt shaped as the game reads it: JSON whose "Payload" is a JSON string
        // holding "json" (the purchase data) and "signature".
        private static string MakeReceipt(Product product, string transactionId)
        {
            string purchaseData = "{\"orderId\":" + Quote(transactionId)
                + ",\"productId\":" + Quote(product.definition.storeSpecificId) + "}";
            string payload = "{\"json\":" + Quote(purchaseData)
                + ",\"signature\":" + Quote("standin-signature") + "}";
            return "{\"Store\":\"StandIn\",\"TransactionID\":" + Quote(transactionId)
                + ",\"Payload\":" + Quote(payload) + "}";
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    // What ConfigurationBuilder.Instance takes (StandardPurchasingModule is one).
    public interface IPurchasingModule
    {
    }
}
