/*
 * Tracks one store purchase through its verification states. The constructor copies the product's
 * identifiers, price and currency, and CompleteTransaction takes its transaction ID and receipt.
 * VerifyTransaction marks it Verifying, and the remaining Verify methods record the outcome as
 * Verified, VerifyFailed or VerifyUnknown.
 */
using UnityEngine.Purchasing;

namespace GamePurchasing
{
    public enum IAPStatus
    {
        None,
        Verifying,
        Verified,
        VerifyFailed,
        VerifyUnknown,
    }

    /// <summary>
    /// One store transaction from purchase until the server has checked its receipt.
    /// </summary>
    public class IAPData
    {
        public string storeProductID;
        public string productId;
        public ProductType productType;
        public decimal price;
        public string currency;
        public string transactionID;
        public string receipt;
        public Result isFreeTrial = Result.False;
        /// <summary>
        /// Set only by VerifyTransaction for subscriptions; other product types keep 0 here and
        /// Result.False in isFreeTrial.
        /// </summary>
        public double expireTime;
        public IAPStatus status = IAPStatus.None;

        public IAPData(Product product)
        {
            storeProductID = product.definition.storeSpecificId;
            productId = product.definition.id;
            productType = product.definition.type;
            price = product.metadata.localizedPrice;
            currency = product.metadata.isoCurrencyCode;
            // A product with no transaction ID yet gets an empty string rather than null.
            transactionID = product.transactionID ?? string.Empty;
        }

        public void CompleteTransaction(Product product)
        {
            // Overwrites the constructor's value, which may have been empty at that point.
            transactionID = product.transactionID;
            receipt = product.receipt;
        }

        /// <summary>
        /// A subscription takes its expiry and trial state from the store receipt.
        /// </summary>
        public void VerifyTransaction(Product product)
        {
            status = IAPStatus.Verifying;
            if (productType == ProductType.Subscription)
            {
                // The receipt is read from the product passed here, so CompleteTransaction's
                // stored receipt is not what this uses.
                SubscriptionInfo info = new SubscriptionManager(product, null).getSubscriptionInfo();
                expireTime = info.getExpireDate().greenwichTimestamp();
                isFreeTrial = info.isFreeTrial();
            }
        }

        public void VerifySuccess()
        {
            status = IAPStatus.Verified;
        }

        public void VerifyFailed()
        {
            status = IAPStatus.VerifyFailed;
        }

        public void VerifyUnkown()
        {
            status = IAPStatus.VerifyUnknown;
        }
    }
}
