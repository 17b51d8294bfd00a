/*
 * Batches UI refreshes into one pass per frame. The public update methods only record an id in
 * _uiCounts, so several requests in one frame collapse into one. lateUpdateUI then runs the
 * matching late-update method for each recorded id and clears the set. startUI binds the gem
 * resource node, localizes the gold format, requests every part once, and queues the event reward
 * popup for open events.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				/// <summary>
				/// Format for gold amounts; startUI replaces it with the localized form.
				/// </summary>
				public static string GoldShowString = "$ {0}";

				private int _currentCircleCount;
				private int _maxCircleCount;
				private CommonUI.ResourceNode _gemResourceNode;

				public void startTrashAnimation ()
				{
						trashBtn.TweenScale (Vector2.one * 1.3f, 1f / 30f);
				}

				public void stopTrashAnimation ()
				{
						trashBtn.TweenScale (Vector2.one, 1f / 30f);
				}

				/// <summary>
				/// Keys are UI part ids. The value is always 1, so the dictionary works as a set.
				/// </summary>
				private Dictionary<int, int> _uiCounts;

				private void startUI ()
				{
						Global.Instance.UpdateLoadingNodeView ();
						this._gemResourceNode = this.gemResourceNode as CommonUI.ResourceNode;
			
						GoldShowString = Common.LocalizedStringForKey ("$ {0}", true);
			
						_uiCounts = new Dictionary<int, int> ();
			
						startChefUI ();

						startRightBtnUI ();
			
						updateResourceGoldUI ();
						updateResourceGemUI ();
						updateOutputUI ();
						updateLvUI ();
						updateChefUI ();
						updateCollectUI ();
						updateRightButtonUI ();
			
						updateSpeedButtonUI ();
						updateEventUI ();
			
						updateUserNameUI ();

						// Only open events queue the reward popup and fill the timer label at once
						// instead of waiting for the first tick.
						if (this.mainData.currentEventData.status == EventStatus.Open && this.mainData.currentEventData.isEvent) {
								SingletonData<PopupManager>.Instance.AddPopupOption (PopupNodeOption.EventShowReward);
								onEventUnlockUpdateEvent ();
						}
				}
		
				private void stopUI ()
				{
						this._unlockChefDatas = null;
						Global.Instance.RemovePiggyBankBtn ();
				}

				private void lateUpdateUI (float dt)
				{
						// Dictionary order, not key order, sets the sequence. The ids map as 1
						// output, 2 gold, 3 gem, 4 buy button, 5 level, 6 chefs, 7 right buttons,
						// 8 speed, 9 event, 10 collection, 11 name.
						if (_uiCounts.Count == 0) {
								return;
						}
						foreach (KeyValuePair<int, int> pair in _uiCounts) {
								switch (pair.Key) {
								case 1:
										lateUpdateOutputUI ();
										break;
								case 3:
										lateUpdateResourceGemUI ();
										break;
								case 2:
										lateUpdateResourceGoldUI ();
										break;
								case 4:
										lateUpdateBuyButtonUI ();
										break;
								case 5:
										lateUpdateLvUI ();
										break;
								case 6:
										lateUpdateChefUI ();
										break;
								case 7:
										lateUpdateRightButtonUI ();
										break;
								case 8:
										lateUpdateSpeedButtonUI ();
										break;
								case 9:
										lateUpdateEventUI ();
										break;
								case 10:
										lateUpdateCollectUI ();
										break;
								case 11:
										lateUpdateNameUI ();
										break;
								default:
										break;
								}
						}
			
						// Cleared only after the loop. The late-update methods must not request
						// updates, because changing the dictionary during enumeration throws.
						_uiCounts.Clear ();
				}
		
				/// <summary>
				/// Repeated requests overwrite the same key, so each part refreshes at most once
				/// per frame.
				/// </summary>
				private void addUpdateUI (int ui)
				{
						_uiCounts [ui] = 1;
				}

				public void updateOutputUI ()
				{
						addUpdateUI (1);
				}
		
				/// <summary>
				/// Gold changes affect affordability, so the buy button is flagged as well.
				/// </summary>
				public void updateResourceGoldUI ()
				{
						addUpdateUI (2);
			
						updateBuyButtonUI ();
				}

				public void updateResourceGemUI ()
				{
						addUpdateUI (3);
				}

				public void updateBuyButtonUI ()
				{
						addUpdateUI (4);
				}

				public void updateLvUI ()
				{
						addUpdateUI (5);
				}

				public void updateChefUI ()
				{
						addUpdateUI (6);
				}
		
				public void updateCollectUI ()
				{					
						addUpdateUI (10);
				}
		
				public void updateRightButtonUI ()
				{
						addUpdateUI (7);
				}
		
				public void updateSpeedButtonUI ()
				{
						addUpdateUI (8);
				}
		
				/// <summary>
				/// Outside events this flags nothing, so the event button is left unchanged.
				/// </summary>
				public void updateEventUI ()
				{
						if (this.mainData.currentEventData.isEvent) {
								addUpdateUI (9);
						}
				}
		
				public void updateUserNameUI ()
				{
						addUpdateUI (11);
				}
				
				/// <summary>
				/// Shows total output per time unit and refreshes the cached offline output outside
				/// events. The board's boost state is 1 while either speedup or gourmet is active,
				/// and the circle count is written as current/max, for example 3/10.
				/// </summary>
				public void lateUpdateOutputUI ()
				{
						string str1 = this.mainData.getAllFoodOutputByLogic (true).toMPString ();
						this.userLevelNode.userBoardNode.outputGoldLabel.text = string.Format ("{0}/{1}", str1, ConfigHandler<LocalizableDataHandler>.Instance.TimeUnitS);
						if (!mainData.currentEventData.isEvent) {
								DataHandler<FoodDataHandler>.Instance.mainSceneOutput = this.mainData.getOfflineOutputByNotification ().toMPString ();
						}
						this.userLevelNode.userBoardNode.aniStatus.selectedIndex = this.mainData.speedupMultipleData.isExpired == false || mainData.gourmetMultipleData.isExpired == false ? 1 : 0;
			

						this._currentCircleCount = this.mainData.getFoodCircleCount ();
						this._maxCircleCount = this.mainData.maxCircle;
						this.tableNode.startNode.circleNode.circleLabel.text = string.Format ("{0}/{1}", this._currentCircleCount, this._maxCircleCount);
				}

				public void lateUpdateResourceGemUI ()
				{
						startGemLabelAnimation ();
				}

				public void lateUpdateResourceGoldUI ()
				{
						startGoldLabelAnimation ();
				}

				public void lateUpdateBuyButtonUI ()
				{
						int foodId = this.mainData.currentBuyId;
						double foodCost = this.mainData.getFoodCostByLogic (foodId);
						double totalGold = this.mainData.getTotalGold;
						FoodUIData data = mainData.getFoodUIData (foodId);
						this.quickBuyButton.iconNode.iconNode.url = data.objectConfig.FullUrl;
						// Gold equal to the cost is enough, as when buying.
						this.quickBuyButton.canBuyStatus.selectedIndex = foodCost <= totalGold ? 1 : 0;
						quickBuyButton.countLabel.text = string.Format (GoldShowString, foodCost.toMPString ());
				}

				/// <summary>
				/// The experience bar is a percentage of the level's requirement; for example, 30
				/// exp of 120 needed sets it to 25.
				/// </summary>
				public void lateUpdateLvUI ()
				{
						GameUserData userData = mainData.userData;
						this.userLevelNode.levelNode.levelLabel.text = userData.userLevel.ToString ();
						this.userLevelNode.userBoardNode.expBar.value = 100.0f * userData.exp / mainData.getNeedExp (userData.userLevel);
				}
		
				public void lateUpdateCollectUI ()
				{
						bool hadTips = this.mainData.hasClaimCollectReward ();
						this.handbookBtn.HadTips (hadTips);
				}
		
				public void lateUpdateSpeedButtonUI ()
				{
						this.tableNode.speedBtn.UpdateData ();
				}
		
				public void lateUpdateEventUI ()
				{
						this.userLevelNode.eventBtn.icon = mainData.currentEventData.uiData.objectConfig.FullUrl;
						this.userLevelNode.eventBtn.text = mainData.currentEventData.uiData.simpleCompleteProgressString;
				}

				/// <summary>
				/// Falls back to the localized "my restaurant" when the name is empty or null.
				/// </summary>
				private void lateUpdateNameUI ()
				{
						string nickName = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
						if (nickName == string.Empty || nickName == null) {
								nickName = Common.LocalizedStringForKey ("my restaurant", true);
						}
						this.userLevelNode.userBoardNode.userLabel.text = nickName;
				}
		}
}
