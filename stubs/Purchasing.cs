// Stand-in for the Unity IAP store (UnityEngine.Purchasing). No billing service: every purchase answers
// unpaid (OnPurchaseFailed). Only a test's own call to UnityPurchasing.RecordPurchase gives a product
// a receipt, seen at the next Initialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        PaymentDeclined,
        Unknown,
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable
    {
        internal readonly Dictionary<string, string> stores = new Dictionary<string, string>();

        public void Add(string id, params string[] storeNames)
        {
            foreach (string store in storeNames) stores[store] = id;
        }

        public IEnumerator GetEnumerator() => stores.GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase = true;
        public bool hasReceipt;
    }

    public class ProductCollection
    {
        public Product[] all;
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Always uses the Google Play identifier, or the product id when there is none,
            // whatever the platform; the real builder uses the identifier for the store in use.
            string storeId = storeIDs.stores.TryGetValue(GooglePlay.Name, out string s) ? s : id;
            products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId, type = type }, hasReceipt = UnityPurchasing.Owned.Contains(id) });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal static readonly HashSet<string> Owned = new HashSet<string>();

        // For tests only: gives the product a receipt from the next Initialize on.
        public static void RecordPurchase(string id)
        {
            Owned.Add(id);
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialization succeeds at once, inside this call, and never reaches
            // OnInitializeFailed; Unity IAP initializes asynchronously and can fail.
            var store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store: " + product.definition.storeSpecificId + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            /// <summary>
            /// Every extension type asked for is served by this one object, which implements only
            /// IAppleExtensions.
            /// </summary>
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            public void RestoreTransactions(Action<bool> callback)
            {
                // Only reports whether RecordPurchase was ever called; the real Apple restore also
                // passes each restored purchase to ProcessPurchase.
                callback(Owned.Count > 0);
            }
        }
    }
}
