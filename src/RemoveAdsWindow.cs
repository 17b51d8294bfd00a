/*
 * Offers the remove-ads purchase from shop config 2 and puts a price on the buy button. Tapping
 * the button starts a purchase through the IAP manager. Results arrive as notifications that
 * OnInit registers and Dispose removes. A successful result of type "removeAds" closes the window
 * and shows a thank-you alert, and some failures show an error alert instead.
 */
using System;
using GameLib.NotificationCenter;
using FairyGUI;
using CommonUI;
using UnityEngine;
using UnityEngine.Purchasing;
using GamePurchasing;

public class RemoveAdsWindow : PopupWindow<RemoveAdsUI.RemoveAdsMainNode> {
	BaseUISource _uiSource;

	ShopProductConfig _shopProductConfig;

	public RemoveAdsWindow() {
		_uiSource = new BaseUISource(true, new string[] {"RemoveAdsUI"});
		AddUISource(_uiSource);
		PackageName = "RemoveAdsUI";
		ResourceName = "RemoveAdsMainNode";
		windowAniType = WindowAniType.Normal;
	}

	public override void Dispose() {
		_uiSource.RemovePackage();

		// The registrations are removed here so a disposed window no longer receives purchase
		// notifications.
		NotificationCenter.Default.RemoveRegister("BuyProductResult", this);
		NotificationCenter.Default.RemoveRegister("PurchaseInitialized", this);
		NotificationCenter.Default.RemoveRegister("PurchaseFailed", this);
        base.Dispose();
	}

	protected override void OnInit() {
		base.OnInit();

		_shopProductConfig = DataHandler<ShopDataHandler>.Instance.GetConfigData(2);

		var iapManager = SingletonData<IAPManager>.Instance;

		var product = iapManager.GetProduct(_shopProductConfig.ProductIdentifier);
		// If the store product is null, the button shows the configured price in a localized "$
		// {0}" format; otherwise it shows the store's localized price string.
		_mainNode.mainNode.buyBtn.text = ObjectConvert.isNull(product) ? string.Format(Common.LocalizedStringForKey("$ {0}"), _shopProductConfig.Price) : product.metadata.localizedPriceString;
		_mainNode.mainNode.buyBtn.onClick.Add(buyEvent);

		NotificationCenter.Default.Register("BuyProductResult", this, BuyProduct);
		NotificationCenter.Default.Register("PurchaseInitialized", this, PurchaseInitialized);
		NotificationCenter.Default.Register("PurchaseFailed", this, PurchaseFailed);
    }

    void BuyProduct(NotificationMessage msg) {
		var data = msg.UserInfo as ShopProductConfig;
		if (data == null) {
			Debug.Log("Product Data is Null!!!");
			return;
		}

		// Purchase results for other product types are ignored, even though the notification
		// reaches every registered window.
		if (data.Type == "removeAds") {
			BuyResult(data);
		}
	}

	void BuyResult(ShopProductConfig productData) {
		// The window closes first, and the success alert then appears on its own.
		CloseBtnEvent();
		var alert = new SimpleAlertWindow(Common.LocalizedStringForKey("THANK YOU"),
			Common.LocalizedStringForKey("BUY SUCCESS! YOU ARE THE REAL TYCOON!"));
		SingletonData<PopupManager>.Instance.ShowWindow(alert);
	}

	void PurchaseInitialized(NotificationMessage msg) {

	}

	void PurchaseFailed(NotificationMessage msg) {
		var product = msg.Source as Product;
		if (product == null) {
			Debug.Log("Product is Null!!!");
			return;
		}

		// The failure reason arrives in UserInfo and the failed product in Source.
		var failureReason = (PurchaseFailureReason)msg.UserInfo;
		// A user cancel or unavailable purchasing shows nothing, and every other reason shows a
		// retry alert.
		if (failureReason != PurchaseFailureReason.PurchasingUnavailable
			&& failureReason != PurchaseFailureReason.UserCancelled) {
			var alert = new SimpleAlertWindow(string.Empty,
				Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."));
			SingletonData<PopupManager>.Instance.ShowWindow(alert);
		}
	}

	void buyEvent() {
		var iapManager = SingletonData<IAPManager>.Instance;
		iapManager.PurchaseProduct(_shopProductConfig.ProductIdentifier);
	}
}
