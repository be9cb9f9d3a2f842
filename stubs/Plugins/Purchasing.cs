// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that knows the configured
// products but no prices, and answers every purchase as unpaid (cancelled). Every answer comes
// on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    // A store module handed to ConfigurationBuilder.Instance.
    public interface IPurchasingModule
    {
    }

    // Store-specific settings reached through ConfigurationBuilder.Configure<T>().
    public interface IStoreConfiguration
    {
    }

    // Store-specific features reached through IExtensionProvider.GetExtension<T>().
    public interface IStoreExtension
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum FakeStoreUIMode
    {
        Default,
        StandardUser,
        DeveloperUser
    }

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
        /// <summary>
        /// Only one reason here; Unity IAP also defines others, such as PaymentDeclined and
        /// ProductUnavailable, which this stub never gives.
        /// </summary>
        UserCancelled
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static StandardPurchasingModule instance;

        /// <summary>
        /// Never read by this stub; in Unity IAP it picks the fake store's dialogs in the editor.
        /// </summary>
        public FakeStoreUIMode useFakeStoreUIMode;

        public static StandardPurchasingModule Instance()
        {
            if (instance == null)
            {
                instance = new StandardPurchasingModule();
            }
            return instance;
        }
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    // Store-specific product IDs: { id, storeName, storeName... }; the stand-in needs none.
    public class IDs : IEnumerable
    {
        public void Add(string id, params string[] stores)
        {
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new string[0].GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public readonly string id;

        public ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string localizedPriceString;
        public string localizedTitle;
        public string localizedDescription;
        public string isoCurrencyCode;
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;
        public bool availableToPurchase;

        public string receipt = string.Empty;

        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public readonly Product[] all;

        public ProductCollection(Product[] all)
        {
            this.all = all;
        }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    // Collects the products (and store settings) before UnityPurchasing.Initialize.
    public class ConfigurationBuilder
    {
        private readonly StoreConfiguration configuration = new StoreConfiguration();

        public readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The module is ignored here, while Unity IAP builds on the module's store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(object)configuration;
        }

        /// <summary>
        /// type and storeIDs are dropped: every product is kept by id alone and treated the same
        /// way.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }

        // Settings of every store the stand-in pretends to be.
        private class StoreConfiguration : IGooglePlayConfiguration
        {
            public void SetPublicKey(string key)
            {
                // The stand-in checks no receipts.
            }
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
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            // Always succeeds on the next frame with every added product; OnInitializeFailed is
            // never called, while Unity IAP calls it when the store cannot be reached or offers no
            // products.
            Engine.NextFrame(() => listener.OnInitialized(store, store));
        }

        // The local store: controller and extension provider at once.
        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; }

            public Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                var all = new Product[definitions.Count];
                for (int i = 0; i < all.Length; i++)
                {
                    // The stand-in knows no prices.
                    var metadata = new ProductMetadata
                    {
                        localizedPrice = 0m,
                        localizedPriceString = "0",
                        localizedTitle = definitions[i].id,
                        localizedDescription = "",
                        isoCurrencyCode = ""
                    };
                    all[i] = new Product(definitions[i], metadata) { availableToPurchase = true };
                }
                products = new ProductCollection(all);
            }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("[IAP] purchase " + product.definition.id + " (unpaid)");
                // ProcessPurchase is never called, so no purchase completes.
                Engine.NextFrame(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            public void RegisterPurchaseDeferredListener(Action<Product> callback)
            {
                // The stand-in never defers a purchase.
            }

            /// <summary>
            /// Reports success on the next frame every time.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                // Nothing to restore.
                Engine.NextFrame(() => callback(true));
            }
        }
    }
}
