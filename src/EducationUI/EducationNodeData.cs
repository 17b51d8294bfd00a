/*
 * Creates the EducationData model for the screen and connects its events to UI refreshes, popups
 * and unit creation. startData subscribes to the model's events and to per-event callbacks, chosen
 * by whether the scene is an event. stopData removes the handlers added to the ads handler and the
 * event data, then stops the model. Most handlers only flag UI parts dirty, so the actual redraw
 * happens once in the next late update.
 */
using GameSDK;
using UnityEngine;

namespace EducationUI
{
		public partial class EducationNode
		{
				/// <summary>
				/// Set only in startData. Every other subsystem reads it, so startData must run
				/// before them.
				/// </summary>
				public EducationData mainData { get; private set; }

				private void startData ()
				{
						mainData = new EducationData ();
						mainData.mainNode = this;
						// preload runs before any handler is attached, so any events it raises
						// reach no handler on this node; preloadOver runs later from
						// startDataOver.
						mainData.preload ();
						mainData.changeResourceEvent += onChangeResource;
						mainData.changeUserDataEvent += onChangeUserData;
						mainData.completeUnlockPlateDataEvent += onCompleteUnlockPlateData;
						mainData.changeMaxFoodIdEvent += onChangeMaxFoodIdEvent;
						mainData.changeLevelEvent += onChangeLevelEvent;
						mainData.prepareAppearGourmetEvent += onPrepareAppearGourmetEvent;
						mainData.appearGourmetEvent += onAppearGourmetEvent;
						mainData.disappearGourmetEvent += onDisappearGourmetEvent;
						mainData.unlockChefEvent += onUnlockChefEvent;
						mainData.selectChefEvent += onSelectChefEvent;
						mainData.reloadEventStatusEvent += onReloadEventStatusEvent;
						mainData.unlockEventEvent += onUnlockEventEvent;
						mainData.expireChangeEvent += onExpireChangeEvent;
						mainData.expireOverEvent += onExpireOverEvent;
						mainData.appearNewspaperEvent += onAppearNewspaperEvent;
						mainData.startSubscriptionEvent += onStartSubscriptionEvent;
						mainData.stopSubscriptionEvent += onStopSubscriptionEvent;

						// Event scenes follow the current event's unlock timer. The main scene
						// listens for refreshes on every event so it can update the world-map
						// button.
						if (mainData.currentEventData.isEvent) {
								mainData.currentEventData.onEventUnlockOverEvent += onEvenUnlockOverEvent;
								mainData.currentEventData.onEventUnlockUpdateEvent += onEventUnlockUpdateEvent;
						} else {
								foreach (EventData item in DataHandler<EventDataHandler>.Instance.eventDataList) {
										item.onEventRefreshOverEvent += onEventRefreshOverEvent;
								}
						}
						DataHandler<AdsDataHandler>.Instance.ChangeAdBuyFoodEvent += onChangeAdBuyFoodEvent;
						DataHandler<EventDataHandler>.Instance.updateOfflineDuration (mainData.currentEventData);
				}

				private void startDataOver ()
				{
						mainData.preloadOver (SingletonData<SettingManager>.Instance.firstLogin);
				}

				/// <summary>
				/// Saves the offline time first, then branches on the same isEvent flag as
				/// startData, so each handler is removed from the objects it was added to.
				/// </summary>
				private void stopData ()
				{
						DataHandler<EventDataHandler>.Instance.updateLastOfflineTime (mainData.currentEventData);
						DataHandler<AdsDataHandler>.Instance.ChangeAdBuyFoodEvent -= onChangeAdBuyFoodEvent;
						if (mainData.currentEventData.isEvent) {
								mainData.currentEventData.onEventUnlockOverEvent -= onEvenUnlockOverEvent;
								mainData.currentEventData.onEventUnlockUpdateEvent -= onEventUnlockUpdateEvent;
						} else {
								foreach (EventData item in DataHandler<EventDataHandler>.Instance.eventDataList) {
										item.onEventRefreshOverEvent -= onEventRefreshOverEvent;
								}
						}
						mainData.stop ();
				}
		
