/*
 * A shop list cell for one food, showing its name, icon, price and popularity bars, with a
 * purchase button whose controller page switches between ad, gem, gold and lock. reload stores the
 * food id and education data, fetches the food's UI data, then picks the button page and fills the
 * labels. Resource changes, ad-buy changes and reward-ad notifications re-run the page choice. The
 * owning window's PlayAdFoodId records which cell started an ad, so only that cell reacts to ad
 * results. Every subscription made in awake is removed again in Dispose.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using GameLib.NotificationCenter;
using ButtonUI;
using CommonUI;
using GameSDK;

namespace ShopUI
{
	public class FoodCellNode : GComponent
	{
		/// <summary>
		/// Must be assigned by the owner before ad notifications arrive, because every ad handler
		/// reads PlayAdFoodId from it.
		/// </summary>
		public ShopWindow Window;
		public Controller btnStatus;
		public GImage line;
		public ShopFoodNode iconNode;
		public GTextField nameLabel;
		public GTextField popularitylabel;
		public GTextField priceLabel;
		public FoodBarBgNode popularityBar;
		public FoodBarBgNode priceBar;
		public GButton buyBtn;
		public GButton adBtn;
		public GButton gemBtn;
		public GButton lockBtn;
		public GComponent buyTitleNode;
		public GGraph buyGuideNode;

		private int _foodId;
		private AdButton1 _adbtn;
		private GemCostButton1 _gemBtn;
		private LockButton _lockBtn;

		private EducationData _mainData;

		private FoodUIData _uiData;

		public int foodId { get { return _foodId; } }

		public const string URL = "ui://5l51tv0dl6xw6";

		/// <summary>
		/// When true, the ad page is skipped even if ad buying is offered. It is set when an ad
		/// re-request times out and cleared once a reward-ad request reports a video.
		/// </summary>
		private bool _forceShowGold = false;

		public static FoodCellNode CreateInstance ()
		{
			return (FoodCellNode)UIPackage.CreateObject ("ShopUI", "FoodCellNode");
		}

		public override void ConstructFromXML (XML xml)
		{
			base.ConstructFromXML (xml);

			// Children are bound by index, so the casts depend on the child order in the package
			// layout.
			btnStatus = GetControllerAt (0);
			line = (GImage)GetChildAt (0);
			iconNode = (ShopFoodNode)GetChildAt (1);
			nameLabel = (GTextField)GetChildAt (2);
			popularitylabel = (GTextField)GetChildAt (3);
			priceLabel = (GTextField)GetChildAt (4);
			popularityBar = (FoodBarBgNode)GetChildAt (5);
			priceBar = (FoodBarBgNode)GetChildAt (6);
			buyBtn = (GButton)GetChildAt (7);
			adBtn = (GButton)GetChildAt (8);
			gemBtn = (GButton)GetChildAt (9);
			lockBtn = (GButton)GetChildAt (10);
			buyTitleNode = (GComponent)GetChildAt (11);
			buyGuideNode = (GGraph)GetChildAt (12);
		}

		public override void ConstructFromResource ()
		{
			base.ConstructFromResource ();

			// Runs after the base has built the children, so the button fields exist before they
			// are cast and subscribed.
			awake ();
		}

		public override void Dispose ()
		{
			// Handlers are detached before the base dispose so singletons and notifications stop
			// calling into a disposed cell.
			onGObjectDestroy ();

			base.Dispose ();
		}

		void awake ()
		{
			// The as casts give null if a child is not that subclass, and the onClick calls below
			// would then throw.
			_gemBtn = gemBtn as GemCostButton1;

			_adbtn = adBtn as AdButton1;
			_lockBtn = lockBtn as LockButton;

			// These handlers read _uiData and _mainData, so they expect reload to have run first.
			EducationUI.EducationNode.Instance.mainData.changeResourceEvent += onChangeResourceEvent;
			DataHandler<AdsDataHandler>.Instance.ChangeAdBuyFoodEvent += onChangeAdBuyFoodEvent;
			buyBtn.onClick.Add (buyBtnEvent);
			_gemBtn.onClick.Add (gemBuyBtnEvent);
			_adbtn.onClick.Add (adBuyBtnEvent);
			NotificationCenter.Default.Register ("PlayRewardAdResult", this, PlayAdResult);
			NotificationCenter.Default.Register ("RequestRewardAdResult", this, RequestRewardAdResult);
			NotificationCenter.Default.Register ("AgainRequestRewardSuccess", this, AgainRequestRewardSuccess);
			NotificationCenter.Default.Register ("AgainRequestRewardTimeOut", this, AgainRequestRewardTimeOut);
		}

		void RequestRewardAdResult (NotificationMessage msg)
		{
			// Without an available video there is nothing to switch to, so the current page is
			// kept.
			if (!SingletonData<RewardAdsManager>.Instance.HasVideoAd)
				return;
			
			_forceShowGold = false;
			ChangeResourceEvent (msg);
		}

		void AgainRequestRewardSuccess (NotificationMessage msg)
		{
			// A retried request succeeded for this cell's pending ad, so the ad is shown again.
			if (Window.PlayAdFoodId == this._foodId) {
				adBuyBtnEvent ();
			}
		}

		void AgainRequestRewardTimeOut (NotificationMessage msg)
		{
			if (Window.PlayAdFoodId == this._foodId) {
				// Falls back to gold and clears the pending id. With 500 gold and a price of 800,
				// the button is shown but disabled.
				_forceShowGold = true;
				Window.PlayAdFoodId = 0;
				btnStatus.selectedPage = "gold";
				buyBtn.title = _uiData.priceString;
				buyBtn.enabled = _mainData.getTotalGold >= _uiData.price;
			}
		}

		private void ChangeResourceEvent (NotificationMessage msg)
		{
			onChangeAdBuyFoodEvent ();
		}

		void PlayAdResult (NotificationMessage msg)
		{
			// Results for an ad started by another cell are ignored.
			if (Window.PlayAdFoodId != this._foodId) {
				return;
			}
			bool result = ObjectConvert.toBool (msg.UserInfo);
			// True means the reward was earned: record the ad time, grant the food, show its info
			// window and track the ad.
			if (result) {
				DataHandler<AdsDataHandler>.Instance.BuyFoodTime ();
				EducationUI.EducationNode.Instance.adBuyFood (_foodId);
				FoodInfoWindow w = new FoodInfoWindow (_foodId);
				SingletonData<PopupManager>.Instance.ShowWindow (w);
				RewardAdsManager.TrackingAds (EducationUI.EducationNode.Instance.mainData.currentEventData.id, "buy_dish");
			}
			// Refreshes the buttons either way, then clears the pending id so later results no
			// longer match.
			onChangeAdBuyFoodEvent ();
			Window.PlayAdFoodId = 0;
		}


		void onGObjectDestroy ()
		{
			NotificationCenter.Default.RemoveRegister ("PlayRewardAdResult", this, null);
			NotificationCenter.Default.RemoveRegister ("AgainRequestRewardSuccess", this, null);
			NotificationCenter.Default.RemoveRegister ("AgainRequestRewardTimeOut", this, null);
			NotificationCenter.Default.RemoveRegister ("RequestRewardAdResult", this, null);

			buyBtn.onClick.Remove (buyBtnEvent);
			gemBtn.onClick.Remove (gemBuyBtnEvent);
			adBtn.onClick.Remove (adBuyBtnEvent);

			EducationUI.EducationNode.Instance.mainData.changeResourceEvent -= onChangeResourceEvent;
			DataHandler<AdsDataHandler>.Instance.ChangeAdBuyFoodEvent -= onChangeAdBuyFoodEvent;

			_uiData = null;
			_mainData = null;

			Window = null;
		}

		void buyBtnEvent ()
		{
			// Posted before the plate check, so the guide sees the tap even when the purchase is
			// refused.
			GuideDataHandler.PostNotification ("ShopWindowBuyFoodSuccessNotification", null, null);
			if (EducationUI.EducationNode.Instance.unitMgr.getPlateFull ()) {
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (ServerErrorCode.PLATE_IS_FULL);
				return;
			}
			bool canUpgrade = false;
			// The upgrade window is offered only when the window allows it and the data confirms
			// it. Otherwise a normal gold purchase is made and its result code is shown.
			if (Window.canUpgradeFood) {
				canUpgrade = EducationUI.EducationNode.Instance.mainData.CheckCanUpgradeFood (_foodId);
			}
			if (canUpgrade) {
				AdUpgradeFoodWindow w = new AdUpgradeFoodWindow (_foodId);
				SingletonData<PopupManager>.Instance.ShowWindow (w);
			} else {
				ServerErrorCode code = EducationUI.EducationNode.Instance.buyFood (_foodId, FoodSource.Buy);
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (code);
			}
		}

		void gemBuyBtnEvent ()
		{
			if (EducationUI.EducationNode.Instance.unitMgr.getPlateFull ()) {
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (ServerErrorCode.PLATE_IS_FULL);
				return;
			}
			ServerErrorCode code = EducationUI.EducationNode.Instance.gemBuyFood (_foodId);
			// Lack of gems opens the store, and any other code is not shown here.
			if (code == ServerErrorCode.GEM_NOT_ENOUGH) {
				EducationUI.EducationNode.Instance.shopProductEvent ();
			}
		}

		void adBuyBtnEvent ()
		{
			// The click is tracked before the plate check, so refused taps are counted too.
			ChannelManager.Instance.TrackingClickButton (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_shop_free_click", _mainData.currentMaxId);
			if (EducationUI.EducationNode.Instance.unitMgr.getPlateFull ()) {
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (ServerErrorCode.PLATE_IS_FULL);
				return;
			}
            SingletonData<RewardAdsManager>.Instance.ShowVideoAd ();

			// Set after ShowVideoAd so PlayAdResult and the retry handlers can match this cell.
			Window.PlayAdFoodId = _foodId;
		}

		public void reload (int id, EducationData educationData)
		{
			_foodId = id;
			_mainData = educationData;
			_uiData = _mainData.getFoodUIData (_foodId);
			// Fetches _uiData again and chooses the button page before the static parts are drawn.
			onChangeAdBuyFoodEvent ();
			reloadView ();
		}

		void reloadView ()
		{
			// Locked foods show a localized placeholder and no icon. unlockStatus index 1 is
			// unlocked and 0 is locked.
			nameLabel.text = _uiData.isUnlock ? _uiData.name : Common.LocalizedStringForKey ("?????");

			priceBar.value = _uiData.priceValue;
			popularityBar.value = _uiData.popularityValue;
			iconNode.iconNode.url = _uiData.isUnlock ? _uiData.objectConfig.FullUrl : string.Empty;
			iconNode.unlockStatus.selectedIndex = _uiData.isUnlock ? 1 : 0;
			iconNode.levelLabel.text = _uiData.idString;
			// The rate label is only written when the rate is positive, e.g. 20 gives "20%".
			if (_mainData.chefBuyRateInt > 0) {
				TitleNode5 node = (TitleNode5)buyTitleNode;
				node.titleLabel1.text = string.Format ("{0}%", _mainData.chefBuyRateInt);
			}
		}

		private void onChangeAdBuyFoodEvent ()
		{
			_uiData = _mainData.getFoodUIData (_foodId);
			onChangeResourceEvent (0);
		}

		private void onChangeResourceEvent (int id)
		{
			// Pages are tried in priority order: ad (unless gold is forced), then gem, then gold,
			// then lock. A food offering both ad and gold while _forceShowGold is true lands on
			// gold.
			if (_uiData.isShowAdBuy && _forceShowGold == false) {
				btnStatus.selectedPage = "ad";
				_adbtn.touchable = true;
				_adbtn.status.selectedIndex = 0;
			} else if (_uiData.isShowGemBuy) {
				btnStatus.selectedPage = "gem";
				gemBtn.title = _uiData.gemString;
			} else if (_uiData.isShowGold) {
				btnStatus.selectedPage = "gold";
				buyBtn.title = _uiData.priceString;
				buyBtn.enabled = _mainData.getTotalGold >= _uiData.price;
			} else {
				btnStatus.selectedPage = "lock";
				_lockBtn.levelLabel.text = _uiData.lockString;
				_lockBtn.enabled = false;
			}
			// The rate title shows only for gold-buyable foods while a positive chef rate applies.
			buyTitleNode.visible = _uiData.isShowGold && _mainData.chefBuyRateInt > 0;
		}


	}
}
