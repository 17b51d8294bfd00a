/*
 * Binds the screen's buttons to their handlers and carries out food purchases. startButton
 * attaches clicks to the table, header and level-plate controls, shows the test button only when
 * test tools are supported, and syncs the shop's free-ad state and the world-map view. The buy
 * methods check the price, ask unitMgr to place the food, and charge only when placement succeeds.
 * Each returns a ServerErrorCode that callers pass to showNoticeInformationNodeByErrorCode. Most
 * of the other handlers open a window through PopupManager.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using DG.Tweening;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				/// <summary>
				/// Accessors for buttons that belong to tableNode.
				/// </summary>
				public SpeedBtn speedButton {
						get {
								return this.tableNode.speedBtn;
						}
				}
		
				public QuickBuyBtn quickBuyButton {
						get {
								return this.tableNode.quickBuyBtn;
						}
				}
		
				public ShopBtn shopButton {
						get {
								return this.tableNode.shopBtn;
						}
				}
		
				private void startButton ()
				{
						this.speedButton.onClick.Add (speedBtnEvent);
						this.quickBuyButton.onClick.Add (quickBuyBtnEvent);
						this.shopButton.onClick.Add (shopBtnEvent);
						this.handbookBtn.onClick.Add (handbookBtnEvent);
						this.worldMapBtn.onClick.Add (worldMapBtnEvent);
						this.settingBtn.onClick.Add (settingBtnEvent);

						this.userLevelNode.levelNode.onClick.Add (levelEvent);
						// The level node has a click handler but is made non-touchable, so
						// levelEvent receives no clicks.
						this.userLevelNode.levelNode.touchable = false;
						// Clicking the user board also opens settings.
						this.userLevelNode.userBoardNode.onClick.Add (settingBtnEvent);
						this.quickBuyButton.sound = new NAudioClip (GameSoundManager.loadQuickBuyButtonSFX ());
			
						this.testButton.onClick.Add (testBtnEvent);
						this.testButton.visible = CommonConfig.supportTestTool;
			
						this.backButton.onClick.Add (backButtonEvent);
						this.tableNode.cuttingBoardNode.plateAddBtn.onClick.Add (plateAddBtnEvent);
						this.userLevelNode.eventBtn.onClick.Add (eventButtonEvent);
						this._gemResourceNode.addBtn.onClick.Add (shopProductEvent);

						onChangeAdBuyFoodEvent ();
						onReloadEventStatusEvent ();  
				}
		
				private void stopButton ()
				{
						this.speedButton.onClick.Remove (speedBtnEvent);
						this.quickBuyButton.onClick.Remove (quickBuyBtnEvent);
						this.shopButton.onClick.Remove (shopBtnEvent);
				}
		
				/// <summary>
				/// Posts the guide notification before opening the prop window.
				/// </summary>
				private void speedBtnEvent ()
				{
						Debug.Log ("guide.speedBtnEvent");
						GuideDataHandler.PostNotification ("SpeedBtnNotification", null);
						PropWindow propWindow = new PropWindow ();
						SingletonData<PopupManager>.Instance.ShowWindow (propWindow);
				}
		
				/// <summary>
				/// Ignored until the entrance machine is back at None. Under IsGuide1 only the
				/// first two presses buy. Errors become notices only when no guide is running.
				/// </summary>
				private void quickBuyBtnEvent ()
				{
						if (this.entranceAnimeStatus != EntranceAnimeStatus.None) {
								return;
						}
						if (DataHandler<GuideDataHandler>.Instance.IsGuide1) {
								if (_buyBtnCount >= 2) {
					return;
				}
								_buyBtnCount++;
						}
						ServerErrorCode errorCode = buyFood (mainData.currentBuyId, FoodSource.QuickBuy);
						if (!DataHandler<GuideDataHandler>.Instance.IsGuiding) {
								bool isGoldNotEnough = errorCode == ServerErrorCode.GOLD_NOT_ENOUGH;
								if (isGoldNotEnough) {
										// Example: max id 8 outside an event keeps
										// GOLD_NOT_ENOUGH; max id 9, or any event, switches to the
										// tips variant.
										if (mainData.currentMaxId >= 9 || mainData.currentEventData.isEvent) {
												errorCode = ServerErrorCode.GOLD_NOT_ENOUGH_TIPS_MENU;
										}
								}
								// post comes from the original code, so it stays true after the
								// tips substitution and the guide check fires once the notice
								// ends.
								EducationNode.Instance.showNoticeInformationNodeByErrorCode (errorCode, isGoldNotEnough);
						}
						GuideDataHandler.PostNotification ("QuickBuyNotification", null);
						GameSDK.ChannelManager.Instance.TrackingClickButton (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "quick_buy", mainData.currentMaxId);
				}
		
				private void shopBtnEvent ()
				{
						GuideDataHandler.PostNotification ("ShopBtnNotification", null);
						ShopWindow shopWindow = new ShopWindow (ShopMenuType.Food);
						SingletonData<PopupManager>.Instance.ShowWindow (shopWindow);
						GameSDK.ChannelManager.Instance.TrackingClickButton (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "menu_click", mainData.currentMaxId);
				}

				/// <summary>
				/// Opens the collection on tab 1 only when newspaper rewards are claimable and food
				/// rewards are not; otherwise it opens tab 0.
				/// </summary>
				private void handbookBtnEvent ()
				{
						bool hasClaimFoodCollectReward = mainData.hasClaimFoodCollectReward();
						bool hasClaimNewspaperCollectReward = mainData.hasClaimNewspaperCollectReward();
						int tabIndex = 0;
						if (!hasClaimFoodCollectReward && hasClaimNewspaperCollectReward) {
								tabIndex = 1;
						}
						CollectWindow recipeCollectionWindow = new CollectWindow (tabIndex);
						SingletonData<PopupManager>.Instance.ShowWindow (recipeCollectionWindow);
				}
		
				/// <summary>
				/// When no event is unlocked, shows the lock window for the first entry in
				/// eventDataList, so that list must not be empty.
				/// </summary>
				private void worldMapBtnEvent ()
				{
						GuideDataHandler.PostNotification ("GoEventWindowNotification", null);
						if (mainData.hasUnlockEvent) {
								EventWindow eventWindow = new EventWindow (null, true, true);
								SingletonData<PopupManager>.Instance.ShowWindow (eventWindow);
						} else {
								EventData eventData = DataHandler<EventDataHandler>.Instance.eventDataList [0];
								EventLockWindow eventWindow = new EventLockWindow (eventData);
								SingletonData<PopupManager>.Instance.ShowWindow (eventWindow);
						}
				}
		
				private void settingBtnEvent ()
				{
						SettingWindow settingWindow = new SettingWindow ();
						SingletonData<PopupManager>.Instance.ShowWindow (settingWindow);
				}
		
				/// <summary>
				/// Checks the cost against gold, places the food, and charges only after placement.
				/// A full plate returns PLATE_IS_FULL and charges nothing. On success the result is
				/// whatever costGold returns.
				/// </summary>
				public ServerErrorCode buyFood (int id, int source = FoodSource.Buy)
				{
						double foodCost = mainData.getFoodCostByLogic (id);
						bool isEnough = mainData.checkGoldEnough (foodCost);
						if (isEnough) {
								bool hadCreated = unitMgr.createFoodByOperate (id, source);
								if (hadCreated) {
										return mainData.costGold (foodCost);
								} else {
										return ServerErrorCode.PLATE_IS_FULL;
								}
						}
						return ServerErrorCode.GOLD_NOT_ENOUGH;
				}

				/// <summary>
				/// Charges the price of id but places nextId as a reward-sourced food.
				/// </summary>
				public ServerErrorCode UpgradeBuyFood (int id, int nextId)
				{
						double foodCost = mainData.getFoodCostByLogic (id);
						bool isEnough = mainData.checkGoldEnough (foodCost);
						if (isEnough) {
								bool hadCreated = unitMgr.createFoodByReward (nextId, FoodSource.Reward, true);
								if (hadCreated) {
										return mainData.costGold (foodCost);
								} else {
										return ServerErrorCode.PLATE_IS_FULL;
								}
						}
						return ServerErrorCode.GOLD_NOT_ENOUGH;
				}

				/// <summary>
				/// Gem-priced version of buyFood; it places the food with source Buy and charges
				/// gems.
				/// </summary>
				public ServerErrorCode gemBuyFood (int id)
				{
						double foodCost = mainData.getFoodCostGem (id);
						bool isEnough = mainData.checkGemEnough (foodCost);
						if (isEnough) {
								bool hadCreated = unitMgr.createFoodByOperate (id, FoodSource.Buy);
								if (hadCreated) {
										return mainData.costGem (foodCost);
								} else {
										return ServerErrorCode.PLATE_IS_FULL;
								}
						}
						return ServerErrorCode.GEM_NOT_ENOUGH;
				}
		
				/// <summary>
				/// Places a reward-sourced food without charging anything.
				/// </summary>
				public ServerErrorCode adBuyFood (int id)
				{
						bool hadCreated = unitMgr.createFoodByReward (id, FoodSource.Reward, true);
						if (hadCreated) {
								return ServerErrorCode.NO_ERROR;
						} else {
								return ServerErrorCode.PLATE_IS_FULL;
						}
				}
		
				private void testBtnEvent ()
				{
						if (CommonConfig.supportTestTool) {
								TestWindow testWindow = new TestWindow ();
								SingletonData<PopupManager>.Instance.ShowWindow (testWindow);
						}
				}

				private void plateAddBtnEvent (EventContext context)
				{
						SingletonData<PopupManager>.Instance.ShowWindow<BoostWindow> ();
				}

				/// <summary>
				/// Acts only inside an event: it records the event id, queues BackEventNode and
				/// reloads the scene as "main".
				/// </summary>
				private void backButtonEvent (EventContext context)
				{
						if (mainData.currentEventData.isEvent) {
								SingletonData<PopupManager>.Instance.BackEventId = mainData.currentEventData.id;
								SingletonData<PopupManager>.Instance.AddPopupOption (PopupNodeOption.BackEventNode);
								SingletonData<PopupManager>.Instance.ReloadEducationScene ("main");
						}
				}

				private void eventButtonEvent (EventContext context)
				{
						EventAlertWindow window = new EventAlertWindow (mainData.currentEventData, "eventShow", true, this.userLevelNode.eventBtn);
						SingletonData<PopupManager>.Instance.ShowWindow (window);
				}

				public void shopProductEvent ()
				{
						ShopProductWindow window = new ShopProductWindow ();
						SingletonData<PopupManager>.Instance.ShowWindow (window);
				}

				private void levelEvent ()
				{
				}
		}
}