				/// <summary>
				/// Any id other than 1 or 2 still refreshes the buy button.
				/// </summary>
				private void onChangeResource (int id)
				{
						if (id == 1) {                        
								updateResourceGoldUI ();
						} else if (id == 2) {
								updateResourceGemUI ();
						}
						updateBuyButtonUI ();
				}
		
				private void onChangeUserData ()
				{
						updateLvUI ();
				}
		
				/// <summary>
				/// A new highest food can change ad pricing, the right buttons, collection tips and
				/// event progress. The merge window is shown only when popupWindow is set.
				/// </summary>
				private void onChangeMaxFoodIdEvent (int maxFoodId, bool popupWindow)
				{
						onChangeAdBuyFoodEvent ();
						updateRightButtonUI ();
						GuideDataHandler.PostNotification ("FoodCompoundSuccessNotification", null);
						if (popupWindow) {
								MergeFoodWindow window = new MergeFoodWindow (maxFoodId, true);
								SingletonData<PopupManager>.Instance.ShowWindow (window);
						}
						updateCollectUI ();
						updateEventUI ();
						checkPopupRate ();
				}

				private void onChangeLevelEvent (int level)
				{
						LevelUpWindow window = new LevelUpWindow (level, true);
						SingletonData<PopupManager>.Instance.ShowWindow (window);
				}
		
				/// <summary>
				/// When unitMgr cannot place the gourmet, the failure is reported back to the
				/// model.
				/// </summary>
				private void onPrepareAppearGourmetEvent (GourmetConfig gourmetConfig)
				{
						bool b = unitMgr.createGourmet (gourmetConfig);
						if (!b) {
								mainData.createGourmetFail ();
						}
				}
		
				/// <summary>
				/// Marks the gourmet's right button to play its start-in animation on the next
				/// right-button refresh.
				/// </summary>
				private void onAppearGourmetEvent (GourmetConfig gourmetConfig)
				{
						RightButtonUIData uiData = mainData.getRightButtonUIData (gourmetConfig);
						uiData.rightPlayedStatus = RightPlayedStatus.ShowInStart;
						updateRightButtonUI ();
				}
		
				private void onDisappearGourmetEvent (GourmetConfig gourmetConfig)
				{
						mainData.SetRemoveRightButtonUIDataStatus (gourmetConfig);
						updateRightButtonUI ();
				}

				public void UpdateDisappearRightButtonUIData (int id)
				{
						mainData.RemoveRightButtonUIData (id);
						updateRightButtonUI ();
				}

				public void onChangeAdBuyFoodEvent ()
				{                
						this.tableNode.shopBtn.ShowFree (this.mainData.adsHadFree);
				}
		
				/// <summary>
				/// The cutting-board page is the plate count clamped to 8..15; for example, 6
				/// plates show page "8" and 20 show page "15". Plate status is updated first, then
				/// fixFoods runs, then fill positions are recomputed.
				/// </summary>
				private void onCompleteUnlockPlateData ()
				{
						int _selectedPageIndex = Mathf.Clamp (mainData.currentPlateCount, 8, 15);
			
						this.tableNode.cuttingBoardNode.countStatus.selectedPage = _selectedPageIndex.ToString ();
						foreach (Plate plate in this.unitMgr.plates) {
								plate.updateStatusByData ();
						}
						this.unitMgr.fixFoods ();
						foreach (Plate plate in this.unitMgr.plates) {
								plate.updateFillUnitPosition ();
						}
				}
		
				/// <summary>
				/// Queues the unlock animation only when a window is on top.
				/// </summary>
				private void onUnlockChefEvent ()
				{
						var window = SingletonData<PopupManager>.Instance.GetTopWindow ();
						if (window != null) {
								SingletonData<PopupManager>.Instance.AddAnimation (AnimationOption.ChefUnlock);
						}
				}
		
