/*
 * Shows a gem-savings popup whose progress bar, status tab and tip labels reflect
 * educationData.piggyBankData, and lets the player buy the "piggyBank" shop product through
 * IAPManager. The constructor registers the GoldPigUI package for synchronous loading. OnInit
 * subscribes to three purchase notifications, fills the bar and labels, and sets the buy button's
 * price text. A "BuyProductResult" notification carrying a piggyBank config grants the reward,
 * closes the window and shows a thank-you alert, while "PurchaseFailed" shows a connection alert
 * unless purchasing is unavailable or the user cancelled. Dispose drops the subscriptions and the
 * package.
 */
using System;
using FairyGUI;
using DG.Tweening;
using UnityEngine;
using GoldPigUI;
using CommonUI;
using GameLib;
using GameLib.NotificationCenter;
using GamePurchasing;
using UnityEngine.Purchasing;

public class PiggyBankWindow: PopupWindow<GoldPigMainNode>
{
    private BaseUISource _uiSource;
    private bool _buyGem = false;
    private ShopProductConfig _productConfig;
    public PiggyBankWindow()
    {
        // Passing true for synced makes Load add the package and run its callback before
        // returning.
        _uiSource = new BaseUISource(true, new string[] { "GoldPigUI" });
        AddUISource(_uiSource);
        PackageName = "GoldPigUI";
        ResourceName = "GoldPigMainNode";
        windowAniType = WindowAniType.Normal;

		// The flag stays true while this window is open and is set back to false in CloseBtnEvent.
		educationNode.StopReloadResourceGemUI = true;
    }

    public override void Dispose()
    {
        // Each RemoveRegister matches a Register call in OnInit, so no handler of this window
        // stays subscribed after disposal.
        NotificationCenter.Default.RemoveRegister("BuyProductResult", this, null);
        NotificationCenter.Default.RemoveRegister("PurchaseInitialized", this, null);
        NotificationCenter.Default.RemoveRegister("PurchaseFailed", this, null);
        _uiSource.RemovePackage();
        base.Dispose();
    }

    protected override void OnInit()
    {
        base.OnInit();
        NotificationCenter.Default.Register("BuyProductResult", this, BuyProduct);
        NotificationCenter.Default.Register("PurchaseInitialized", this, PurchaseInitialized);
        NotificationCenter.Default.Register("PurchaseFailed", this, PurchaseFailed);
        // These three values choose the status tab. For example, with buyLimitGem 500 and maxGem
        // 2000, a gem count of 300 gives tab 0, a count of 500 gives tab 1, and a count of 2000
        // gives tab 2.
        int currentNumber = educationData.piggyBankData.gem;
        int minNumber = educationData.piggyBankData.config.buyLimitGem;
        int maxNumber = educationData.piggyBankData.config.maxGem;
        mainNode.mainNode.pigNode.barNode.value = currentNumber;
        mainNode.mainNode.pigNode.barNode.max = maxNumber;

        mainNode.mainNode.tipsLabel2.text = string.Format(Common.LocalizedStringForKey("Collect at least {0} gems"), minNumber);
        if (currentNumber >= minNumber)
        {
            // The test is for exact equality, so a count above maxNumber also lands in tab 1.
            if (currentNumber == maxNumber)
            {
                mainNode.mainNode.status.selectedIndex = 2;
                mainNode.mainNode.tipsLabel1.text = Common.LocalizedStringForKey("The Piggy Bank has saved enough gems for the best offer possible.");
            }
            else
            {
                mainNode.mainNode.status.selectedIndex = 1;
                mainNode.mainNode.tipsLabel1.text = Common.LocalizedStringForKey("Get more gems by earning gems-the more you collect, the better the offer!");
            }
        }
        else
        {
            // Below the minimum only the tab changes, and tipsLabel1 keeps whatever text it
            // already has.
            mainNode.mainNode.status.selectedIndex = 0;
        }
        mainNode.mainNode.buyBtn.onClick.Add(buyBtnEvent);

        // Uses the first configured product of type "piggyBank", so at least one must exist.
        _productConfig = DataHandler<ShopDataHandler>.Instance.GetShopProducts("piggyBank") [0];
        var product = SingletonData<IAPManager>.Instance.GetProduct(_productConfig.ProductIdentifier);
        // When the store has no product for this identifier, the title falls back to the
        // configured Price in the "$ {0}" format; otherwise it shows the store's localized price
        // string.
        mainNode.mainNode.buyBtn.title = ObjectConvert.isNull(product) ? string.Format(Common.LocalizedStringForKey("$ {0}"), _productConfig.Price) : product.metadata.localizedPriceString;

        GameSDK.ChannelManager.Instance.TrackingPopupWindow(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, ResourceName);
    }

