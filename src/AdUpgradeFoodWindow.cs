/*
 * Shows a popup that offers to upgrade a just-bought food to another food, paid either with gems
 * or by watching a reward ad. The constructor stores the bought food id and looks up the upgrade
 * target once. OnInit fills both food panels, wires the two buttons and registers for the ad
 * notifications; Dispose unregisters them. Both upgrade paths call UpgradeBuyFood and set the
 * status controller to page 1 on success. Closing while the status is still on page 0 buys the
 * original food instead, so the status index records whether the upgrade happened.
 */
using System;
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using Google.Protobuf;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class AdUpgradeFoodWindow : PopupWindow<AdUpgradeFoodUI.AdUpgradeFoodMainNode>
{
		BaseUISource _uiSource;
		int _buyFoodId;
		int _upgradeId;
	
		ButtonUI.GemCostButton _gemBtn;
		ButtonUI.AdButton2 _adBtn;
		public AdUpgradeFoodWindow(int foodId) {
				_uiSource = new BaseUISource (true, "AdUpgradeFoodUI");

				AddUISource (_uiSource);
				PackageName = "AdUpgradeFoodUI";
				ResourceName = "AdUpgradeFoodMainNode";
				_buyFoodId = foodId;
				// Read once and cached, so the food shown in OnInit is the same one passed to
				// every later UpgradeBuyFood call.
				_upgradeId = EducationUI.EducationNode.Instance.mainData.GetUpgradeFoodId();
				
		}
	
		public override void Dispose ()
		{
				_uiSource.RemovePackage ();
				// Pairs with the two Register calls in OnInit, so that neither playAdResult nor
				// againRequestRewardSuccess is invoked on this window after disposal.
				NotificationCenter.Default.RemoveRegister ("PlayRewardAdResult", this);
				NotificationCenter.Default.RemoveRegister ("AgainRequestRewardSuccess", this);
				base.Dispose ();
		}
	
		protected override void OnInit ()
		{
				base.OnInit ();
				// Page 0 means no upgrade has happened yet; CloseBtnEvent checks this page to
				// decide whether to make the plain purchase.
				_mainNode.status.selectedIndex = 0;
				_gemBtn = _mainNode.gemBtn as ButtonUI.GemCostButton;
				_adBtn = _mainNode.adBtn as ButtonUI.AdButton2;
				_gemBtn.onClick.Add(gemBtnEvent);
				_adBtn.onClick.Add(adBtnEvent);
				reloadAdsBtnStatus();
				reloadGemBtnStatus();
				var eft = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_411", 2, _mainNode.foodEffectGraph);
				eft.setAnimation("ui2", true);
				// education data
				FoodUIData buyFoodData = EducationUI.EducationNode.Instance.mainData.getFoodUIData(_buyFoodId);
				FoodUIData upgradeFoodData = EducationUI.EducationNode.Instance.mainData.getFoodUIData(_upgradeId);
				_mainNode.upgradeFoodIcon.url = upgradeFoodData.objectConfig.FullUrl;
				_mainNode.upgradeFoodNameLabel.text = upgradeFoodData.name;
				_mainNode.upgradeFoodLevelNode.levelLabel.text = upgradeFoodData.idString;
				_mainNode.priceNode.bar.value = upgradeFoodData.priceValue;
				_mainNode.popularityNode.bar.value = upgradeFoodData.popularityValue;
				_mainNode.foodIcon.url = buyFoodData.objectConfig.FullUrl;
				_mainNode.foodNameLabel.text = buyFoodData.name;
				_mainNode.foodLevelNode.levelLabel.text = buyFoodData.idString;
				// notifications
				NotificationCenter.Default.Register ("PlayRewardAdResult", this, playAdResult);
				// AgainRequestRewardSuccess re-enters adBtnEvent, so the ad is shown again and the
				// click is tracked again without another button press.
				NotificationCenter.Default.Register ("AgainRequestRewardSuccess", this, againRequestRewardSuccess);
				
				
		}
	
		void againRequestRewardSuccess (NotificationMessage msg)
		{
				adBtnEvent ();
		}
	
		void gemBtnEvent ()
		{
				// The cost is UpgradeCostKeyCount.Count, the same value shown as the gem button
				// title and later passed to costGem. If there are too few gems, the shop opens and
				// the status stays on page 0, so closing still buys the original food.
				bool isEnough = EducationUI.EducationNode.Instance.mainData.checkGemEnough (DataHandler<AdsDataHandler>.Instance.UpgradeCostKeyCount.Count);
				if (!isEnough) {
						EducationUI.EducationNode.Instance.shopProductEvent ();
						return;
				}
				// Gems are deducted only after the upgrade call succeeds.
				ServerErrorCode error = EducationUI.EducationNode.Instance.UpgradeBuyFood (_buyFoodId, _upgradeId);
				// The notice is shown for every result, including NO_ERROR, before the early
				// return.
				EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (error);
				if (error != ServerErrorCode.NO_ERROR) {
						return;
				}
				EducationUI.EducationNode.Instance.mainData.costGem (DataHandler<AdsDataHandler>.Instance.UpgradeCostKeyCount.Count);
						// Page 1 marks the upgrade as done, so CloseBtnEvent skips the plain
						// purchase.
						_mainNode.status.selectedIndex = 1;
		}
	
		void adBtnEvent ()
		{
				// The ad result does not come back from this call; it arrives later as a
				// PlayRewardAdResult notification, which playAdResult handles.
				SingletonData<RewardAdsManager>.Instance.ShowVideoAd ();
				GameSDK.ChannelManager.Instance.TrackingClickButton (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_shop_upgrade_click", educationData.currentMaxId);
		}
	
		void playAdResult (NotificationMessage msg)
		{
				// A true UserInfo means the ad was watched to the reward; anything else resets the
				// status to page 0.
				bool isReward = msg.UserInfo.toBool ();
				if (isReward) {
					ServerErrorCode error = EducationUI.EducationNode.Instance.UpgradeBuyFood (_buyFoodId, _upgradeId);
						EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (error);
						// Tracking runs whatever UpgradeBuyFood returned, but only for rewarded
						// views.
						RewardAdsManager.TrackingAds (EducationUI.EducationNode.Instance.mainData.currentEventData.id, "upgrade_dish_after_buy");
						// No gems are charged on this path. The status moves to 1 only on
						// NO_ERROR; on any other code it goes back to 0, so closing falls back to
						// buying the original food.
						_mainNode.status.selectedIndex = error == ServerErrorCode.NO_ERROR ? 1 : 0;
				} else {
					//没有观看视频
					_mainNode.status.selectedIndex = 0;
				}
		}
	
		void reloadAdsBtnStatus (NotificationMessage msg = null)
		{
				_adBtn.touchable = true;
				_adBtn.status.selectedIndex = 0;
		}
	
		void reloadGemBtnStatus ()
		{
				// Shows the same count that gemBtnEvent checks and deducts.
				_gemBtn.title = DataHandler<AdsDataHandler>.Instance.UpgradeCostKeyCount.Count.ToString ();
		}
	
		// 界面关闭事件
		public override void CloseBtnEvent ()
		{
		
				// The food is bought with FoodSource.Buy only when no upgrade has succeeded; after
				// a successful upgrade, page 1 skips this purchase.
				if (_mainNode.status.selectedIndex == 0) {
						ServerErrorCode error = EducationUI.EducationNode.Instance.buyFood (_buyFoodId, FoodSource.Buy);
						EducationUI.EducationNode.Instance.showNoticeInformationNodeByErrorCode (error);
				}
				// The window closes whatever error buyFood returned.
				base.CloseBtnEvent();
				

		}
}
