// Stand-in for Unity IAP (UnityEngine.Purchasing), not a store: it answers unpaid. No product holds a
// receipt and every purchase fails, until a test's own call to MarkPaid says that the player has paid
// for a product; then its purchase goes through ProcessPurchase and it holds a receipt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

    public interface IPurchasingModule
    {
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        string GetTransactionReceiptForProduct(Product product);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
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
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// The product type is ignored, so consumables and non-consumables behave alike in this
        /// stub.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId => id;
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Always true here; in Unity IAP it is false for products the store did not return.
        /// </summary>
        public bool availableToPurchase => true;
        public bool hasReceipt => receipt != null;
        public string receipt => UnityPurchasing.Paid.Contains(definition.id) ? string.Format("{{\"Store\":\"stand-in\",\"ProductId\":\"{0}\"}}", definition.id) : null;
    }

    public class ProductCollection
    {
        internal Product[] all;

        public Product WithID(string id)
        {
            return all.FirstOrDefault(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public static class UnityPurchasing
    {
        internal static readonly HashSet<string> Paid = new HashSet<string>();

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = builder.productIds.Select(id => new Product { definition = new ProductDefinition { id = id } }).ToArray();
            var store = new Store { listener = listener, products = new ProductCollection { all = products } };
            // OnInitialized runs at once, inside Initialize, and OnInitializeFailed never runs;
            // Unity IAP answers later, once the store replies.
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// For tests only: the player has paid for this product.
        /// </summary>
        public static void MarkPaid(string productId)
        {
            Paid.Add(productId);
        }

        internal static void Reset()
        {
            Paid.Clear();
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;

            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(Product product)
            {
                if (product.hasReceipt)
                {
                    // The returned Complete or Pending is ignored here, so Pending holds nothing
                    // back.
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Reports success without sending paid products through ProcessPurchase; an Apple
                // restore replays them there.
                callback(true);
            }

            public string GetTransactionReceiptForProduct(Product product)
            {
                return product.receipt;
            }
        }
    }
}