    public override void CloseBtnEvent()
    {
		educationNode.StopReloadResourceGemUI = false;

        // _buyGem is set only in buyPiggyBankSuccess, so the gem animation and haptic play only
        // after a completed purchase.
        if (_buyGem)
        {
            EducationUI.EducationNode.Instance.runGemAnimation();
            TapticEngine.TriggerError ();
        }
        base.CloseBtnEvent();
    }

    private void buyBtnEvent()
    {
        // The result comes back later as a "BuyProductResult" or "PurchaseFailed" notification,
        // not as a return value.
        SingletonData<IAPManager>.Instance.PurchaseProduct(_productConfig.ProductIdentifier);
    }

    private void buyPiggyBankSuccess(ShopProductConfig productConfig)
    {
        _buyGem = true;
        educationData.claimShopProductReward(productConfig);

        // If a CollectWindow is open, its pig button is hidden through playPigBtnHide(0).
        var window = (SingletonData<PopupManager>.Instance.GetWindow("CollectMainNode")) as CollectWindow;
        if (window != null)
        {
            window.playPigBtnHide(0);
        }
        
        // Removes the window at once without a hide animation, then shows the alert.
        CloseAndDispose();
        var alertWindow = new SimpleAlertWindow(Common.LocalizedStringForKey("THANK YOU"), Common.LocalizedStringForKey("BUY SUCCESS! YOU ARE THE REAL TYCOON!"));
        SingletonData<PopupManager>.Instance.ShowWindow(alertWindow);
    }

    private void BuyProduct(NotificationMessage msg)
    {
        var productConfig = msg.UserInfo as ShopProductConfig;
        if (productConfig == null)
        {
            Debug.Log("Product config is Null!!!");
            return;
        }
        // Results for other product types arrive on the same notification and are ignored here.
        if (productConfig.Type == "piggyBank")
        {
            buyPiggyBankSuccess(productConfig);
        }
    }

    /// <summary>
    /// Subscribed in OnInit but does nothing.
    /// </summary>
    private void PurchaseInitialized(NotificationMessage msg)
    {
    }

    private void PurchaseFailed(NotificationMessage msg)
    {
        var product = msg.Source as Product;
        if (product == null)
        {
            Debug.Log("Product is Null!!!");
            return;
        }
        // The unboxing cast throws if UserInfo is null or holds a different type.
        var errorCode=(UnityEngine.Purchasing.PurchaseFailureReason)(msg.UserInfo);
        if (errorCode != PurchaseFailureReason.PurchasingUnavailable && errorCode != PurchaseFailureReason.UserCancelled)
        {
            var alertWindow = new SimpleAlertWindow(string.Empty, Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."));
            SingletonData<PopupManager>.Instance.ShowWindow(alertWindow);
        }
    }
}

/// <summary>
/// Loads a fixed list of UI packages, either all at once or one asynchronous callback per package,
/// and reports completion once through the callback passed to Load.
/// </summary>
class BaseUISource : IUISource
{
    private bool _loaded;
    private bool _synced;
    private string[] _packages;
    private UILoadCallback _callback;

    private int _packageLoadedCount;

    public BaseUISource(bool synced, params string[] packages)
    {
        _synced = synced;
        _packages = packages;
    }

    public string fileName { get; set; }

    public bool loaded
    {
        get { return _loaded; }
    }

    public void Load(UILoadCallback callback)
    {
        _loaded = false;
        _callback = callback;
        // The count is reset so that a second Load counts its own callbacks from zero.
        _packageLoadedCount = 0;
        if (_synced)
        {
            for (int i = 0; i < _packages.Length; i++)
            {
                CacheManager.AddPackage(_packages[i]);
            }
            _loaded = true;
            _callback();
        }
        else
        {
            for (int i = 0; i < _packages.Length; i++)
            {
                CacheManager.AddPackage(_packages[i], PackageLoadCallback);
            }
        }
    }

    private void PackageLoadCallback(UnityEngine.Object asset)
    {
        _packageLoadedCount++;
        // Completion fires only once every package has reported. On the asynchronous path with an
        // empty package list, no callback ever runs and loaded stays false.
        if (_packageLoadedCount >= _packages.Length)
        {
            _loaded = true;
            _callback();
        }
    }

    public void RemovePackage()
    {
        for (int i = 0; i < _packages.Length; i++)
        {
            CacheManager.RemovePackage(_packages[i]);
        }
    }
}
