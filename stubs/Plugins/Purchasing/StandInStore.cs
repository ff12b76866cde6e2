// Not a Unity IAP type: the store behind the Unity IAP stand-in. It answers unpaid: a purchase goes through only for a product a test paid for.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        /// <summary>The store name in every receipt this store issues.</summary>
        public const string StoreName = "StandInStore";

        private static readonly Dictionary<string, int> Payments = new Dictionary<string, int>();

        /// <summary>
        /// Tests only: the player pays for one purchase of productId. A consumable payment is used
        /// up by one purchase; a non-consumable stays owned and is replayed by a restore.
        /// </summary>
        public static void PayForTest(string productId)
        {
            int count;
            Payments.TryGetValue(productId, out count);
            Payments[productId] = count + 1;
        }

        /// <summary>Tests only: forgets every payment.</summary>
        public static void ClearForTest()
        {
            Payments.Clear();
        }

        internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                products.Add(new Product(definition, new ProductMetadata("$0.99", definition.id)));
            }
            Controller controller = new Controller(listener, new ProductCollection(products));
            EngineHost.NextFrame(() => listener.OnInitialized(controller, controller));
        }

        /// <summary>A receipt in Unity IAP's shape: Store, TransactionID and a Payload naming the product and the app.</summary>
        private static string Receipt(string productId)
        {
            JObject payload = new JObject();
            payload["productId"] = productId;
            payload["bundleId"] = Application.bundleIdentifier;
            JObject receipt = new JObject();
            receipt["Store"] = StoreName;
            receipt["TransactionID"] = Guid.NewGuid().ToString();
            receipt["Payload"] = payload.ToString(Formatting.None);
            return receipt.ToString(Formatting.None);
        }

        private static bool IsPaid(string productId)
        {
            int count;
            return Payments.TryGetValue(productId, out count) && count > 0;
        }

        private sealed class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener _listener;

            internal Controller(IStoreListener listener, ProductCollection products)
            {
                _listener = listener;
                this.products = products;
            }

            public ProductCollection products { get; private set; }

            /// <summary>A frame later: ProcessPurchase with a receipt if a test paid for it, else OnPurchaseFailed (UserCancelled).</summary>
            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null)
                {
                    Debug.LogError("Unable to purchase unknown product " + productId);
                    return;
                }

                EngineHost.NextFrame(() =>
                {
                    if (!IsPaid(productId))
                    {
                        _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                        return;
                    }
                    if (product.definition.type == ProductType.Consumable)
                    {
                        Payments[productId]--;
                    }
                    product.receipt = Receipt(productId);
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                });
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            /// <summary>A frame later: ProcessPurchase for each non-consumable a test paid for, then callback(true).</summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                EngineHost.NextFrame(() =>
                {
                    foreach (Product product in products.All)
                    {
                        if (product.definition.type == ProductType.NonConsumable && IsPaid(product.definition.id))
                        {
                            product.receipt = Receipt(product.definition.id);
                            _listener.ProcessPurchase(new PurchaseEventArgs(product));
                        }
                    }
                    if (callback != null)
                    {
                        callback(true);
                    }
                });
            }
        }
    }
}
