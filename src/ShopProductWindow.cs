/*
 * Shows a shop list that holds gift packs still under their purchase limit, followed by one gem
 * row. Each row is a ShopProductObject whose type selects the item resource and the renderer.
 * OnInit registers for purchase notifications and resource changes, and Dispose removes them. A
 * successful purchase shows a thank-you alert and claims the reward, and a gift pack purchase also
 * rebuilds the list. While the window is open, the main gem display is told to stop reloading.
 * CloseBtnEvent turns that off again and plays the gem animation if gems were bought.
 */
using System;
using System.Collections.Generic;
using GameLib.NotificationCenter;
using FairyGUI;
using CommonUI;
using UnityEngine;
using UnityEngine.Purchasing;
using GamePurchasing;

public class ShopProductWindow : PopupWindow<ShopProductUI.ShopProductMainNode> {
	BaseUISource _uiSource;
	List<ShopProductObject> _list;
	ResourceNode _gemNode;
	/// <summary>
	/// Set when a purchase grants gems, whether directly or inside a gift pack, and read on close
	/// to decide whether to play the gem animation.
	/// </summary>
	bool _buyGem;

	public ShopProductWindow() {
		_uiSource = new BaseUISource(true, new string[] {"ShopProductUI"});
		AddUISource(_uiSource);
		PackageName = "ShopProductUI";
		ResourceName = "ShopProductMainNode";
		windowAniType = WindowAniType.Normal;
		// This flag is set as soon as the window is constructed and is cleared only in
		// CloseBtnEvent.
		EducationUI.EducationNode.Instance.StopReloadResourceGemUI = true;
	}

	public override void Dispose() {
		_uiSource.RemovePackage();

		NotificationCenter.Default.RemoveRegister("BuyProductResult", this);
		NotificationCenter.Default.RemoveRegister("PurchaseInitialized", this);
		NotificationCenter.Default.RemoveRegister("PurchaseFailed", this);

		// Unsubscribes the handler added in OnInit so resource changes stop updating this window.
		EducationUI.EducationNode.Instance.mainData.changeResourceEvent -= onChangeResource;
		base.Dispose();
	}

	protected override void OnInit() {
		base.OnInit();

		_list = new List<ShopProductObject>();
		_mainNode.list.itemRenderer = itemRenderer;
		_mainNode.list.itemProvider = itemProvider;
		reloadList();

		_gemNode = _mainNode.resourceNode as ResourceNode;
		// The id argument is not used, so 0 just fills the gem label once before the event
		// subscription takes over.
		onChangeResource(0);

		NotificationCenter.Default.Register("BuyProductResult", this, BuyProduct);
		NotificationCenter.Default.Register("PurchaseInitialized", this, PurchaseInitialized);
		NotificationCenter.Default.Register("PurchaseFailed", this, PurchaseFailed);

		EducationUI.EducationNode.Instance.mainData.changeResourceEvent += onChangeResource;

		GameSDK.ChannelManager.Instance.TrackingPopupWindow(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, ResourceName);
	}

	void reloadList() {
		// Setting the count to 0 before clearing _list keeps the list from rendering rows for
		// entries that are gone.
		_mainNode.list.numItems = 0;
		_list.Clear();

		var shopProducts = DataHandler<ShopDataHandler>.Instance.GetShopProducts("giftPack");
		foreach (var shopProduct in shopProducts) {
			// The lookup by ProductId expects shopProductDatas to contain every gift pack that
			// GetShopProducts returns.
			var shopProductData = DataHandler<ShopDataHandler>.Instance.shopProductDatas[shopProduct.ProductId];
			// Only gift packs still under their purchase limit are added.
			if (!shopProductData.isUnderPurchaseLimit()) {
				continue;
			}
			_list.Add(new ShopProductObject("giftPack", shopProduct));
		}

		// The gem row is always added last, so with 3 gift packs of which 1 is at its limit the
		// list shows 2 pack rows plus the gem row, 3 items in all.
		_list.Add(new ShopProductObject("resourceGem", null));

		_mainNode.list.numItems = _list.Count;
	}

