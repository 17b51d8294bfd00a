/*
 * Sets up Unity IAP from the shop's product configs and tracks each purchase in progress as an
 * IAPData entry, keyed by store product ID, from the start of the purchase until the game server
 * has verified it. Purchases must go through Initialize and then OnInitialized before
 * PurchaseProduct can work, because the store controller only exists after that callback.
 * ProcessPurchase updates the entry and returns Pending. iPhone receipts go straight to the
 * server, while Google Play receipts are first checked locally with CrossPlatformValidator. The
 * validation handlers set the final status, and RemoveTransaction then confirms the store
 * transaction and drops the entry. Progress is broadcast through NotificationCenter events such as
 * NetworkLoading, PurchaseResult and UpdateSubscriptionExpireTime, and some error paths open a
 * prefilled Android support mail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using GameHTTP;
using GameLib.NotificationCenter;
using GameSDK;
using UnityEngine.Purchasing.Security;
using UnityEngine.Purchasing.Extension;

namespace GamePurchasing
{
    public class IAPManager : SingletonData<IAPManager>, IStoreListener
    {
        /// <summary>
        /// Module name passed to both validation HTTP requests; the action name ("iosIapValidating"
        /// or "googleIapValidating") selects the server-side check.
        /// </summary>
        const string WebSocketModulePay = "Pay";
        /// <summary>
        /// Only Apple receipts whose productID equals this value are counted when a refreshed
        /// receipt is scanned for the latest subscription expiry in OnRefreshAppReceiptSuccess.
        /// </summary>
        private const string SubscriptionProductId = "com.brinefen.mergefood.goldmembership";

        /// <summary>
        /// Assigned only in OnInitialized. Until then GetProducts and GetProduct return null, and
        /// PurchaseProduct returns false.
        /// </summary>
        private IStoreController _controller;
        /// <summary>
        /// Fetched from the extension provider in OnInitialized. SetApplicationUserName and
        /// RestorePurchasedProducts check it for null, but OnInitialized and
        /// getSubscriptionInfoByProduct call it directly.
        /// </summary>
        private IAppleExtensions m_AppleExtensions;
        private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;

        /// <summary>
        /// Cached once in OnInit. ProcessPurchase uses it to choose the Google validation path when
        /// the platform is not iPhone.
        /// </summary>
        private bool m_IsGooglePlayStoreSelected;

        /// <summary>
        /// Created in Initialize from the tangle data and the bundle identifier. It checks Google
        /// Play receipts in ProcessPurchase and refreshed Apple receipts in
        /// OnRefreshAppReceiptSuccess.
        /// </summary>
        private CrossPlatformValidator validator;
        /// <summary>
        /// Purchases in flight. AddTransaction reuses an entry with the same store product ID, so
        /// there is at most one entry per product. Entries leave the list through RemoveTransaction
        /// (final status) or OnPurchaseFailed.
        /// </summary>
        private List<IAPData> _iapDatas;

        /// <summary>
        /// Passes ShopDataHandler's product config list to Initialize. The outcome arrives later
        /// through OnInitialized or OnInitializeFailed.
        /// </summary>
        public static void InitIap()
        {
            IAPManager iapManager = IAPManager.Instance;
            Debug.Log("iapManager init" + iapManager.ToString());
            iapManager.Initialize(DataHandler<ShopDataHandler>.Instance.IAPProductConfigs);
        }

        /// <summary>
        /// True only for an Android player whose purchasing module has Google Play as its selected
        /// store; false in the editor, on iOS, and for other Android stores.
        /// </summary>
        public static bool IsGooglePlayStoreSelected()
        {
            StandardPurchasingModule module = StandardPurchasingModule.Instance();
            return (Application.platform == RuntimePlatform.Android && module.appStore == AppStore.GooglePlay);
        }

        /// <summary>
        /// Linear scan that returns the first entry whose storeProductID equals the argument, or
        /// null. PurchaseProduct uses it to refuse a second purchase of the same product, and
        /// AddTransaction uses it to reuse an entry.
        /// </summary>
        private IAPData GetIAPDataByStoreProductID(string storeProductID)
        {
            IAPData iapData = null;
            for (int i = 0; i < _iapDatas.Count; i++)
            {
                IAPData tmpData = _iapDatas[i];
                if (tmpData.storeProductID.Equals(storeProductID))
                {
                    iapData = tmpData;
                    break;
                }
            }
            return iapData;
        }

        /// <summary>
        /// Same scan, matching on transactionID. The validation handlers read the transactionId
        /// sent in their request parameters and use this to find the entry again.
        /// </summary>
        private IAPData GetIAPDataByTransactionID(string transactionID)
        {
            IAPData iapData = null;
            for (int i = 0; i < _iapDatas.Count; i++)
            {
                IAPData tmpData = _iapDatas[i];
                if (tmpData.transactionID.Equals(transactionID))
                {
                    iapData = tmpData;
                    break;
                }
            }
            return iapData;
        }

        /// <summary>
        /// Returns null, not an empty array, while the store is not initialized.
        /// </summary>
        public Product[] GetProducts()
        {
            if (_controller == null)
            {
                return null;
            }
            return _controller.products.all;
        }

        /// <summary>
        /// Looks up by store-specific ID, which is the configured productIdentifier, not by the
        /// numeric productId registered as the generic ID in Initialize.
        /// </summary>
        public Product GetProduct(string storeProductID)
        {
            if (_controller == null)
            {
                return null;
            }
            return _controller.products.WithStoreSpecificID(storeProductID);
        }

        /// <summary>
        /// Creates the empty transaction list that every lookup and add/remove helper iterates, and
        /// records whether Google Play is the active store.
        /// </summary>
        protected override void OnInit()
        {
            Debug.Log("IAPManager OnInit");
            _iapDatas = new List<IAPData>();
            m_IsGooglePlayStoreSelected = IsGooglePlayStoreSelected();
        }

        /// <summary>
        /// Each config dictionary supplies productId (int, default 0), productIdentifier (default
        /// null) and productType (int cast to ProductType, default 0). For example, productId 12
        /// with identifier "abc" registers generic ID "12", mapped to "abc" on both the Apple and
        /// Google Play stores.
        /// </summary>
        public void Initialize(List<Dictionary<string, object>> products)
        {
            var module = StandardPurchasingModule.Instance();
            var builder = ConfigurationBuilder.Instance(module);

            var bundleId = Application.identifier;

            // Tangle data and bundle identifier are the inputs the validator uses to accept or
            // reject a receipt locally; a receipt it rejects makes Validate throw
            // IAPSecurityException.
            validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
                UnityChannelTangle.Data(), bundleId);

            Debug.Log("Request items:");
            for (int i = 0; i < products.Count; i++)
            {
                var data = products[i];
                int productId = DictionaryConvert.intValue(data, "productId", 0);
                string productIdentifier = DictionaryConvert.stringValue(data, "productIdentifier", null);
                // The raw integer is cast without a range check, so the config's number must match
                // a ProductType value.
                ProductType productType = (ProductType)DictionaryConvert.intValue(data, "productType", 0);
                builder.AddProduct(productId.toString(), productType, new IDs
                {
                    { productIdentifier, AppleAppStore.Name },
                    { productIdentifier, GooglePlay.Name }
                });
                Debug.Log("productId: " + productId + ", productIdentifier: " + productIdentifier + " productType: " + productType);
            }
            // Asynchronous. Unity IAP replies through OnInitialized or OnInitializeFailed on this
            // listener, and may then call ProcessPurchase for transactions left unfinished
            // earlier.
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// Stores the controller and both store extensions, posts PurchaseInitialized, registers
        /// the deferred-purchase callback, then logs every purchasable product and posts the expiry
        /// of each one for which getSubscriptionInfoByProduct returns data.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _controller = controller;
            m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
            m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();

            InitUI(controller.products.all);
            m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

            // Fetched once here and passed to every getSubscriptionInfoByProduct call in the loop,
            // so the method does not fetch it again per product.
            Dictionary<string, string> introductory_info_dict = m_AppleExtensions.GetIntroductoryPriceDictionary();
            Debug.Log("Available items:");
            foreach (var item in controller.products.all)
            {
                if (item.availableToPurchase)
                {
                    string str = string.Join(" - ", new[]{
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt
                    });
                    Debug.Log(str);

                    // check expire time
                    SubscriptionInfo info = getSubscriptionInfoByProduct(item, introductory_info_dict);
                    if (info != null)
                    {
                        // The expiry is converted with greenwichTimestamp, so listeners receive a
                        // timestamp rather than a DateTime; OnRefreshAppReceiptSuccess posts the
                        // same event in the same form.
                        NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, info.getExpireDate().greenwichTimestamp());
                    }
                }
            }
        }

        /// <summary>
        /// Returns null unless the product has a receipt, is a Subscription, and passes the receipt
        /// check. Otherwise it builds a SubscriptionManager from the product and any
        /// introductory-price JSON stored under its store-specific ID, logs every field, and
        /// returns the info. When no dictionary is passed in, it fetches one from the Apple
        /// extensions.
        /// </summary>
        public SubscriptionInfo getSubscriptionInfoByProduct(Product item, Dictionary<string, string> introductory_info_dict = null)
        {
            if (item.receipt == null)
            {
                Debug.Log("the product should have a valid receipt");
                return null;
            }

            if (item.definition.type != ProductType.Subscription)
            {
                Debug.Log("the product is not a subscription product");
                return null;
            }

            //The product should have a valid receipt and auto-renew information for SubscriptionManager to work properly.
            if (!checkIfProductIsAvailableForSubscriptionManager(item.receipt))
            {
                Debug.Log("This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");
                return null;
            }

            if (introductory_info_dict == null)
            {
                introductory_info_dict = m_AppleExtensions.GetIntroductoryPriceDictionary();
            }
            // intro_json stays null when the dictionary is missing or has no entry for this
            // product's store-specific ID; that null is passed to SubscriptionManager as is.
            string intro_json = (introductory_info_dict == null || !introductory_info_dict.ContainsKey(item.definition.storeSpecificId)) ? null : introductory_info_dict[item.definition.storeSpecificId];
            SubscriptionManager p = new SubscriptionManager(item, intro_json);
            SubscriptionInfo info = p.getSubscriptionInfo();
            // log the result
            Debug.Log("product id is: " + info.getProductId());
            Debug.Log("purchase date is: " + info.getPurchaseDate());
            Debug.Log("subscription next billing date is: " + info.getExpireDate());
            Debug.Log("is subscribed? " + info.isSubscribed().ToString());
            Debug.Log("is expired? " + info.isExpired().ToString());
            Debug.Log("is cancelled? " + info.isCancelled());
            Debug.Log("product is in free trial peroid? " + info.isFreeTrial());
            Debug.Log("product is auto renewing? " + info.isAutoRenewing());
            Debug.Log("subscription remaining valid time until next billing date is: " + info.getRemainingTime());
            Debug.Log("is this product in introductory price period? " + info.isIntroductoryPricePeriod());
            Debug.Log("the product introductory localized price is: " + info.getIntroductoryPrice());
            Debug.Log("the product introductory price period is: " + info.getIntroductoryPricePeriod());
            Debug.Log("the number of product introductory price period cycles is: " + info.getIntroductoryPricePeriodCycles());

            return info;
        }

        /// <summary>
        /// Check if the product is available for SubscriptionManager
        /// </summary>
        /// <param name="receipt"></param>
        /// <returns></returns>
        private bool checkIfProductIsAvailableForSubscriptionManager(string receipt)
        {
            // The receipt is a JSON wrapper whose Store field names the store and whose Payload
            // field holds the store's own receipt data.
            var receipt_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
            if (!receipt_wrapper.ContainsKey("Store") || !receipt_wrapper.ContainsKey("Payload"))
            {
                Debug.Log("The product receipt does not contain enough information");
                return false;
            }
            var store = (string)receipt_wrapper["Store"];
            var payload = (string)receipt_wrapper["Payload"];

            // A null Payload makes the receipt unusable, so the method returns false.
            if (payload != null)
            {
                switch (store)
                {
                    // The Google payload is decoded three levels deep: the Payload JSON, then its
                    // "json" field (the purchase JSON), then that object's developerPayload. The
                    // receipt is accepted only if the innermost object has both is_free_trial and
                    // has_introductory_price_trial.
                    case GooglePlay.Name:
                        {
                            var payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
                            if (!payload_wrapper.ContainsKey("json"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
                                return false;
                            }
                            var original_json_payload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode((string)payload_wrapper["json"]);
                            if (original_json_payload_wrapper == null || !original_json_payload_wrapper.ContainsKey("developerPayload"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
                                return false;
                            }
                            var developerPayloadJSON = (string)original_json_payload_wrapper["developerPayload"];
                            var developerPayload_wrapper = (Dictionary<string, object>)MiniJson.JsonDecode(developerPayloadJSON);
                            if (developerPayload_wrapper == null || !developerPayload_wrapper.ContainsKey("is_free_trial") || !developerPayload_wrapper.ContainsKey("has_introductory_price_trial"))
                            {
                                Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
                                return false;
                            }
                            return true;
                        }
                    // Receipts from these stores are accepted without inspecting the payload.
                    case AppleAppStore.Name:
                    case AmazonApps.Name:
                    case MacAppStore.Name:
                        {
                            return true;
                        }
                    // Any other store name is rejected.
                    default:
                        {
                            return false;
                        }

                }
            }
            return false;
        }

        /// <summary>
        /// Only posts PurchaseInitialized with no sender or payload, telling listeners the store is
        /// ready and products can be queried.
        /// </summary>
        private void InitUI(IEnumerable<Product> items)
        {
            NotificationCenter.Default.Post("PurchaseInitialized", null, null);
        }

        /// <summary>
        /// Before OnInitialized has set the Apple extensions, this call does nothing.
        /// </summary>
        public void SetApplicationUserName(string userId)
        {
            if (m_AppleExtensions != null)
            {
                m_AppleExtensions.SetApplicationUsername(userId);
            }
        }

        /// <summary>
        /// True on Apple platforms and Windows Store players, false on Android and everything else;
        /// callers use it to decide whether to offer a restore action.
        /// </summary>
        public bool NeedRestoreButton()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer
                || Application.platform == RuntimePlatform.OSXPlayer
                || Application.platform == RuntimePlatform.tvOS
                || Application.platform == RuntimePlatform.WSAPlayerX86
                || Application.platform == RuntimePlatform.WSAPlayerX64
                || Application.platform == RuntimePlatform.WSAPlayerARM;
        }

        /// <summary>
        /// Returns false if an entry for this store product already exists, if the product is
        /// unknown, or if the store is not initialized. Otherwise it records an entry, starts the
        /// store purchase, shows the loading indicator and returns true. True only means the
        /// purchase was started; the outcome arrives through ProcessPurchase or OnPurchaseFailed.
        /// </summary>
        public bool PurchaseProduct(string storeProductID)
        {
            IAPData iapData = GetIAPDataByStoreProductID(storeProductID);
            if (iapData != null)
            {
                return false;
            }
            Debug.LogFormat("GetIAPDataByStoreProductID {0}", storeProductID);
            var product = GetProduct(storeProductID);
            if (product == null || _controller == null)
            {
                return false;
            }
            // The entry is created before InitiatePurchase, so ProcessPurchase finds and reuses it
            // through AddTransaction instead of creating a second one.
            iapData = AddTransaction(product);

            _controller.InitiatePurchase(product);
            NotificationCenter.Default.Post("NetworkLoading", null, true);
            return true;
        }

        /// <summary>
        /// Called by Unity IAP for new purchases and for purchases left unfinished earlier. It
        /// returns Pending in every path except a failed local receipt check; a pending transaction
        /// is closed later by ConfirmPendingPurchase in RemoveTransaction after the server answers.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            Debug.Log("Purchase OK: " + e.purchasedProduct.definition.storeSpecificId);
            Debug.Log("Receipt: " + e.purchasedProduct.receipt);

            // A purchase delivered at startup without a prior PurchaseProduct call gets a fresh
            // entry here.
            IAPData iapData = AddTransaction(e.purchasedProduct);
            if (iapData == null)
            {
                return PurchaseProcessingResult.Pending;
            }

            // If the same product's receipt is already being verified, this repeated callback is
            // left pending so the receipt is not sent to the server a second time.
            if (iapData.status == IAPStatus.Verifying)
            {
                return PurchaseProcessingResult.Pending;
            }

            // These two calls run before the user-data check below, so the entry is updated from
            // the purchased product even when the method then returns Pending.
            iapData.CompleteTransaction(e.purchasedProduct);
            iapData.VerifyTransaction(e.purchasedProduct);

            // The validation requests send the user's ID, so without loaded user data nothing is
            // sent and the transaction stays pending in the store.
            if (DataHandler<UserBaseDataHandler>.Instance.IsNullData)
            {
                return PurchaseProcessingResult.Pending;
            }

            // iPhone receipts go directly to the server. On Google Play the receipt is validated
            // locally first. Any other platform falls through to Pending with no request sent.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                AppleIAPValidating(iapData);
            }
            else if (m_IsGooglePlayStoreSelected)
            {
                try
                {
                    // On Google Play, result has a single product ID.
                    // On Apple stores, receipts contain multiple products.
                    IPurchaseReceipt[] result = validator.Validate(e.purchasedProduct.receipt);
                    // For informational purposes, we list the receipt(s)
                    Debug.Log("Receipt is valid. Contents:");
                    foreach (IPurchaseReceipt productReceipt in result)
                    {
                        Debug.Log(productReceipt.productID);
                        Debug.Log(productReceipt.purchaseDate);
                        Debug.Log(productReceipt.transactionID);

                        GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                        if (null != google)
                        {
                            Debug.Log(google.purchaseState);
                            Debug.Log(google.purchaseToken);
                        }

                        UnityChannelReceipt unity = productReceipt as UnityChannelReceipt;
                        if (null != unity)
                        {
                            Debug.Log(unity.productID);
                            Debug.Log(unity.purchaseDate);
                            Debug.Log(unity.transactionID);
                        }

                        AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                        if (null != apple)
                        {
                            Debug.Log(apple.originalTransactionIdentifier);
                            Debug.Log(apple.subscriptionExpirationDate);
                            Debug.Log(apple.cancellationDate);
                            Debug.Log(apple.quantity);
                        }
                    }

                    // Server verification is started only after the local check passes; the store
                    // transaction stays Pending until GoogleIAPValidatingHandler runs.
                    GoogleIAPValidating(iapData);
                    return PurchaseProcessingResult.Pending;
                }
                catch (IAPSecurityException ex)
                {
                    Debug.Log("Invalid receipt, not unlocking content. " + ex);
                    // Marked failed so RemoveTransaction drops the entry; returning Complete is
                    // what closes the store transaction.
                    iapData.VerifyFailed();
                    // RemoveTransaction acts only on Verified or VerifyFailed status, so it
                    // depends on VerifyFailed being set first.
                    RemoveTransaction(iapData);
                    NotificationCenter.Default.Post("NetworkLoading", null, false);
                    return PurchaseProcessingResult.Complete;
                }
            }
            // Reached on iPhone after the request is sent, and on platforms that are neither
            // iPhone nor Google Play; in both cases the entry stays in the list.
            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// Acts only once the Apple extensions exist. It refreshes the app receipt and shows the
        /// loading indicator, and both refresh callbacks hide it again.
        /// </summary>
        public void RestorePurchasedProducts(Action<bool> callback)
        {
            if (m_AppleExtensions != null)
            {
                m_AppleExtensions.RefreshAppReceipt(OnRefreshAppReceiptSuccess, OnRefreshAppReceiptFailed);
                NotificationCenter.Default.Post("NetworkLoading", null, true);
            }
        }

        /// <summary>
        /// Wraps the raw refreshed receipt in the same Store/Payload JSON shape that
        /// ProcessPurchase receives, validates it, and keeps the latest subscriptionExpirationDate
        /// among Apple receipts for the subscription product. For example, with two such receipts,
        /// the one expiring later is the one posted.
        /// </summary>
        void OnRefreshAppReceiptSuccess(string receipt)
        {
            Debug.Log("OnRefreshAppReceiptSuccess result: " + receipt);
            try
            {
                var niceDict = new Dictionary<string, object> {
                        { "Store", AppleAppStore.Name},
                        { "Payload", receipt}
                    };

                // Apple receipts can hold several in-app purchases, so the result array may
                // contain many entries, not just one.
                IPurchaseReceipt[] result = validator.Validate(JsonParse.SerializeObject(niceDict));

                // For informational purposes, we list the receipt(s)
                Debug.Log("Receipt is valid. Contents:");
                DateTime maxSubExpireDate = DateTime.MinValue;
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    Debug.LogFormat("productReceipt:productID:{0}, purchaseDate:{1}, transactionID:{2}", productReceipt.productID, productReceipt.purchaseDate, productReceipt.transactionID);
                    AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                    if (null != apple && apple.productID == SubscriptionProductId)
                    {
                        Debug.LogFormat("apple.subscriptionExpirationDate:{0}, productType:{1}", apple.subscriptionExpirationDate, apple.productType);
                        if (maxSubExpireDate < apple.subscriptionExpirationDate)
                        {
                            maxSubExpireDate = apple.subscriptionExpirationDate;
                        }
                    }
                }

                // DateTime.MinValue means no subscription receipt was found, and then nothing is
                // posted.
                if (maxSubExpireDate > DateTime.MinValue)
                {
                    Debug.Log("update expire time: " + maxSubExpireDate);
                    NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, maxSubExpireDate.greenwichTimestamp());
                }
            }
            catch (IAPSecurityException ex)
            {
                Debug.Log("Invalid receipt, not unlocking content. " + ex);
            }
            // Runs after both a valid receipt and a caught IAPSecurityException, so the loading
            // indicator is hidden either way.
            NotificationCenter.Default.Post("NetworkLoading", null, false);
        }

        void OnRefreshAppReceiptFailed()
        {
            Debug.LogError("OnRefreshAppReceiptFailed");
            NotificationCenter.Default.Post("NetworkLoading", null, false);
        }

        /// <summary>
        /// Sends the entry's transaction ID, store product ID, price, currency and receipt, and has
        /// the user ID added as a parameter. PopupType None leaves error reporting to
        /// AppleIAPValidatingHandler; userData carries the numeric product ID.
        /// </summary>
        void AppleIAPValidating(IAPData data)
        {
            HTTPRequest req = new HTTPRequest(WebSocketModulePay, "iosIapValidating", AppleIAPValidatingHandler);
            req.SetParams("device", CommonConfig.Device);
            req.SetParams("transactionId", data.transactionID);
            req.SetParams("storeProductId", data.storeProductID);
            req.SetParams("price", data.price);
            req.SetParams("currency", data.currency);
            req.SetParams("receiptData", data.receipt);
            req.PopupType = ErrorPopupType.None;
            req.SetUserIdAsParam = true;
            req.userData = data.productId;
            req.RequestStart();
        }

        /// <summary>
        /// Finds the entry by the transactionId it sent. On a successful reply, server status 0
        /// means VerifySuccess plus tracking, and any other status means VerifyFailed;
        /// RemoveTransaction then confirms and drops the entry. A transport or server error code
        /// leaves the status unknown and opens the feedback mail, and the entry and store
        /// transaction stay pending.
        /// </summary>
        void AppleIAPValidatingHandler(HTTPRequest request, HTTPMessage response)
        {
            string transactionId = request.Params.stringValue("transactionId");
            IAPData iapData = GetIAPDataByTransactionID(transactionId);
            if ((EGameErrorCode)response.ErrorCode == EGameErrorCode.EEC_SUCCESS)
            {
                Dictionary<string, object> data = response.Data.toDictionary();
                int status = data.intValue("status");
                if (status == 0)
                {
                    iapData.VerifySuccess();
                    // Subscriptions are tracked only when the entry is not a free trial; every
                    // other product type is tracked as a plain purchase.
                    if (iapData.productType == ProductType.Subscription)
                    {
                        if (iapData.isFreeTrial == Result.False)
                        {
                            ChannelManager.Instance.TrackingSubscription(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, iapData, DataHandler<FoodDataHandler>.Instance.currentMaxId);
                        }
                    }
                    else
                    {
                        ChannelManager.Instance.TrackingPurchaseEvent(iapData);
                    }
                }
                else
                {
                    iapData.VerifyFailed();
                }
                // Checked after the status update, so an expiry is posted only for a subscription
                // the server has just verified.
                if (iapData.status == IAPStatus.Verified && iapData.productType == ProductType.Subscription)
                {
                    NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, iapData.expireTime);
                }
                RemoveTransaction(iapData);
            }
            else
            {
                // VerifyUnkown is neither Verified nor VerifyFailed, so the entry remains and
                // PurchaseProduct keeps returning false for this product while it exists.
                iapData.VerifyUnkown();
                SendErrorMsg(((EGameErrorCode)response.ErrorCode).toInt(), string.Empty);
            }
            NotificationCenter.Default.Post("NetworkLoading", null, false);
            // A receipt the server refused comes with a successful reply, so it is not passed on.
            if (iapData.status != IAPStatus.VerifyFailed)
            {
                NotificationCenter.Default.Post("PurchaseResult", request, response);
            }
        }

        /// <summary>
        /// Sends the same parameters as AppleIAPValidating, but to the Google action, with
        /// GoogleIAPValidatingHandler as the callback.
        /// </summary>
        void GoogleIAPValidating(IAPData data)
        {
            HTTPRequest req = new HTTPRequest(WebSocketModulePay, "googleIapValidating", GoogleIAPValidatingHandler);
            req.SetParams("device", CommonConfig.Device);
            req.SetParams("transactionId", data.transactionID);
            req.SetParams("storeProductId", data.storeProductID);
            req.SetParams("price", data.price);
            req.SetParams("currency", data.currency);
            req.SetParams("receiptData", data.receipt);
            req.PopupType = ErrorPopupType.None;
            req.SetUserIdAsParam = true;
            req.userData = data.productId;
            req.RequestStart();
        }

        /// <summary>
        /// Unlike the Apple handler, success is judged by the error code alone, with no status
        /// field in the reply. Each path sets Verified or VerifyFailed, so RemoveTransaction always
        /// confirms the store transaction and drops the entry, and PurchaseResult is always posted.
        /// </summary>
        void GoogleIAPValidatingHandler(HTTPRequest request, HTTPMessage response)
        {
            string transactionId = request.Params.stringValue("transactionId");
            IAPData iapData = GetIAPDataByTransactionID(transactionId);
            if ((EGameErrorCode)response.ErrorCode == EGameErrorCode.EEC_SUCCESS)
            {
                iapData.VerifySuccess();
                if (iapData.productType == ProductType.Subscription)
                {
                    // The subscription expiry is posted before the free-trial check, so trial
                    // subscriptions also update the expiry time.
                    NotificationCenter.Default.Post("UpdateSubscriptionExpireTime", null, iapData.expireTime);
                    if (iapData.isFreeTrial == Result.False)
                    {
                        ChannelManager.Instance.TrackingSubscription(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, iapData, DataHandler<FoodDataHandler>.Instance.currentMaxId);
                    }
                }
                else
                {
                    ChannelManager.Instance.TrackingPurchaseEvent(iapData);
                }
            }
            else
            {
                iapData.VerifyFailed();
                SendErrorMsg(((EGameErrorCode)response.ErrorCode).toInt(), string.Empty);
            }
            RemoveTransaction(iapData);
            NotificationCenter.Default.Post("NetworkLoading", null, false);
            NotificationCenter.Default.Post("PurchaseResult", request, response);
        }

        /// <summary>
        /// Returns the existing entry for the product's store-specific ID, or creates one.
        /// PurchaseProduct and ProcessPurchase both go through here, so they share a single entry.
        /// </summary>
        private IAPData AddTransaction(Product product)
        {
            IAPData iapData = GetIAPDataByStoreProductID(product.definition.storeSpecificId);
            if (iapData == null)
            {
                iapData = AddIAPData(product);
            }
            return iapData;
        }

        /// <summary>
        /// Only final statuses close a transaction: ConfirmPendingPurchase tells Unity IAP the
        /// purchase is finished, and then the entry is removed. Any other status leaves both the
        /// store transaction and the entry untouched.
        /// </summary>
        private void RemoveTransaction(IAPData iapData)
        {
            if (iapData.status == IAPStatus.Verified || iapData.status == IAPStatus.VerifyFailed)
            {
                Product product = GetProduct(iapData.storeProductID);
                _controller.ConfirmPendingPurchase(product);
                RemoveIAPData(iapData);
            }
        }

        /// <summary>
        /// Appends without checking for duplicates; AddTransaction does that lookup before calling
        /// here.
        /// </summary>
        private IAPData AddIAPData(Product product)
        {
            IAPData iapData = new IAPData(product);
            _iapDatas.Add(iapData);
            return iapData;
        }

        /// <summary>
        /// The Contains check makes removing an entry that is absent or null a no-op, as happens in
        /// OnPurchaseFailed when no entry was recorded.
        /// </summary>
        private void RemoveIAPData(IAPData iapData)
        {
            if (_iapDatas.Contains(iapData))
            {
                _iapDatas.Remove(iapData);
            }
        }

        /// <summary>
        /// Only logs the reason. No notification is posted, so the controller stays null and
        /// GetProducts keeps returning null.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogWarning("Billing failed to initialize!");
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogWarning("Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    // Ask the user if billing is disabled in device settings.
                    Debug.LogWarning("Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    // Developer configuration error; check product metadata.
                    Debug.LogWarning("No products available for purchase!");
                    break;
            }
        }

        /// <summary>
        /// A user cancellation skips the error log and the feedback mail. Every failure drops the
        /// entry so the product can be bought again, hides the loading indicator, and posts
        /// PurchaseFailed with the product and the reason.
        /// </summary>
        public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
        {
            if (r != PurchaseFailureReason.UserCancelled)
            {
                string message = string.Format("Purchase failed: {0}, Purchase Failure Reason: {1}", item.definition.storeSpecificId, r);
                Debug.LogError(message);
                SendErrorMsg(r.toInt(), string.Empty);
            }
            IAPData iapData = GetIAPDataByStoreProductID(item.definition.storeSpecificId);
            RemoveIAPData(iapData);
            NotificationCenter.Default.Post("NetworkLoading", null, false);
            NotificationCenter.Default.Post("PurchaseFailed", item, r);
        }

        /// <summary>
        /// A deferred purchase is only logged; its entry stays until ProcessPurchase or
        /// OnPurchaseFailed arrives for it.
        /// </summary>
        private void OnDeferred(Product item)
        {
            Debug.Log("Purchase deferred: " + item.definition.storeSpecificId);
        }

        /// <summary>
        /// Builds a localized subject, a message, and a status line holding the user ID, app
        /// version, error text, error code, device model and operating system, falling back to
        /// "unknown" for null device strings, then passes them to SendFeedback. The callers in this
        /// class pass an empty error text.
        /// </summary>
        private void SendErrorMsg(int errorCode, string errorMsg)
        {
            string subject = string.Format("{0} purchase feedback".localized(true), "AppName".localized(true));
            string message = "sorry, purchase met some problem, try it later or contact support@lanbera.com".localized(true);
            string appStatus = string.Format("userId:{0}, version:{1}, errorMsg:{2}, errorCode:{3}, device:{4}, system:{5}".localized(true)
                , DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId
                , Application.version, errorMsg, errorCode, SystemInfo.deviceModel ?? "unknown"
                , SystemInfo.operatingSystem ?? "unknown");
            SendFeedback(subject, message, appStatus, "OkTitle".localized(true)
                , "CancelTitle".localized(true), "OkTitle".localized(true));
        }

        /// <summary>
        /// Serializes all the texts to JSON and logs it as an error, then opens the mail using only
        /// the subject, message and feedback.
        /// </summary>
        public void SendFeedback(string subject, string message, string feedback
            , string okTitle, string cancelTitle, string confirmTitle)
        {
            var niceDict = new Dictionary<string, object> {
                { "subject", subject},
                { "message", message },
                { "feedback", feedback },
                { "okTitle", okTitle },
                { "cancelTitle", cancelTitle},
                { "confirmTitle", confirmTitle },
                { "CancelEmail", "CancelEmail".localized(true)},
                { "SaveEmail", "SaveEmail".localized(true) },
                { "Thank you", "Thank you".localized(true) },
                { "FailEmail", "FailEmail".localized(true) },
            };
            string json = JsonParse.SerializeObject(niceDict);
            Debug.LogError(json);
            AndroidSendMail(subject, message, feedback);
        }


        /// <summary>
        /// Same dictionary as SendFeedback, but without serializing or logging it; only the
        /// subject, message and feedback reach the mail intent.
        /// </summary>
        public void SendMail(string subject, string message, string feedback
            , string okTitle, string cancelTitle, string confirmTitle)
        {
            var niceDict = new Dictionary<string, object> {
                { "subject", subject},
                { "message", message },
                { "feedback", feedback },
                { "okTitle", okTitle },
                { "cancelTitle", cancelTitle},
                { "confirmTitle", confirmTitle },
                { "CancelEmail", "CancelEmail".localized(true)},
                { "SaveEmail", "SaveEmail".localized(true) },
                { "Thank you", "Thank you".localized(true) },
                { "FailEmail", "FailEmail".localized(true) },
            };
            AndroidSendMail(subject, message, feedback);
        }

        private void AndroidSendMail(string subject, string message, string feedback)
        {
            // The body is the message and the feedback joined by a newline; for example, message
            // "A" and feedback "userId:7" give "A\nuserId:7".
            string content = string.Format("{0}\n{1}", message, feedback);
            // A mailto URI with the configured support address; ACTION_SENDTO with this URI
            // targets mail apps.
            string email_address = string.Format("mailto:{0}", CommonConfig.SupportEmail);
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            // setAction, setData and putExtra return the Intent, which is why they are called with
            // an AndroidJavaObject result type.
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SENDTO"));
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", email_address);
            intentObject.Call<AndroidJavaObject>("setData", uriObject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), content);
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // The intent is started from Unity's current Android activity, which opens the user's
            // mail app with the subject and body filled in.
            currentActivity.Call("startActivity", intentObject);
        }
    }

}
