/*
 * Declares the channel layer the game calls for login, role reporting, payment and event tracking,
 * with one shared instance. Login, role and pay requests each have success and failure callbacks
 * taking a string parameter, and pay also has a cancel callback. Most tracking methods take the
 * user ID first, while purchase and subscription events take an IAPData. Two static fields hold
 * state shared across the game: whether analytics has started, and a Firebase database root
 * reference.
 */
using GamePurchasing;

namespace GameSDK
{
    /// <summary>
    /// The channel's SDKs (accounts, analytics, payment callbacks); the game talks to them through Instance.
    /// </summary>
    public abstract class ChannelManager
    {
        private static ChannelManager _instance;

        public static ChannelManager Instance
        {
            get
            {
                // Created on first access; the concrete type is fixed to ChannelManagerImpl, so no
                // other subclass is ever returned from here.
                if (_instance == null)
                {
                    _instance = new ChannelManagerImpl();
                }
                return _instance;
            }
        }

        // Set from the analytics start-up callback, which may run on another thread.
        public static volatile bool isStatSDKStarted;

        /// <summary>
        /// The Firebase Realtime Database root reference, shared by all callers; it is null until
        /// something assigns it.
        /// </summary>
        public static Firebase.Database.DatabaseReference RootDatabaseReference;

        public abstract string[] GetSupportedThirdType();
        public abstract void InitAppsflyer();
        public abstract void InitStatSDK();
        public abstract void InitOrActiviteAccountSDK();
        public abstract string GetHeadImageUrl();
        public abstract void TestLogin();
        public abstract bool Login(int platform = 0);
        public abstract void OnLoginSuccessful(string param);
        public abstract void OnLoginFail(string param);
        public abstract void SendRoleInfo(string service, string role, string grade);
        public abstract void OnSendRoleInfoSuccessful(string param);
        public abstract void OnSendRoleInfoFail(string param);
        public abstract void Pay(string amount, string productName);
        public abstract void OnPaySuccessful(string param);
        public abstract void OnPayFail(string param);
        public abstract void OnPayCancel(string param);

        public abstract void TrackingAliveTime(string userId, float time);
        public abstract void TrackingClickButton(string userId, string buttonName, int level);
        public abstract void TrackingPopupWindow(string userId, string view);
        public abstract void TrackingLevelAchievedEvent(string userId, int level);
        public abstract void TrackingEventLevelAchievedEvent(string userId, int level, int eventId);
        public abstract void TrackingCompoundFood(string userId, int level);
        public abstract void TrackingScene(string userId, string scene);
        public abstract void TrackingScreenView(string screenName);
        /// <summary>
        /// One ad view: RewardAdsManager passes "rewarded_video" as adType and "USD" as currency,
        /// plus its event ID and scene.
        /// </summary>
        public abstract void TrackingAdView(string userId, string adType, string currency, int eventId, string adScene);
        public abstract void TrackingBinding(string userId, string socialType);
        public abstract void TrackingShare(string userId, string description, int itemId = 0);
        /// <summary>
        /// Receives the whole IAPData record: product IDs, price, ISO currency code, transaction ID
        /// and, for subscriptions, expiry and trial state.
        /// </summary>
        public abstract void TrackingPurchaseEvent(IAPData data);
        public abstract void TrackingSubscription(string userId, IAPData data, int level);
        public abstract void TrackingRetentionEvent(string userId);
    }
}
