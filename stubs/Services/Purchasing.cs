// Stand-in for Unity IAP (UnityEngine.Purchasing and .Security), a billing service: it lists the products added at the stand-in's price and answers every purchase unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum AppStore
    {
        NotSpecified,
        GooglePlay,
        AmazonAppStore
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    // Store names match the AppStore names, so a product's id on the module's store is found by appStore.ToString().
    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public static class AmazonApps
    {
        public const string Name = "AmazonAppStore";
    }

    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            ids[store] = id;
        }

        IEnumerator IEnumerable.GetEnumerator() => ids.GetEnumerator();
    }

    public class StandardPurchasingModule
    {
        public AppStore appStore { get; private set; }

        public static StandardPurchasingModule Instance(AppStore androidStore) => new StandardPurchasingModule { appStore = androidStore };
    }

    public class ConfigurationBuilder
    {
        internal StandardPurchasingModule module;
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder { module = module };

        public ConfigurationBuilder AddProduct(string id, ProductType type) => AddProduct(id, type, new IDs());

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new Product(id, null, null) { storeId = storeIDs.ids.GetValueOrDefault(module.appStore.ToString(), id), type = type });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        internal string storeId;
        internal ProductType type;

        public Product(string id, string receipt, string localizedPriceString)
        {
            definition = new ProductDefinition { id = id };
            this.receipt = receipt;
            metadata = new ProductMetadata { localizedPriceString = localizedPriceString };
            storeId = id;
        }

        public ProductDefinition definition { get; }

        public string receipt { get; }

        public ProductMetadata metadata { get; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product[] all { get; }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAmazonExtensions
    {
        string amazonUserId { get; }
    }

    public static class UnityPurchasing
    {
        public static string localizedPrice = "$0.99";

        /// <summary>
        /// Calls OnInitialized at once, before returning, with every product priced at
        /// localizedPrice; Unity IAP answers later, after the store has sent its real prices.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Console.WriteLine("Purchasing: Initialize " + builder.module.appStore + " " + string.Join(", ", builder.products.Select(p => p.storeId + " (" + p.type + ")")));
            foreach (Product product in builder.products)
            {
                product.metadata.localizedPriceString = localizedPrice;
            }
            var store = new Store(listener, builder.module.appStore, builder.products.ToArray());
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAmazonExtensions
        {
            readonly IStoreListener listener;
            readonly AppStore appStore;

            public Store(IStoreListener listener, AppStore appStore, Product[] products)
            {
                this.listener = listener;
                this.appStore = appStore;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; }

            /// <summary>
            /// A fixed user id here; Unity IAP gets the signed-in Amazon user's id from the store.
            /// </summary>
            public string amazonUserId => "amazonuser1";

            public T GetExtension<T>() => (T)(object)this;

            public void InitiatePurchase(string productId)
            {
                // Every purchase fails here with PaymentDeclined and no store is asked; Unity IAP
                // opens the store's purchase flow and reports the outcome later.
                Product product = products.all.First(p => p.definition.id == productId);
                Console.WriteLine("Purchasing: InitiatePurchase " + product.storeId + " on " + appStore + " -> unpaid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }

        public IAPSecurityException(string message) : base(message) { }
    }

    public class InvalidReceiptDataException : IAPSecurityException { }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; }
        public DateTime purchaseDate { get; }
        public string transactionID { get; }
        public int purchaseState { get; }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            // Every receipt is refused here with IAPSecurityException; Unity IAP checks the
            // receipt's signature against the store keys and returns its purchases.
            throw new IAPSecurityException("no store key here to check a receipt with");
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() => new byte[0];
    }

    public static class AppleTangle
    {
        public static byte[] Data() => new byte[0];
    }
}