	void onChangeResource(int id) {
		_gemNode.titleLabel.text = EducationUI.EducationNode.Instance.mainData.getTotalGem.toMPString();
	}

	public override void CloseBtnEvent ()
	{
		EducationUI.EducationNode.Instance.StopReloadResourceGemUI = false;
		if (_buyGem) {
			// The gem animation and haptic feedback run only if a gem purchase happened while the
			// window was open.
			EducationUI.EducationNode.Instance.runGemAnimation();
			TapticEngine.TriggerError();
		}
		base.CloseBtnEvent ();
	}

	string itemProvider(int index) {
		var item = _list[index];
		if (item.type == "resourceGem") {
			return "ui://r9o317d4vjolm";
		}
		if (item.type == "giftPack") {
			return "ui://r9o317d4vjolr";
		} 
		// Any type other than the two known ones gets no resource URL.
		return null;
	}

	void itemRenderer(int index, GObject obj) {
		var item = _list[index];
		if (item.type == "resourceGem") {
			var node = obj as ShopProductUI.ShopProductNode;
			node.reloadView(this);
		} else if (item.type == "giftPack") {
			var node = obj as ShopProductUI.ShopProductPackNode;
			node.reloadData(item.shopProductConfig, this);
		}
	}

	void BuyProduct(NotificationMessage msg) {
		var data = msg.UserInfo as ShopProductConfig;
		if (data == null) {
			Debug.Log("Product config is Null!!!");
			return;
		}

		if (data.Type == "resourceGem") {
			buyGemResult(data);
		} else if (data.Type == "giftPack") {
			buyGiftPackResult(data);
		}
	}

	public void buyGemResult(ShopProductConfig productConfig) {
		_buyGem = true;
		var alert = new SimpleAlertWindow(Common.LocalizedStringForKey("THANK YOU"),
											Common.LocalizedStringForKey("BUY SUCCESS! YOU ARE THE REAL TYCOON!"));
		SingletonData<PopupManager>.Instance.ShowWindow(alert);
		educationData.claimShopProductReward(productConfig);
	}

	public void buyGiftPackResult(ShopProductConfig productConfig) {
		// A gift pack sets _buyGem only if one of its rewards has the key "resourceGem".
		var list = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(productConfig.RewardId);
		foreach (var reward in list) {
			if (reward.Key == "resourceGem") {
				_buyGem = true;
			}
		}

		var alert = new SimpleAlertWindow(Common.LocalizedStringForKey("THANK YOU"),
											Common.LocalizedStringForKey("BUY SUCCESS! YOU ARE THE REAL TYCOON!"));
		SingletonData<PopupManager>.Instance.ShowWindow(alert);
		educationData.claimShopProductReward(productConfig);
		// The list is rebuilt so a pack that has just reached its purchase limit drops out.
		reloadList();
	}

	void PurchaseInitialized(NotificationMessage msg) {
		reloadList();
		_mainNode.list.numItems = _list.Count;
	}

	void PurchaseFailed(NotificationMessage msg) {
		var product = msg.Source as Product;
		if (product == null) {
			Debug.Log("Product is Null!!!");
			return;
		}

		// UserInfo is unboxed directly to PurchaseFailureReason, so it must hold that enum.
		var failureReason = (PurchaseFailureReason)msg.UserInfo;
		if (failureReason != PurchaseFailureReason.PurchasingUnavailable
			&& failureReason != PurchaseFailureReason.UserCancelled) {
			// User cancels and unavailable purchasing stay silent, and any other reason shows this
			// alert.
			var alert = new SimpleAlertWindow(string.Empty,
				Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."));
			SingletonData<PopupManager>.Instance.ShowWindow(alert);
		}
	}
}