				private void onSelectChefEvent ()
				{
						this.updateChefUI ();
						this.updateOutputUI ();
						this.updateBuyButtonUI ();
				}

				private void onReloadEventStatusEvent ()
				{
						worldMapBtn.ReloadView ();
				}

				private void onEventRefreshOverEvent ()
				{
						worldMapBtn.ReloadView ();
				}

				private void onUnlockEventEvent (int eventId)
				{
						SingletonData<PopupManager>.Instance.UnlcokEventId = eventId;
						SingletonData<PopupManager>.Instance.AddPopupOption (PopupNodeOption.EventUnlockNode);
				}
		
				/// <summary>
				/// "speedup" refreshes the speed button and output. "gourmet" refreshes output and
				/// then either starts the gourmet effects or flags them to stop, depending on
				/// isExpired.
				/// </summary>
				private void onExpireChangeEvent (ResourceMultipleData multipleData)
				{
						if (multipleData.module == "speedup") {
								updateSpeedButtonUI ();
								updateOutputUI ();
						} else if (multipleData.module == "gourmet") {
								updateOutputUI ();		
								if (!multipleData.isExpired) {
										startGourmetAnimation ();
								} else {
										stopGourmetAnimation ();
								}
						}
				}
		
				private void onExpireOverEvent (ResourceMultipleData multipleData)
				{
						if (multipleData.module == "speedup") {
								updateSpeedButtonUI ();
								updateOutputUI ();
						} else if (multipleData.module == "gourmet") {
								updateOutputUI ();		
								stopGourmetAnimation ();
						}
				}

				/// <summary>
				/// Tells the model whether the newspaper was placed; the collection tip refreshes
				/// only on success.
				/// </summary>
				private void onAppearNewspaperEvent (NewspaperData newspaperData)
				{
						bool b = unitMgr.createNewspaper (newspaperData);
						if (b) {
								mainData.createNewspaperSucc ();
								updateCollectUI ();
						} else {
								mainData.createNewspaperFail ();
						}
				}

				/// <summary>
				/// checkOvertime decides which alert type is shown.
				/// </summary>
				private void onEvenUnlockOverEvent ()
				{
						string eventWindowType = mainData.currentEventData.checkOvertime () ? "eventOvertime" : "eventTimeOut";
						SingletonData<PopupManager>.Instance.ShowWindow (new EventAlertWindow (mainData.currentEventData, eventWindowType, true, null));
				}
		
				/// <summary>
				/// Writes the remaining limit time as an hour clock into the board's time node,
				/// which must be an EventTimeNode2.
				/// </summary>
				private void onEventUnlockUpdateEvent ()
				{
						CommonUI.EventTimeNode2 timeNode = (CommonUI.EventTimeNode2)this.userLevelNode.userBoardNode.timeNode;
						timeNode.timeLabel.text = DateTimeFormatter.ClockHour.GetFormatString (mainData.currentEventData.limitRemainTime);
				}
		
				private void onStartSubscriptionEvent (ResourceMultipleData multipleData)
				{
				}
		
				private void onStopSubscriptionEvent (ResourceMultipleData multipleData)
				{
				}

				/// <summary>
				/// One-time rate prompt: it fires outside events once the max food id reaches 8 and
				/// the stored count is zero. The count is saved at once, so later checks skip the
				/// prompt.
				/// </summary>
				private void checkPopupRate ()
				{
						if (!mainData.currentEventData.isEvent && mainData.currentMaxId >= 8 && DataHandler<StatDataHandler>.Instance.popupRateWindowCount == 0) {
								DataHandler<StatDataHandler>.Instance.popupRateWindowCount++;
								DataHandler<StatDataHandler>.Instance.SaveCacheData ();
								SingletonData<PopupManager>.Instance.AddPopupOption (PopupNodeOption.RateShow);
						}
				}
		}
}
