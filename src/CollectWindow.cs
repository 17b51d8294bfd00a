/*
 * Shows a two-tab collection popup. Tab 0 lists every event's foods; tab 1 lists newspaper
 * entries, with the food entries first and the level entries after them. The status controller
 * drives onChangeStatus, which reloads the shared list and sets _type. The item renderer and item
 * provider both read _type to pick the cell class and cell URL. After each reload, the list
 * scrolls toward an entry chosen by the education data. While the window is open, gem UI reloads
 * are suspended and resource changes update the awards tip, and may queue the piggy bank window.
 * The global piggy bank button slides in on show; either CloseBtnEvent or OnHide restores the gem
 * UI, depending on whether that button is visible.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using CommonUI;

public class CollectWindow : PopupWindow<CollectUI.CollectMainNode>
{
		public const int Food = 0;
		public const int Awards = 1;

		/// <summary>
		/// Always Food or Awards after a reload; itemRenderer and itemProvider branch on it.
		/// </summary>
		int _type;

		BaseUISource _uiSource;

		EventData[] _eventDatas;

		/// <summary>
		/// Set by onChangeResourceEvent. When true, closing or hiding plays the gem animation and a
		/// haptic.
		/// </summary>
		public bool hasClaim;

		NewspaperData[] _newspaperDatas ;

		/// <summary>
		/// Height of an event title block, height of one row of food cells, and cells per row, used
		/// only by moveFoodPosY. _rowCount is a float so that the division there is not integer
		/// division.
		/// </summary>
		float _titleH = 170;
		float _itemH = 246;
		float _rowCount = 5;

		public CollectWindow (int type = Food)
		{
				_uiSource = new BaseUISource (true, "CollectUI", "CollectEffectUI");
				AddUISource (_uiSource);
				PackageName = "CollectUI";
				ResourceName = "CollectMainNode";
				windowAniType = WindowAniType.Normal;
				// Reset to false in CloseBtnEvent or OnHide, whichever branch matches the piggy
				// button's visibility.
				educationNode.StopReloadResourceGemUI = true;
				// Unsubscribed in Dispose.
				educationData.changeResourceEvent += onChangeResourceEvent;
				_type = type;
		}
	
		public override void Dispose ()
		{
				educationData.changeResourceEvent -= onChangeResourceEvent;
				_uiSource.RemovePackage ();
				base.Dispose ();
		}
	
		protected override void OnInit ()
		{
				base.OnInit ();
				_eventDatas = educationData.allEventDataList;
				// Example: with 3 food entries and 2 level entries, indices 0 to 2 hold food data
				// and indices 3 to 4 hold level data.
				_newspaperDatas = new NewspaperData[educationData.newspaperLevelDatas.Length + educationData.newspaperFoodDatas.Length];
				educationData.newspaperFoodDatas.CopyTo (_newspaperDatas, 0);
				educationData.newspaperLevelDatas.CopyTo (_newspaperDatas, educationData.newspaperFoodDatas.Length);

				// language
				_mainNode.mainNode.tabBtn1.text = "COMMON".LocalizedStringForKey ();
				_mainNode.mainNode.tabBtn1.selectedTitle = "COMMON".LocalizedStringForKey ();
				_mainNode.mainNode.tabBtn2.text = "AWARDS".LocalizedStringForKey ();
				_mainNode.mainNode.tabBtn2.selectedTitle = "AWARDS".LocalizedStringForKey ();
				var tempAwardsBtn = _mainNode.mainNode.tabBtn2 as ButtonUI.TapButton; 
				var tiptEft = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_414", 2, tempAwardsBtn.tipsGraph);
				tiptEft.setAnimation("ui2", true);
				// Visibility follows hasClaimNewspaperCollectReward and is recomputed in
				// onChangeResourceEvent.
				tempAwardsBtn.tipsGraph.visible = educationData.hasClaimNewspaperCollectReward ();
				_mainNode.mainNode.status.onChanged.Add (onChangeStatus);
				_mainNode.mainNode.list.itemRenderer = itemRenderer;
				// Both callbacks branch on _type, so each reload method sets _type before changing
				// numItems.
				_mainNode.mainNode.list.itemProvider = itemProvider;
				_mainNode.mainNode.showType.selectedIndex = 1;
				//change to food tab
				if (_type == Food) {
						// The food branch reloads directly. The awards branch has no direct reload
						// and relies on the onChanged handler registered above to call
						// reloadAwardsList.
						_mainNode.mainNode.status.selectedIndex = 0;
						reloadFoodList ();
				} else {
						_mainNode.mainNode.status.selectedIndex = 1;

				}
		}
	
		void onChangeStatus ()
		{
				if (_mainNode.mainNode.status.selectedIndex == 0) {
						// food tab
						reloadFoodList ();
				} else if (_mainNode.mainNode.status.selectedIndex == 1) {
						// awards tab
						reloadAwardsList ();
				}
		}
	
		void reloadFoodList ()
		{
				_type = Food;
				// Clearing to zero first drops the existing cells, so every cell is created again
				// through itemProvider for the current _type rather than kept as the other tab's
				// cell type.
				_mainNode.mainNode.list.numItems = 0;
				_mainNode.mainNode.list.numItems = _eventDatas.Length;
				_mainNode.mainNode.list.scrollItemToViewOnClick = false;
				moveFoodPosY ();
		}
	
		void reloadAwardsList ()
		{
				_type = Awards;
				_mainNode.mainNode.list.numItems = 0;
				_mainNode.mainNode.list.numItems = _newspaperDatas.Length;
				_mainNode.mainNode.list.scrollItemToViewOnClick = true;
				moveAwardsPosY ();
		}

		/// <summary>
		/// Scrolls so that the food returned for the claimable event sits about mid-list. Each
		/// earlier event adds a title plus its rows: an event with MaxFoodId 12 adds 170 +
		/// ceil(12/5)·246 = 908 to the starting 170, giving 1078. A claimable food id of 7 then
		/// adds ceil(7/5)·246 = 492; with a list height of 1000, half of it (500) is subtracted,
		/// giving 1070.
		/// </summary>
		void moveFoodPosY() {
				var claimFoodCollectRewardEventData = educationData.getClaimFoodCollectRewardEventData ();
				if (claimFoodCollectRewardEventData == null) {
						_mainNode.mainNode.list.scrollPane.posY = 0;
						return;
				}
				var claimFoodId = educationData.getClaimFoodCollectRewardFoodId (claimFoodCollectRewardEventData);
				// A food id of 0 is treated the same as no event: scroll to the top.
				if (claimFoodId == 0) {
						_mainNode.mainNode.list.scrollPane.posY = 0;
						return;
				}
				float posY = _titleH;
				foreach (var item in _eventDatas) {
						// The loop stops at the first event whose id is at least the claimable
						// event's id, so the offset counts only the entries before it in array
						// order.
						if (item.id >= claimFoodCollectRewardEventData.id) {
								break;
						}
						var row = Mathf.CeilToInt (item.config.MaxFoodId / _rowCount);
						posY += _titleH + row * _itemH;
				}
				var currentRow = Mathf.CeilToInt (claimFoodId / _rowCount);
				posY += currentRow * _itemH - _mainNode.mainNode.list.height / 2;
				_mainNode.mainNode.list.scrollPane.posY = posY;
		}

		/// <summary>
		/// Picks the last index whose status is not 1 and whose hasClaimCollectReward is false,
		/// then steps one further while that leaves room below. Example: with 10 entries, index 5
		/// becomes 6 because 7 &lt; 9, but index 7 stays 7. Index 0 is never moved.
		/// </summary>
		void moveAwardsPosY() {
				int scrollToViewIndex = 0;
				for (int i = 0; i < _newspaperDatas.Length; i++) {
						var _data = _newspaperDatas [i];
						if (_data.status != 1) {
							var hasCollectReward = educationData.hasClaimCollectReward (_data.collectKey);
							if (!hasCollectReward) {
								scrollToViewIndex = i;
							}
						}
				}
				if (scrollToViewIndex != 0 && scrollToViewIndex + 2 < _newspaperDatas.Length -1) {
					scrollToViewIndex++;
				}
				_mainNode.mainNode.list.ScrollToView (scrollToViewIndex);
		}

		// 中间的弹出动画
		protected override void MiddleShowAnimationHook ()
		{
				base.MiddleShowAnimationHook ();
				
						// The node's showAni transition plays from this middle hook.
						_mainNode.mainNode.showAni.Play ();
		}
	
		void itemRenderer (int index, GObject obj)
		{
				if (_type == Food) {
						var tempObj = obj as CollectUI.CollectCommonNode;
						tempObj.reloadView (_eventDatas [index]);
				} else if (_type == Awards) {
						var tempObj = obj as CollectUI.CollectAwardsCellNode;
						tempObj.reloadView (_newspaperDatas [index], educationData);
				}
		}
	
		string itemProvider (int index)
		{
				if (_type == Food) {
						// Each tab maps to a single cell resource URL; any other _type gives an
						// empty string.
						return "ui://ahxreagfpvl94";
				} else if (_type == Awards) {
						return "ui://ahxreagfdsuq9";
				} else {
						return string.Empty;
				}
		}
		
		void onChangeResourceEvent (int id)
		{
				// Only id 2 is handled; any other id is ignored.
				if (id == 2) {
						hasClaim = true;
						var tempAwardsBtn = _mainNode.mainNode.tabBtn2 as ButtonUI.TapButton; 
						tempAwardsBtn.tipsGraph.visible = educationData.hasClaimNewspaperCollectReward ();
						if (educationData.piggyBankData.popupWindow) {
								// The flag is cleared before the delayed show, so later id 2
								// events do not queue the piggy bank window again.
								educationData.piggyBankData.popupWindow = false;
								var seq = _mainNode.CreateSequence (true);
								// A delay of 24/36 of a second, about 0.67 s, before
								// PiggyBankWindow is handed to PopupManager.
								seq.AppendInterval (24f / 36f);
								seq.OnComplete (() => {
										var window = new PiggyBankWindow ();
										SingletonData<PopupManager>.Instance.ShowWindow (window);
								});
						}
				} 
		}



		// 界面附加显示动画
		protected override void ShowAnimation (TweenCallback callback)
		{
				var piggyPos = _mainNode.goldPigBtn.xy;
				// Stores the button's resting position in root coordinates before the global
				// button is placed above the screen; playPigBtnHide reads it too.
				_piggyBankBtnXY = _mainNode.TransformPoint (piggyPos, GRoot.inst);
				// Starting height is the node button's height plus 100 above the top edge;
				// playPigBtnHide uses the same value as its hidden height.
				piggyPos.y = -_mainNode.goldPigBtn.actualHeight - 100;
				Global.Instance.ShowPiggyBankBtn(piggyPos);
				base.ShowAnimation (callback);
				var pigBtn = Global.Instance.PiggyBankBtn;
				if (pigBtn == null || !pigBtn.visible) {
						return;
				}
				var seq = pigBtn.CreateSequence (true);
				// Drops past the rest point by 200, rises to 100 above it, dips 27 below it, then
				// settles, over 46/60 of a second in total. The button becomes touchable only when
				// the sequence completes.
				seq.Append (pigBtn.DoTweenMoveY (_piggyBankBtnXY.y + 200, 14f / 60f))
				   .Append (pigBtn.DoTweenMoveY (_piggyBankBtnXY.y - 100, 12f / 60f))
				   .Append (pigBtn.DoTweenMoveY (_piggyBankBtnXY.y + 27, 10f / 60f))
				   .Append (pigBtn.DoTweenMoveY (_piggyBankBtnXY.y, 10f / 60f))
				   .OnUpdate (() => {
					pigBtn.InvalidateBatchingState();
				})
				   .OnComplete (() => {
					pigBtn.touchable = true;
				});
		}
		
		Vector2 _piggyBankBtnXY;
		
		// 界面关闭事件
		public override void CloseBtnEvent ()
		{
				// When the piggy button is absent or hidden, close restores the gem UI here;
				// otherwise OnHide does it and also slides the button out.
				var goldPigBtn = Global.Instance.PiggyBankBtn;
				if (goldPigBtn == null || !goldPigBtn.visible) {
						educationNode.StopReloadResourceGemUI = false;
						if (hasClaim) {
								educationNode.runGemAnimation ();
								TapticEngine.TriggerError ();
						}
						educationNode.updateCollectUI ();
				}
				base.CloseBtnEvent ();
		}

		protected override void OnHide ()
		{
				var goldPigBtn = Global.Instance.PiggyBankBtn;
				if (goldPigBtn != null && goldPigBtn.visible) {
						educationNode.StopReloadResourceGemUI = false;
						float time = 0;
						// After a claim, touches are cut and running actions stopped before the
						// hide sequence starts.
						if (hasClaim) {
								educationNode.runGemAnimation ();
								TapticEngine.TriggerError ();
								goldPigBtn.touchable = false;
								goldPigBtn.stopAllActions (false);
						}
						// time is always 0 on this path, so the standby call and the slide out
						// start at once.
						playPigBtnHide (time);
						educationNode.updateCollectUI ();
				}
		}

		/// <summary>
		/// After the optional delay, calls runPiggyBankStandby, dips 40 below the stored rest y,
		/// then rises to the hidden height and hides the button, over 24/60 of a second of
		/// movement.
		/// </summary>
		public void playPigBtnHide(float time = 0) {
				var pigBtn = Global.Instance.PiggyBankBtn;
				if (pigBtn == null || !pigBtn.visible) {
						return;
				}
				var hiddenY = -_mainNode.goldPigBtn.actualHeight - 100;
				var seq = pigBtn.CreateSequence (true);
				seq.AppendInterval(time).AppendCallback(()=>{
					pigBtn.runPiggyBankStandby();
				}).Append (pigBtn.DoTweenMoveY (_piggyBankBtnXY.y + 40, 14f / 60f))
				   .Append (pigBtn.DoTweenMoveY (hiddenY, 10f / 60f))
				   .OnComplete (() => {
						pigBtn.visible = false;
				});
		}
}
