/*
 * Shows the weekly subscription offer, filling the perks, the chef reward and the price from the
 * subscription and shop configs, and starts a store purchase when the buy button is pressed.
 * OnInit wires the handlers, builds the Spine effect on the buy button, calls reloadView and
 * registers for three purchasing notifications, which Dispose removes again. A success for product
 * 1 redraws the window in its subscribed state and queues the chef popup. reloadView also sets
 * _shopConfig and _chefUIData, so buyBtnEvent and BuyProductResult depend on it having run.
 */
using UnityEngine;
using FairyGUI;
using GamePurchasing;
using BoostUI;
using ButtonUI;
using GameLib.NotificationCenter;
using Spine.Unity;
using UnityEngine.Purchasing;

public class BoostWindow : PopupWindow<BoostMainNode>
{
    private BaseUISource _uiSource;
    private ShopProductConfig _shopConfig;
    private ChefUIData _chefUIData;
    private SkeletonAnimation _btnSa;
    public BoostWindow() : base()
    {
        _uiSource = new BaseUISource(true, new string[] { "BoostUI" });
        AddUISource(_uiSource);
        PackageName = "BoostUI";
        ResourceName = "BoostMainNode";
    }

    public override void Dispose()
    {
        _uiSource.RemovePackage();
        NotificationCenter.Default.RemoveRegister("BuyProductResult", this);
        NotificationCenter.Default.RemoveRegister("PurchaseInitialized", this);
        NotificationCenter.Default.RemoveRegister("PurchaseFailed", this);
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        _mainNode.privacyBtn.onClick.Add(privacyBtnEvnet);
        _mainNode.buyBtn.onClick.Add(buyBtnEvent);
        _mainNode.buyBtn.onTouchBegin.Add(buyBtnBeginEvent);
        _mainNode.buyBtn.onTouchEnd.Add(buyBtnEndEvent);
        _mainNode.chefNode.onClick.Add(chefOnClickEvent);
        // The effect is attached to the button's saNode, and btnAni's "start" hook replays its
        // "ui1" animation once each time the transition reaches that label.
        _btnSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_425", 2f, _mainNode.buyBtn.saNode);
        _mainNode.btnAni.SetHook("start", btnAniStart);
        reloadView();
        NotificationCenter.Default.Register("BuyProductResult", this, BuyProductResult);
        NotificationCenter.Default.Register("PurchaseInitialized", this, PurchaseInitialized);
        NotificationCenter.Default.Register("PurchaseFailed", this, PurchaseFailed);
        GameSDK.ChannelManager.Instance.TrackingPopupWindow(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, ResourceName);
    }

    private void buyBtnBeginEvent()
    {

        // Stopping the looping transition and resetting scale to 1 first means the press pulse
        // always starts from full size: it shrinks to 0.8 over 0.1 s, then grows back to 1 after a
        // 0.1 s delay.
        _mainNode.btnAni.Stop(false, false);
        _mainNode.buyBtn.scale = new Vector2(1, 1);
        _mainNode.buyBtn.TweenScale(new Vector2(0.8f, 0.8f), 0.1f);
        _mainNode.buyBtn.TweenScale(new Vector2(1, 1), 0.1f).SetDelay(0.1f);
    }

    private void buyBtnEndEvent()
    {
        // On release, the idle loop resumes only while no subscription is active; a subscribed
        // button stays still with its effect hidden.
        if (educationData.subscriptionIsActive == false)
        {
            _mainNode.buyBtn.saNode.visible = true;
            _mainNode.btnAni.Play(999999, 0f, null);
        }
        else
        {
            _mainNode.buyBtn.saNode.visible = false;
            _mainNode.btnAni.Stop(false, false);
            _mainNode.buyBtn.scale = new Vector2(1, 1);
        }
    }

    private void btnAniStart()
    {
        _btnSa.setAnimation("ui1", false, 0);
    }

