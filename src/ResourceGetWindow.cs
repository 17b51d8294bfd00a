/*
 * Shows a list of rewards and grants them when the window closes. The constructors chain: the
 * no-argument one uses the static VIPUnclaimRewardId as a VIP reward, the id constructor looks up
 * the reward list, and the list constructor sets the layout and suspends gem and gold UI reloads.
 * On close, each item is handled by its config Type. Resource and timeProp items are claimed
 * directly with a gem or gold animation and a haptic. Food, multipleSpeed and multipleGold items
 * are queued in PopupManager for an interstitial turntable popup. The UI reloads are then resumed.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using Google.Protobuf;

using UnityEngine;
using UnityEngine.Events;
using Action = System.Action;
using CommonUI;

public class ResourceGetWindow : PopupWindow<CommonUI.ResourceGetMainNode>
{

		List<ObjectKeyCount> _objectKeyCounts;
		public static int VIPUnclaimRewardId = 0;
		bool _isVip;
		bool _useTimeProp;
		bool _isTurntable;

		/// <summary>
		/// The constructor initializer reads the static id before this body clears it, so the next
		/// no-argument window gets 0 unless the id is set again.
		/// </summary>
		public ResourceGetWindow() : this(VIPUnclaimRewardId, true)
		{
				VIPUnclaimRewardId = 0;
		}

		/// <summary>
		/// Runs the list constructor with null first; this body then replaces the list with the
		/// looked-up rewards, with useTimeProp and isTurntable left false.
		/// </summary>
		public ResourceGetWindow (int rewardId, bool isVip = false) : this(null, isVip)
		{
				_objectKeyCounts = ConfigHandler<RewardDataHandler>.Instance.GetRewardList (rewardId);
		}
	
		public ResourceGetWindow (List<ObjectKeyCount> objectKeyCounts, bool isVip = false, bool useTimeProp = false, bool isTurntable = false)
		{
				PackageName = "CommonUI";
				ResourceName = "ResourceGetMainNode";
				_objectKeyCounts = objectKeyCounts;
				_isVip = isVip;
				_useTimeProp = useTimeProp;
				_isTurntable = isTurntable;
				// Resumed near the end of CloseBtnEvent.
				educationNode.StopReloadResourceGemUI = true;
				educationNode.StopReloadResourceGoldUI = true;
				CanAppQuit = false;
		}
	
		public override void Dispose ()
		{
				base.Dispose ();
		}
	
		protected override void OnInit ()
		{
				base.OnInit ();
				_mainNode.mainNode.getBtn.onClick.Add (getBtnEvent);
				_mainNode.mainNode.rewardList.itemRenderer = itemRenderer;
				_mainNode.mainNode.rewardList.itemProvider = itemProvider;
				_mainNode.mainNode.rewardList.numItems = _objectKeyCounts.Count;
				_mainNode.mainNode.status.selectedIndex = _isVip ? 1 : 0;
		}
	
		void getBtnEvent ()
		{
				CloseBtnEvent ();
		}
	
		public override void CloseBtnEvent ()
		{
				bool shakeDevice = false;
				// Items are added to the list read from InsertKeyCountList; when it is non-empty,
				// the list is assigned back before the popup option is added.
				var interstitialTurntableList = SingletonData<PopupManager>.Instance.InsertKeyCountList;
				var turntableRewardList = new List<ObjectKeyCount>();
				foreach (var item in _objectKeyCounts) {
						var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig (item.Key);
						if (config.Type == "resource") {
								// Only the resourceGem key runs the gem animation; every other
								// resource key runs the gold animation.
								if (item.Key == "resourceGem") {
										EducationUI.EducationNode.Instance.runGemAnimation ();
										shakeDevice = true;
								} else {
										educationNode.runGoldAnimation ();
										shakeDevice = true;
								}
								turntableRewardList.Add(item);
						} else if (config.Type == "timeProp") {
								educationNode.runGoldAnimation ();
								shakeDevice = true;

								turntableRewardList.Add (item);
						} else if (config.Type == "food" 
								|| config.Type == "multipleSpeed" 
								|| config.Type == "multipleGold" ) {
							// These items are not claimed here; they are left for the interstitial
							// turntable popup. Items of any other Type are neither claimed nor
							// queued.
							interstitialTurntableList.Add (item);
						}
				}
				if (shakeDevice) {
						TapticEngine.TriggerError ();
				}
				if (!_isTurntable) {
						//udpate data
						if (turntableRewardList.Count > 0) {
								// The normal path claims only when at least one direct reward
								// exists; the turntable path below calls claimTurntableReward even
								// with an empty list.
								educationData.claimRewardListByParameters (turntableRewardList, new ClaimRewardParameters (false, 4, _useTimeProp));
						}
						if (interstitialTurntableList.Count > 0) {
								SingletonData<PopupManager>.Instance.InsertKeyCountList = interstitialTurntableList;
								SingletonData<PopupManager>.Instance.AddPopupOption (PopupNodeOption.InterstitialTurntable);
						}
				} else {
					 
						educationData.claimTurntableReward (turntableRewardList);
						 
						if (interstitialTurntableList.Count > 0) {
						 
								SingletonData<PopupManager>.Instance.InsertKeyCountList = interstitialTurntableList;
								SingletonData<PopupManager>.Instance.AddPopupOption (PopupNodeOption.InterstitialTurntable);
						}
				}
				// Reloads resume only after claiming, so the gem and gold UI refresh after the
				// animations have started.
				educationNode.StopReloadResourceGemUI = false;
				educationNode.StopReloadResourceGoldUI = false;
				base.CloseBtnEvent ();
		}
	
		void itemRenderer (int index, GObject obj)
		{
				// Picks the cell class by Type; for a Type with no branch, the cell is left
				// unfilled.
				var temp = _objectKeyCounts [index];
				var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig (temp.Key);
				if (config.Type == "resource" || config.Type == "timeProp") {
						var tempObj = obj as CommonUI.RewardCellNode;
						tempObj.reloadData (temp);
				} else if (config.Type == "food" || config.Type == "multipleGold") {
						var tempObj = obj as CommonUI.RewardCellGoldPlateNode;
						tempObj.reloadData (temp);
				} else if (config.Type == "multipleSpeed") {
						var tempObj = obj as CommonUI.RewardCellSpeedNode;
						tempObj.reloadData (temp);
				}
		}
	
		/// <summary>
		/// Resource and timeProp share one URL, food and multipleGold share another, and
		/// multipleSpeed has its own; any other Type falls back to the resource URL.
		/// </summary>
		string itemProvider (int index)
		{
				var temp = _objectKeyCounts [index];
				var config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig (temp.Key);
				if (config.Type == "resource") {
						return "ui://qplaitbvpeuve";
				} else if (config.Type == "timeProp") {
						return "ui://qplaitbvpeuve";
				} else if (config.Type == "food") {
						return "ui://qplaitbvormotadiy4";
				} else if (config.Type == "multipleGold") {
						return "ui://qplaitbvormotadiy4";
				} else if (config.Type == "multipleSpeed") {
						return "ui://qplaitbvormotadiy3";
				}
				return "ui://qplaitbvpeuve";
		}
}
