// Stand-in for Unity IAP's CrossPlatformValidator (UnityEngine.Purchasing.Security): accepts only receipts the stand-in store issued for this app.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// Ignores both keys and checks no signature, unlike Unity IAP; beyond the Store and bundleId
    /// checks it needs product and transaction ids, and returns one receipt with no purchase data.
    /// </summary>
    public class CrossPlatformValidator
    {
        private readonly string _appBundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            _appBundleId = appBundleId;
        }

        /// <summary>The purchase in the receipt; throws IAPSecurityException unless its Store is the stand-in store and its bundleId this app's.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string store;
            string transactionId;
            string productId;
            string bundleId;
            try
            {
                JObject receipt = JObject.Parse(unityIAPReceipt);
                store = (string)receipt["Store"];
                transactionId = (string)receipt["TransactionID"];
                JObject payload = JObject.Parse((string)receipt["Payload"]);
                productId = (string)payload["productId"];
                bundleId = (string)payload["bundleId"];
            }
            catch (Exception e)
            {
                throw new IAPSecurityException("Unreadable receipt: " + e.Message);
            }

            if (store != StandInStore.StoreName)
            {
                throw new IAPSecurityException("Receipt from an unknown store: " + store);
            }
            if (string.IsNullOrEmpty(bundleId) || bundleId != _appBundleId)
            {
                throw new IAPSecurityException("Receipt for another app: " + bundleId);
            }
            if (string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(transactionId))
            {
                throw new IAPSecurityException("Receipt without a product or transaction");
            }
            return new IPurchaseReceipt[] { new Receipt() };
        }

        private sealed class Receipt : IPurchaseReceipt
        {
        }
    }
}
