// Stands in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and SubscriptionManager: only a
// receipt the stand-in store issued passes; the keys the validator is given are not used.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string transactionID { get; internal set; }
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public int purchaseState { get; internal set; }
        public string purchaseToken { get; internal set; }
    }

    public class UnityChannelReceipt : IPurchaseReceipt
    {
        public string transactionID { get; internal set; }
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string transactionID { get; internal set; }
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string originalTransactionIdentifier { get; internal set; }
        public DateTime subscriptionExpirationDate { get; internal set; }
        public DateTime cancellationDate { get; internal set; }
        public int quantity { get; internal set; }
        public int productType { get; internal set; }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys and bundle id are ignored in this stub, and Validate accepts only a receipt
        /// string that StandInStore issued. Unity IAP's validator instead checks the receipt's
        /// signature against the Google key or Apple certificate it was given, and checks the
        /// bundle id.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, byte[] unityChannelPublicKey, string appBundleId) { }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (unityIAPReceipt == null || !StandInStore.IssuedReceipts.Contains(unityIAPReceipt))
                throw new IAPSecurityException("receipt was not issued by the store");
            var purchase = StoreReceipt.Purchase(unityIAPReceipt);
            return new IPurchaseReceipt[] { new GooglePlayReceipt {
                transactionID = (string)purchase["orderId"], productID = (string)purchase["productId"],
                purchaseDate = StoreReceipt.Date(purchase, "purchaseTime"), purchaseState = Convert.ToInt32(purchase["purchaseState"]),
                purchaseToken = (string)purchase["purchaseToken"] } };
        }
    }
}

namespace UnityEngine.Purchasing
{
    static class StoreReceipt
    {
        internal static Dictionary<string, object> Purchase(string receipt)
        {
            var wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
            var payload = (Dictionary<string, object>)MiniJson.JsonDecode((string)wrapper["Payload"]);
            return (Dictionary<string, object>)MiniJson.JsonDecode((string)payload["json"]);
        }

        internal static DateTime Date(Dictionary<string, object> purchase, string key)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(purchase[key])).UtcDateTime;
        }
    }

    public class SubscriptionManager
    {
        readonly Product _product;

        public SubscriptionManager(Product product, string introPriceJson)
        {
            _product = product;
        }

        public SubscriptionInfo getSubscriptionInfo()
        {
            var purchase = StoreReceipt.Purchase(_product.receipt);
            return new SubscriptionInfo(_product.definition.storeSpecificId, StoreReceipt.Date(purchase, "purchaseTime"), StoreReceipt.Date(purchase, "expiryTime"));
        }
    }

    public class SubscriptionInfo
    {
        readonly string _productId;
        readonly DateTime _purchaseDate, _expireDate;

        internal SubscriptionInfo(string productId, DateTime purchaseDate, DateTime expireDate)
        {
            _productId = productId;
            _purchaseDate = purchaseDate;
            _expireDate = expireDate;
        }

        public string getProductId() => _productId;
        public DateTime getPurchaseDate() => _purchaseDate;
        public DateTime getExpireDate() => _expireDate;
        public Result isSubscribed() => DateTime.UtcNow < _expireDate ? Result.True : Result.False;
        public Result isExpired() => DateTime.UtcNow < _expireDate ? Result.False : Result.True;
        /// <summary>
        /// Cancellation, free trial and auto-renewal always read False in this stub, whereas Unity
        /// IAP reads them from the receipt's data.
        /// </summary>
        public Result isCancelled() => Result.False;
        public Result isFreeTrial() => Result.False;
        public Result isAutoRenewing() => Result.False;
        public TimeSpan getRemainingTime() => _expireDate > DateTime.UtcNow ? _expireDate - DateTime.UtcNow : TimeSpan.Zero;
        public Result isIntroductoryPricePeriod() => Result.False;
        public string getIntroductoryPrice() => "not available";
        public TimeSpan getIntroductoryPricePeriod() => TimeSpan.Zero;
        public long getIntroductoryPricePeriodCycles() => 0;
    }
}
