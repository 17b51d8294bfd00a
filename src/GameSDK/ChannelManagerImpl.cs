using System;
using UnityEngine;
using GamePurchasing;
using Facebook.Unity;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine.Purchasing;

namespace GameSDK
{
    public class ChannelManagerImpl : ChannelManager
    {
        private static string IOS_APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
        private static string ANDROID_APPSFLYER_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

        public ChannelManagerImpl()
        {
        }

        public override string[] GetSupportedThirdType()
        {
            return new string[] { CommonConfig.SocialType };
        }

        public override void InitAppsflyer()
        {
            string appsFlyerDevKey = IOS_APPSFLYER_DEV_KEY;
#if UNITY_ANDROID
            appsFlyerDevKey = ANDROID_APPSFLYER_DEV_KEY;
#elif UNITY_IOS
			appsFlyerDevKey = IOS_APPSFLYER_DEV_KEY;
#endif

            // 配置关键密钥（devkey是我们后台的key）
            AppsFlyer.setAppsFlyerKey(appsFlyerDevKey);
            //打开调试日志，开发的时候可以开启
            AppsFlyer.setIsDebug(!CommonConfig.IsProduction());
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.init(appsFlyerDevKey, "AppsFlyerTrackerCallbacks");

            AppsFlyer.setCollectAndroidID(false);
            AppsFlyer.setCollectIMEI(false);
        }

        public override void InitStatSDK()
        {
            if (ChannelManager.isStatSDKStarted)
            {
                return;
            }

            InitFirebaseAnalytics();
        }

        public override void InitOrActiviteAccountSDK()
        {
            FacebookManager.Instance.InitOrActivate();
        }

        public override string GetHeadImageUrl()
        {
            if (CommonConfig.SocialType == "facebook")
                return FacebookManager.Instance.LocalSavePlayerImgUrl;
            else if (CommonConfig.SocialType == "weixin")
                return WeixinManager.Instance.localPlayerImgUrl;
            return null;
        }

        public override void TestLogin()
        {
        }

        // normal session login
        public override bool Login(int platform = 0)
        {
            if (CommonConfig.SocialType == "facebook")
            {
                FacebookManager.Instance.Login(false);
                return true;
            }
            else if (CommonConfig.SocialType == "weixin")
                return WeixinManager.Instance.Login();
            return false;
        }

        public override void OnLoginSuccessful(string param)
        {
            Debug.Log("login successful " + param);
        }

        public override void OnLoginFail(string param)
        {
            Debug.Log("login fail " + param);
        }

        public override void SendRoleInfo(string service, string role, string grade)
        {
        }

        public override void OnSendRoleInfoSuccessful(string param)
        {
            Debug.Log("sendRoleInfo successful " + param);
        }

        public override void OnSendRoleInfoFail(string param)
        {
            Debug.Log("sendRoleInfo fail " + param);
        }

        public override void Pay(string amount, string productName)
        {
        }

        public override void OnPaySuccessful(string param)
        {
            Debug.Log("doPay successful " + param);
        }

        public override void OnPayFail(string param)
        {
            Debug.Log("doPay fail " + param);
        }

        public override void OnPayCancel(string param)
        {
            Debug.Log("doPay cancel " + param);
        }