    private void reloadView()
    {
        // The config value is divided by 3600 to show hours, so 7200 gives "+2H".
        _mainNode.offlineNode.timeLabel.text = string.Format("+{0}H", educationData.subscriptionConfig.OfflineMaxTimeAddition / 3600);

        int rewardId = educationData.subscriptionConfig.RewardId2;
        var rewardList = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(rewardId);
        // Only two kinds of reward entry are shown: a timeProp entry sets the time label from its
        // prop's Time, and the resourceGem resource sets the gem count. Other entries are skipped,
        // and a later timeProp entry overwrites an earlier one.
        foreach(var rewardData in rewardList)
        {
            ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(rewardData.Key);
            if (objectConfig.Type == "timeProp")
            {
                TimePropConfig timeConfig = educationData.getTimePropConfig(objectConfig.Fid);
                _mainNode.timePropNode.timeLabel.text = string.Format("+{0}H", timeConfig.Time / 3600);
            }
            else if (objectConfig.Type == "resource"&&rewardData.Key == "resourceGem")
            {
                _mainNode.gemDescNode.gemLabel.text = string.Format(Common.LocalizedStringForKey("Get {0}", true), rewardData.Count);
            }
        }

        _chefUIData = educationData.getChefUIDataById(9);
        _mainNode.chefNode.iconNode.url = _chefUIData.objectConfig.FullUrl;
        _mainNode.tablesDescNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("+{0} Cooking Tables", true), educationData.subscriptionConfig.PlateCount);
        _mainNode.waitressesDescNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("+{0} more Waitresses", true), educationData.subscriptionConfig.CircleCount);
        // Rates are multiplied by 100 and truncated to int, so 0.25 shows as "+25%" and 0.259 also
        // shows as "+25%".
        _mainNode.waitressesSpeedDescNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("+{0}{1} Waitress Speed", true), (int)(educationData.subscriptionConfig.SpeedupRate * 100), "%");
        _mainNode.offlineDescNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("carch +{0}{1} offline earnings!", true), (int)(educationData.subscriptionConfig.OfflineRate * 100),"%");
        _shopConfig = DataHandler<ShopDataHandler>.Instance.GetConfigData(1);
        Product subProduct = SingletonData<IAPManager>.Instance.GetProduct(_shopConfig.ProductIdentifier);
        // If the IAP manager returns no product, the price falls back to the config Price in a "$
        // {0}" format; otherwise the store's localized price string is used.
        string priceStr = ObjectConvert.isNull(subProduct) == true ? string.Format(Common.LocalizedStringForKey("$ {0}", true), _shopConfig.Price) : subProduct.metadata.localizedPriceString;
        _mainNode.buyBtn.tipsLabel.text = string.Format(Common.LocalizedStringForKey("{0} days free trail, then {1} per week", true), educationData.subscriptionConfig.FreeDay, priceStr);
        // Status page 1 and a disabled button mark an active subscription. While it is inactive,
        // the button stays touchable and its transition loops with a play count of 999999.
        _mainNode.buyBtn.status.selectedIndex = educationData.subscriptionIsActive == true ? 1 : 0;
        _mainNode.buyBtn.touchable = educationData.subscriptionIsActive == false;
        if (educationData.subscriptionIsActive == false)
        {
            _mainNode.buyBtn.saNode.visible = true;
            _mainNode.btnAni.Play(999999, 0f, null);
        }
        else
        {
            _mainNode.buyBtn.saNode.visible = false;
            _mainNode.btnAni.Stop(false, false);
            _mainNode.buyBtn.scale = new Vector2(1, 1);
        }
        _mainNode.descNode.descLabel.text = Common.LocalizedStringForKey("The subscription rules Android", true);
    }

    private void BuyProductResult(NotificationMessage msg)
    {
        ShopProductConfig shopConfig = msg.UserInfo as ShopProductConfig;
        if (shopConfig != null)
        {
            // Only product id 1 is handled; results for other products posted on the same
            // notification are ignored.
            if (shopConfig.ProductId == 1)
            {
                EducationUI.EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("BUY SUCCESS!", true));
                // reloadView runs before NewGetChefId is read; it refreshes _chefUIData and
                // switches the buy button to its subscribed state.
                reloadView();
                PopupManager.Instance.NewGetChefId = _chefUIData.data.id;
                PopupManager.Instance.AddPopupOption(PopupNodeOption.ShowChefNode);
                educationData.checkPopupSubscriptionGem(false);
            }
        }
    }

    private void PurchaseInitialized(NotificationMessage msg)
    {
        ShopProductConfig shopConfig = msg.UserInfo as ShopProductConfig;
        // This only logs, and only when UserInfo is not a ShopProductConfig; nothing on the window
        // changes.
        if (shopConfig == null)
        {
            Debug.Log("Initialized successful!");
        }
    }

    private void PurchaseFailed(NotificationMessage msg)
    {
        Product product = msg.Source as Product;
        if (product == null)
        {
            Debug.Log("Product is Null!!!");
            return;
        }

        // UserInfo is unboxed straight to PurchaseFailureReason, so any other payload throws here.
        // PurchasingUnavailable and UserCancelled pass silently; every other reason shows an alert
        // with an empty title.
        PurchaseFailureReason failureReason = (PurchaseFailureReason)msg.UserInfo;
        if(failureReason != PurchaseFailureReason.PurchasingUnavailable && failureReason != PurchaseFailureReason.UserCancelled)
        {
            string title = string.Empty;
            string content = Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later.", true);
            var personalInformationRetentionAlertWindow = new CommonUI.SimpleAlertWindow(title, content);
            PopupManager.Instance.ShowWindow(personalInformationRetentionAlertWindow);
        }
    }

    private void privacyBtnEvnet()
    {
        Application.OpenURL(CommonConfig.GamePrivacyPolicyUrl);
    }

    private void buyBtnEvent()
    {
        GameSDK.ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "start_trial", educationData.currentMaxId);
        // The config is looked up again by the product id of the _shopConfig set in reloadView,
        // and its store identifier is what gets purchased.
        ShopProductConfig configData = DataHandler<ShopDataHandler>.Instance.GetConfigData(_shopConfig.ProductId);
        SingletonData<IAPManager>.Instance.PurchaseProduct(configData.ProductIdentifier);
    }

    private void chefOnClickEvent()
    {
        // The chef detail window opens only when reloadView has stored chef data to pass to it.
        if (_chefUIData != null)
        {
            GastronomeWindow gastronomeWindow = new GastronomeWindow(_chefUIData.data);
            PopupManager.Instance.ShowWindow(gastronomeWindow);
        }
    }
}
