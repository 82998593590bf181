// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): a Google Play
// receipt passes only when the stand-in store issued it (its signature is the stand-in store's,
// see StandInStore), for a paid purchase and for this app; any other receipt is refused.
using System;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message)
            : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        internal GooglePlayReceipt(string productID, string transactionID, DateTime purchaseDate, int purchaseState, string purchaseToken)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.purchaseDate = purchaseDate;
            this.purchaseState = purchaseState;
            this.purchaseToken = purchaseToken;
        }

        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
        public int purchaseState { get; private set; }
        public string purchaseToken { get; private set; }
    }

    public class UnityChannelReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public DateTime purchaseDate { get; private set; }
        public string transactionID { get; private set; }
        public string originalTransactionIdentifier { get; private set; }
        public DateTime subscriptionExpirationDate { get; private set; }
        public DateTime cancellationDate { get; private set; }
        public int quantity { get; private set; }
    }

    public class CrossPlatformValidator
    {
        private readonly string _appBundleId;

        // The store keys are not used: the stand-in store signs with its own key.
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId)
        {
            _appBundleId = appBundleId;
        }

        // The receipt is Unity IAP's {"Store", "TransactionID", "Payload"}; a Google Play payload
        // holds the purchase "json" and its base64 "signature".
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            JObject receipt = JObject.Parse(unityIAPReceipt);
            string store = (string)receipt["Store"];
            if (store != GooglePlay.Name)
            {
                // Every refusal here throws IAPSecurityException itself, unlike Unity IAP, which
                // throws its subclasses (such as StoreNotSupportedException,
                // InvalidSignatureException or InvalidBundleIdException), so a catch written for
                // one of those subclasses never fires against this stub; only a catch for
                // IAPSecurityException does.
                throw new IAPSecurityException("Cannot validate a receipt of store " + store);
            }
            JObject payload = JObject.Parse((string)receipt["Payload"]);
            string json = (string)payload["json"];
            if (json == null || (string)payload["signature"] != StandInStore.Sign(json))
            {
                throw new IAPSecurityException("Receipt signature is not valid");
            }
            JObject purchase = JObject.Parse(json);
            if ((string)purchase["packageName"] != _appBundleId)
            {
                throw new IAPSecurityException("Receipt is for another app");
            }
            if ((int?)purchase["purchaseState"] != 0)
            {
                throw new IAPSecurityException("Receipt is not for a paid purchase");
            }
            return new IPurchaseReceipt[]
            {
                new GooglePlayReceipt((string)purchase["productId"], (string)purchase["orderId"],
                    DateTimeOffset.FromUnixTimeMilliseconds((long)purchase["purchaseTime"]).UtcDateTime,
                    (int?)purchase["purchaseState"] ?? 0, (string)purchase["purchaseToken"])
            };
        }
    }
}