        #region Track
        public override void TrackingAliveTime(string userId, float time)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_time", time.ToString());
            AppsFlyer.trackRichEvent("af_alive_time", parameters);


            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter("af_time", (double)time),
                };
            FirebaseAnalytics.LogEvent("af_alive_time", FReventParameters);
        }

        public override void TrackingClickButton(string userId, string buttonName, int level)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_button_name", buttonName);
            parameters.Add("af_level", ObjectConvert.toString(level, null));
            AppsFlyer.trackRichEvent("af_click_button", parameters);


            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter("af_button_name", buttonName),
                    new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                };
            FirebaseAnalytics.LogEvent("af_click_button", FReventParameters);
        }

        public override void TrackingPopupWindow(string userId, string view)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_view", view);
            AppsFlyer.trackRichEvent("af_popup", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter("af_view", view),
                };
            FirebaseAnalytics.LogEvent("af_popup", FReventParameters);
        }

        public override void TrackingLevelAchievedEvent(string userId, int level)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_level", ObjectConvert.toString(level, null));
            AppsFlyer.trackRichEvent("af_level_achieved", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                };
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, FReventParameters);

            var pInfo = new Dictionary<string, object>();
            pInfo["fb_level"] = level;
            FB.LogAppEvent("fb_mobile_level_achieved", parameters: pInfo);
        }

        public override void TrackingEventLevelAchievedEvent(string userId, int level, int eventId)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_level", ObjectConvert.toString(level, null));
            parameters.Add("af_event_id", ObjectConvert.toString(eventId, null));
            AppsFlyer.trackRichEvent("af_event_level_achieved", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                    new Parameter("af_event_id", (long)eventId),
                };
            FirebaseAnalytics.LogEvent("af_event_level_achieved", FReventParameters);

            var pInfo = new Dictionary<string, object>();
            pInfo["fb_level"] = level;
            pInfo["af_event_id"] = eventId;
            FB.LogAppEvent("af_event_level_achieved", parameters: pInfo);
        }

        public override void TrackingCompoundFood(string userId, int level)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_level", ObjectConvert.toString(level, null));
            AppsFlyer.trackRichEvent("af_compound_food", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                };
            FirebaseAnalytics.LogEvent("af_compound_food", FReventParameters);
        }

        public override void TrackingScene(string userId, string scene)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_scene", scene);
            AppsFlyer.trackRichEvent("af_track_scene", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter("af_scene", scene),
                };
            FirebaseAnalytics.LogEvent("af_track_scene", FReventParameters);
        }

        public override void TrackingScreenView(string screenName)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("screen_name", screenName);
            AppsFlyer.trackRichEvent("screen_view", parameters);

            FirebaseAnalytics.SetCurrentScreen(screenName, screenName);
        }

        public override void TrackingAdView(string userId, string adType, string currency, int eventId, string adScene)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_adrev_ad_type", adType);
            parameters.Add("af_currency", currency);
            parameters.Add("af_event_id", ObjectConvert.toString(eventId, null));
            parameters.Add("af_ad_scene", adScene);
            AppsFlyer.trackRichEvent("af_ad_view", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter("af_adrev_ad_type", adType),
                        new Parameter(FirebaseAnalytics.ParameterCurrency, currency),
                    new Parameter("af_event_id", (long)eventId),
                    new Parameter("af_ad_scene", adScene),
                };
            FirebaseAnalytics.LogEvent("af_ad_view", FReventParameters);
        }

        public override void TrackingBinding(string userId, string socialType)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_social_type", socialType);
            AppsFlyer.trackRichEvent("af_binding", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter("af_social_type", socialType),
                };
            FirebaseAnalytics.LogEvent("af_binding", FReventParameters);
        }

        public override void TrackingShare(string userId, string description, int itemId = 0)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_description", description);
            AppsFlyer.trackRichEvent("af_share", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter(FirebaseAnalytics.ParameterContentType, description),
                    new Parameter(FirebaseAnalytics.ParameterItemId, (long)itemId),
                };
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventShare, FReventParameters);
        }

        public override void TrackingPurchaseEvent(IAPData data)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_content_id", data.storeProductID);
            parameters.Add("af_receipt_id", data.transactionID);
            parameters.Add("af_revenue", data.price.ToString("#.00"));
            parameters.Add("af_currency", data.currency);

            AppsFlyer.trackRichEvent("af_purchase", parameters);
        }

        public override void TrackingSubscription(string userId, IAPData data, int level)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            bool isFreeTrial = data.isFreeTrial == UnityEngine.Purchasing.Result.True;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("af_customer_user_id", userId);
            parameters.Add("af_revenue", data.price.ToString("#.00"));
            parameters.Add("af_currency", data.currency);
            parameters.Add("af_level", ObjectConvert.toString(level, null));
            parameters.Add("af_is_free_trial", ObjectConvert.toString(isFreeTrial, null));
            AppsFlyer.trackRichEvent("af_subscribe", parameters);

            Parameter[] FReventParameters = {
                    new Parameter("af_customer_user_id", userId),
                    new Parameter(FirebaseAnalytics.ParameterValue, data.price.ToString("#.00")),
                    new Parameter(FirebaseAnalytics.ParameterCurrency, data.currency),
                    new Parameter(FirebaseAnalytics.ParameterLevel, (long)level),
                    new Parameter("af_is_free_trial", ObjectConvert.toString(isFreeTrial, null)),
                };
            FirebaseAnalytics.LogEvent("af_subscribe", FReventParameters);
        }

        public override void TrackingRetentionEvent(string userId)
        {
            if (!ChannelManager.isStatSDKStarted)
            {
                return;
            }
            AppsFlyer.setCustomerUserID(userId);

            FirebaseAnalytics.SetUserId(userId);
        }

        #endregion

        #region private 
        private void InitFirebaseAnalytics()
        {
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                var dependencyStatus = task.Result;
                ChannelManager.isStatSDKStarted = true;
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    Firebase.FirebaseApp.LogLevel = Firebase.LogLevel.Error;
                }
                else
                {
                    Debug.LogError(System.String.Format(
                      "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                    // Firebase Unity SDK is not safe to use here.
                }
            });
        }
        #endregion
    }
}
