/*
 * Runs the main education screen's lifecycle and shared animations. Awake is called from
 * ConstructFromResource; it starts the partial-class subsystems in a fixed order and registers
 * GameUpdate with Timers, and OnDestroy tears them down once. Gold and gem labels count toward new
 * totals over ten frames, stepped from lateUpdateAnimation, and pulse in scale whenever the total
 * changes. A state machine in entranceAnimeStatus, advanced from updateEntrance, plays the
 * first-login entrance and then hands control to the popup manager. The file also spawns Spine
 * effects for gourmet bonuses, reward pickups and piggy-bank flights, and shows short-lived notice
 * labels for server error codes.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using Spine.Unity;
using GameLib.NotificationCenter;

namespace EducationUI
{
		public partial class EducationNode : GComponent
		{
				/// <summary>
				/// Gem counter state: the value on screen, the value being counted toward, the
				/// amount added per step, the current step and the step count.
				/// </summary>
				private double _showGemCount;
				private double _targetShowGemCount;
				private double _increaseShowGemCount;
				private int _currentGemCount;
				private int _gemCount;
				//金币
				private double _showGoldCount;
				/// <summary>
				/// Gold mirror of the gem counter fields; these values drive both the total gold
				/// label and the event gold label.
				/// </summary>
				private double _targetShowGoldCount;
				private double _increaseShowGoldCount;
				private int _currentGoldCount;
				private int _goldCount;

				//美食家
				private SkeletonAnimation _gourmetGoldSa1;
				private SkeletonAnimation _gourmetGoldSa2;
				/// <summary>
				/// Created lazily in prepareEnterAnimation and played in
				/// playUserInfoEnterAnimation.
				/// </summary>
				private SkeletonAnimation _userLevelPlateSa;
				/// <summary>
				/// Set by stopGourmetAnimation. The gourmet loop is not cut at once;
				/// GourmetGoldSaEvent ends it at the next matching Spine event.
				/// </summary>
				private bool _needStopGourmetAnimation;
				/// <summary>
				/// While true, the per-frame counter steps return early without advancing, so a
				/// label freezes mid-count and resumes from the same step once the flag is cleared.
				/// </summary>
				public bool StopReloadResourceGoldUI = false;
				public bool StopReloadResourceGemUI = false;

				/// <summary>
				/// Counts quick-buy presses while IsGuide1 is set; quickBuyBtnEvent ignores every
				/// press after the second.
				/// </summary>
				private int _buyBtnCount;

				/// <summary>
				/// Assigned from outside this node; the entrance state machine drives its aniStatus
				/// controller and showInAni transition.
				/// </summary>
				public EducationMainNode parentMainNode;

				/// <summary>
				/// _currentEntranceDelay adds up frame time while in Prepare and is reset on every
				/// status change. _entranceDelay is the threshold and is set to 0 on Prepare, so
				/// Move begins on the first progress frame with a positive dt.
				/// </summary>
				private float _currentEntranceDelay;
				private float _entranceDelay;
				private EntranceAnimeStatus _entranceAnimeStatus;
				private SkeletonAnimation _entranceAnimeSa;

				/// <summary>
				/// Set in Awake and cleared in OnDestroy; quickBuyBtnEvent shows its notices
				/// through it.
				/// </summary>
				public static EducationNode Instance;

				/// <summary>
				/// Width cap for notice labels: text wider than this is laid out again at this
				/// fixed width, with the height sized to fit.
				/// </summary>
				private static float NotificationInfoW = 1238f;

				public void startAnimation ()
				{
				}

				/// <summary>
				/// When the displayed value is 0, as on the first call, the label jumps straight to
				/// the total. Otherwise it sets up a 10-step count toward the total and pulses the
				/// label to 1.3x over 0.1s and back over about 0.133s. Example: showing 100 with a
				/// total of 150 adds 5 per step. A real balance of zero also takes the jump branch.
				/// </summary>
				private void startGemLabelAnimation ()
				{
						if (_showGemCount == 0) {
								_targetShowGemCount = mainData.getTotalGem;
								_showGemCount = _targetShowGemCount;
								_gemResourceNode.titleLabel.text = _showGemCount.toMPString ();
						} else {
								_currentGemCount = 0;
								_gemCount = 10;
								_targetShowGemCount = mainData.getTotalGem;
								_increaseShowGemCount = (_targetShowGemCount - _showGemCount) / _gemCount;
								Sequence _numberTween = _gemResourceNode.titleLabel.CreateSequence (true);
								_numberTween.Append (_gemResourceNode.titleLabel.DoTweenScale (Vector2.one * 1.3f, 0.1f, true));
								_numberTween.Append (_gemResourceNode.titleLabel.DoTweenScale (Vector2.one, 0.08f * (10.0f / 6.0f), true));
						}
				}

				/// <summary>
				/// Follows the same scheme as the gem label, but writes two labels: the total label
				/// through GoldShowString and the event gold label. Both labels pulse.
				/// </summary>
				private void startGoldLabelAnimation ()
				{
						if (_showGoldCount == 0) {
								_targetShowGoldCount = mainData.getTotalGold;
								_showGoldCount = _targetShowGoldCount;
								userLevelNode.userBoardNode.totalGoldLabel.text = string.Format (GoldShowString, _showGoldCount.toMPString ());
								userLevelNode.userBoardNode.eventGoldLabel.text = _showGoldCount.toMPString ();
						} else {
								_currentGoldCount = 0;
								_goldCount = 10;
								_targetShowGoldCount = mainData.getTotalGold;
								_increaseShowGoldCount = (_targetShowGoldCount - _showGoldCount) / _goldCount;
								Sequence _numberTween = userLevelNode.userBoardNode.totalGoldLabel.CreateSequence (true);
								_numberTween.Append (userLevelNode.userBoardNode.totalGoldLabel.DoTweenScale (Vector2.one * 1.3f, 0.1f, true));
								_numberTween.Append (userLevelNode.userBoardNode.totalGoldLabel.DoTweenScale (Vector2.one, 0.08f * (10.0f / 6.0f), true));
								Sequence _numberTween1 = userLevelNode.userBoardNode.eventGoldLabel.CreateSequence (true);
								_numberTween1.Append (userLevelNode.userBoardNode.eventGoldLabel.DoTweenScale (Vector2.one * 1.3f, 0.1f, true));
								_numberTween1.Append (userLevelNode.userBoardNode.eventGoldLabel.DoTweenScale (Vector2.one, 0.08f * (10.0f / 6.0f), true));
						}
				}

				private void lateUpdateAnimation (float dt)
				{
						lateUpdateGoldAnimation ();
						lateUpdateGemAnimation ();
				}

				/// <summary>
				/// Performs one counting step per frame. On the last step it snaps to the target,
				/// so rounding in the increment cannot leave the label off; otherwise it adds the
				/// increment. Once the step reaches _goldCount it does nothing until
				/// startGoldLabelAnimation resets the counter.
				/// </summary>
				private void lateUpdateGoldAnimation ()
				{
						if (_currentGoldCount >= _goldCount || StopReloadResourceGoldUI) {
								return;
						}
						_currentGoldCount++;
						if (_currentGoldCount >= _goldCount) {
								_showGoldCount = _targetShowGoldCount;
						} else {
								_showGoldCount = _showGoldCount + _increaseShowGoldCount;
						}
						userLevelNode.userBoardNode.totalGoldLabel.text = string.Format (GoldShowString, _showGoldCount.toMPString ());
						userLevelNode.userBoardNode.eventGoldLabel.text = _showGoldCount.toMPString ();
				}

				/// <summary>
				/// Gem version of lateUpdateGoldAnimation; it writes only the gem title label.
				/// </summary>
				private void lateUpdateGemAnimation ()
				{
						if (_currentGemCount >= _gemCount || StopReloadResourceGemUI) {
								return;
						}
						_currentGemCount++;
						if (_currentGemCount >= _gemCount) {
								_showGemCount = _targetShowGemCount;
						} else {
								_showGemCount = _showGemCount + _increaseShowGemCount;
						}
						_gemResourceNode.titleLabel.text = _showGemCount.toMPString ();
				}

				/// <summary>
				/// Creates the two gourmet Spine effects on their graph holders the first time,
				/// then loops "ui1" on both. Clearing the flag cancels any pending stop. The
				/// handler is removed before it is added, so repeated calls leave exactly one
				/// subscription on the first effect.
				/// </summary>
				public void startGourmetAnimation ()
				{
						_needStopGourmetAnimation = false;
						if (_gourmetGoldSa1 == null) {
								_gourmetGoldSa1 = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_415", 2.0f, gourmetGoldSaNode1);
						}
						_gourmetGoldSa1.setAnimation ("ui1", true);
						_gourmetGoldSa1.graph.visible = true;
						_gourmetGoldSa1.state.Event -= GourmetGoldSaEvent;
						_gourmetGoldSa1.state.Event += GourmetGoldSaEvent;
			
			
						if (_gourmetGoldSa2 == null) {
								_gourmetGoldSa2 = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_416", 2.0f, gourmetGoldSaNode2);
						}
						_gourmetGoldSa2.setAnimation ("ui1", true);
						_gourmetGoldSa2.graph.visible = true;
				}

				/// <summary>
				/// Only raises the flag; GourmetGoldSaEvent does the actual stop, so the first
				/// effect can play its "ui2" hide animation at the event point.
				/// </summary>
				private void stopGourmetAnimation ()
				{
						_needStopGourmetAnimation = true;
				}

				/// <summary>
				/// Acts only on the event whose string form is "ani.play.eft_ui_415.ui2", and only
				/// while a stop is pending. It hides effect 1 through its "ui2" animation, and it
				/// clears, resets and hides effect 2.
				/// </summary>
				private void GourmetGoldSaEvent (Spine.TrackEntry trackEntry,Spine.Event e)
				{
						if (e.ToString () == "ani.play.eft_ui_415.ui2" && _needStopGourmetAnimation) {
								_gourmetGoldSa1.runHideActionByAnimation ("ui2");
								_gourmetGoldSa2.clearTracks ();
								_gourmetGoldSa2.skeleton.SetToSetupPose ();
								_gourmetGoldSa2.graph.visible = false;
						}
				}

				/// <summary>
				/// Plays a one-shot "eft_ui_417" effect centred on the user level node. The node
				/// moves to sorting layer "21" until the effect's returned delay has passed, then
				/// goes back to NGraphics.sortingLayer. Both gold labels pulse three times during
				/// this.
				/// </summary>
				public void runGoldAnimation ()
				{
						UserLevelNode obj = userLevelNode;
						// Takes the node's centre in its parent's space and converts it to GRoot
						// space, because the effect is a child of GRoot.
						Vector2 v = obj.xy + obj.size * 0.5f;
						v = obj.parent.TransformPoint (v, GRoot.inst);
						SkeletonAnimation node = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_417", 2.0f);
						GRoot.inst.AddChild (node.graph);
						Common.ChangeGraphicsLayer (obj.displayObject, "21");
						node.meshRenderer.sortingLayerName = "30";
						node.graph.xy = v;
						// The returned delay sets the length of the interval before the layer is
						// restored.
						float delayTime = node.runRemoveActionByAnimation ("ui1", true);
						Sequence delayTween = this.userLevelNode.userBoardNode.totalGoldLabel.CreateSequence (true);
						delayTween.AppendInterval (delayTime);
						delayTween.AppendCallback (() => {
				Common.ChangeGraphicsLayer (obj.displayObject, NGraphics.sortingLayer);
				});
			
						Sequence _numberTween = this.userLevelNode.userBoardNode.totalGoldLabel.CreateSequence (true);
						_numberTween.Append (this.userLevelNode.userBoardNode.totalGoldLabel.DoTweenScale (Vector2.one * 1.3f, 0.1f, true));
						_numberTween.Append (this.userLevelNode.userBoardNode.totalGoldLabel.DoTweenScale (Vector2.one, 0.08f * (10.0f / 6.0f), true));
						// SetLoops(3) plays the 1.3x pulse three times.
						_numberTween.SetLoops (3);

						Sequence _numberTween1 = this.userLevelNode.userBoardNode.eventGoldLabel.CreateSequence (true);
						_numberTween1.Append (this.userLevelNode.userBoardNode.eventGoldLabel.DoTweenScale (Vector2.one * 1.3f, 0.1f, true));
						_numberTween1.Append (this.userLevelNode.userBoardNode.eventGoldLabel.DoTweenScale (Vector2.one, 0.08f * (10.0f / 6.0f), true));
						_numberTween1.SetLoops (3);
				}

				/// <summary>
				/// Gem version of runGoldAnimation, using the "ui2" animation. The position is the
				/// node's own xy plus 10% of its size, taken without the root-space conversion that
				/// runGoldAnimation uses.
				/// </summary>
				public void runGemAnimation ()
				{
						GLabel node1 = gemResourceNode;
						Vector2 position1 = node1.xy + node1.size * 0.1f;
						SkeletonAnimation node = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_417", 2.0f);
						GRoot.inst.AddChild (node.graph);
						Common.ChangeGraphicsLayer (node1.displayObject, "21");
						node.meshRenderer.sortingLayerName = "30";
						node.graph.xy = position1;
						float delayTime = node.runRemoveActionByAnimation ("ui2", true);
						Sequence delayTween = this.userLevelNode.userBoardNode.totalGoldLabel.CreateSequence (true);
						delayTween.AppendInterval (delayTime);
						delayTween.AppendCallback (() => {
				Common.ChangeGraphicsLayer (node1.displayObject, NGraphics.sortingLayer);
				});
			
						Sequence _numberTween = this._gemResourceNode.titleLabel.CreateSequence (true);
						_numberTween.Append (this._gemResourceNode.titleLabel.DoTweenScale (Vector2.one * 1.3f, 0.1f, true));
						_numberTween.Append (this._gemResourceNode.titleLabel.DoTweenScale (Vector2.one, 0.08f * (10.0f / 6.0f), true));
						_numberTween.SetLoops (3);
				}

				/// <summary>
				/// Sends ten gem icons along the "locus2" path, from random points near obj to the
				/// centre of the piggy bank's progress bar. Returns at once if the piggy bank
				/// button is missing or hidden.
				/// </summary>
				public void runPiggyBankAni (GObject obj)
				{
						CommonUI.CollectGoldPigButton piggyBankBtn = Global.Instance.PiggyBankBtn;
						if (piggyBankBtn == null || !piggyBankBtn.visible) {
								return;
						}
						int num = 10;
						ObjectConfig objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig ("resource", ResourceData.ResourceGem);
						GProgressBar bar = piggyBankBtn.barNode;
						Vector2 nodeV2 = bar.parent.TransformPoint (bar.xy + bar.size * 0.5f, GRoot.inst);
						Vector2 v2 = obj.parent.TransformPoint (obj.xy, GRoot.inst);
						Vector2 size = obj.size;
						// The start box has obj's size and is centred on obj's position in root
						// space. Example: x 500 and width 100 give minX 450 and maxX 550.
						float minX = v2.x - size.x * 0.5f;
						float maxX = v2.x + size.x * 0.5f;
						float minY = v2.y - size.y * 0.5f;
						float maxY = v2.y + size.y * 0.5f;
						for (int i = 0; i < num; i++) {
								Vector2 v21 = new Vector2 (FloatConvert.toCCRandom01 (maxX - minX) + minX, FloatConvert.toCCRandom01 (maxY - minY) + minY);
								Global.Instance.SetLocusAnimation (v21, nodeV2, objectConfig, true, false, 1.5f, "locus2");
						}
				}

				/// <summary>
				/// The setter drives the entrance state machine: each assignment resets the delay
				/// timer and runs the entry action for the new state. Prepare creates the
				/// "eft_ui_423" effect in the parent's entrance background and sets the main node's
				/// aniStatus to 1. Move plays "ui2" and the showInAni transition, whose completion
				/// sets Over. Over disposes the effect, re-enables popups, plays initShowAni unless
				/// IsGuide1 is set, and then drops to None.
				/// </summary>
				private EntranceAnimeStatus entranceAnimeStatus {
						get {
								return _entranceAnimeStatus;
						}
						set {
								_entranceAnimeStatus = value;
								_currentEntranceDelay = 0f;
								if (_entranceAnimeStatus == EntranceAnimeStatus.Prepare) {
										// Requires the parent to be an EducationMainNode whose
										// entranceBgNode is a LoadingCommonNode; otherwise the
										// cast throws.
										LoadingCommonUI.LoadingCommonNode bgNode = (LoadingCommonUI.LoadingCommonNode)((EducationMainNode)this.parent).entranceBgNode;
										_entranceAnimeSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_423", 2.0f, bgNode.entranceGraph);
										_entranceAnimeSa.setAnimation ("ui3", false);
										_entranceDelay = 0f;
										parentMainNode.aniStatus.selectedIndex = 1;
								} else if (_entranceAnimeStatus == EntranceAnimeStatus.Move) {
										_entranceAnimeSa.setAnimation ("ui2", false);
										parentMainNode.showInAni.Play (() => {
												entranceAnimeStatus = EntranceAnimeStatus.Over;
										});
								} else if (_entranceAnimeStatus == EntranceAnimeStatus.Over) {
										if (_entranceAnimeSa != null) {
												FairyGUIConvert.NativeObjectDispose (_entranceAnimeSa.graph);
										}
										_entranceAnimeSa = null;
										parentMainNode.aniStatus.selectedIndex = 0;
										SingletonData<PopupManager>.Instance.TriggerPopupOption (true);
										if (!DataHandler<GuideDataHandler>.Instance.IsGuide1) {
												initShowAni.Play (() => {
														playUserInfoEnterAnimation ();
												});
										}
										// Setting None matches no branch, so the machine rests
										// here; quickBuyBtnEvent responds only in this state.
										entranceAnimeStatus = EntranceAnimeStatus.None;
								}
						}
				}

				/// <summary>
				/// Outside events on first login, this starts the entrance. It also sets the
				/// "entrance_animation_begin" user-defaults flag and reports the tracking scene
				/// only when the flag was not yet set. Outside events on later logins it just
				/// re-enables popups. During an event it does nothing.
				/// </summary>
				public void startEntrance ()
				{
						if (!mainData.currentEventData.isEvent) {
								if (SingletonData<SettingManager>.Instance.firstLogin) {
										prepareEnterAnimation ();
										entranceAnimeStatus = EntranceAnimeStatus.Prepare;
										bool hadBegun = Common.BoolFromUserDefaults ("entrance_animation_begin");
										if (!hadBegun) {
												Common.SetBoolToUserDefaults (true, "entrance_animation_begin");
												GameSDK.ChannelManager.Instance.TrackingScene (DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "entrance_animation_begin");
										}
								} else {
										SingletonData<PopupManager>.Instance.TriggerPopupOption (true);
								}
						}
				}

				/// <summary>
				/// Called each frame from progressUpdate. Only Prepare is timed; the other
				/// transitions come from animation callbacks.
				/// </summary>
				private void updateEntrance (float dt)
				{
						if (_entranceAnimeStatus == EntranceAnimeStatus.Prepare) {
								_currentEntranceDelay += dt;
								if (_currentEntranceDelay > _entranceDelay) {
										entranceAnimeStatus = EntranceAnimeStatus.Move;
								}
						}
				}

				/// <summary>
				/// Puts this node, the level plate and the table into aniStatus 1 ahead of their
				/// show transitions; playEnterAnimation sets them back to 0. It also creates the
				/// plate effect the first time and hides its holder until playback.
				/// </summary>
				public void prepareEnterAnimation ()
				{
						aniStatus.selectedIndex = 1;
						userLevelPlateNode.aniStatus.selectedIndex = 1;
						tableNode.aniStatus.selectedIndex = 1;
						if (_userLevelPlateSa == null) {
								_userLevelPlateSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph ("eft_ui_422", 2.0f, userLevelPlateNode.saNode);
						}
						userLevelPlateNode.saNode.visible = false;
						userLevelPlateNode.showAni.invalidateBatchingEveryFrame = true;
						showAni.invalidateBatchingEveryFrame = true;
						tableNode.showAni.invalidateBatchingEveryFrame = true;
				}

				/// <summary>
				/// The plate's show transition calls playEnterAnimation at its "showOther" hook, so
				/// the main and table transitions start partway through it. The Spine holder is
				/// hidden again when the plate transition ends. prepareEnterAnimation must have run
				/// first to create _userLevelPlateSa.
				/// </summary>
				public void playUserInfoEnterAnimation ()
				{
						userLevelPlateNode.showAni.SetHook ("showOther", playEnterAnimation);
						userLevelPlateNode.saNode.visible = true;
						userLevelPlateNode.showAni.Play (() => {
								userLevelPlateNode.saNode.visible = false;
						});
						_userLevelPlateSa.setAnimation ("ui1", false);
				}

				/// <summary>
				/// aniStatus is restored only when showAni finishes; the table transition runs
				/// alongside it.
				/// </summary>
				public void playEnterAnimation ()
				{
						showAni.Play (() => {
								aniStatus.selectedIndex = 0;
								userLevelPlateNode.aniStatus.selectedIndex = 0;
								tableNode.aniStatus.selectedIndex = 0;
						});
						tableNode.showAni.Play ();
				}

				protected override void HandlePositionChanged ()
				{
						base.HandlePositionChanged ();
				}

				/// <summary>
				/// When mainData reports the event has ended, shows the insert window for it and
				/// then marks the event over in the data.
				/// </summary>
				public void checkEventOver ()
				{
						if (!mainData.checkEventOver ()) {
								return;
						}
						EventInsertWindow window = new EventInsertWindow (mainData.currentEventData);
						SingletonData<PopupManager>.Instance.ShowWindow (window);
						mainData.eventOver ();
				}

				/// <summary>
				/// Shortcut through the level plate; the gold labels and the event button are
				/// reached through it.
				/// </summary>
				public UserLevelNode userLevelNode {
						get {
								return userLevelPlateNode.userLevelNode;
						}
				}

				/// <summary>
				/// FairyGUI calls ConstructFromXML during base construction, so the layout fields
				/// are already bound when Awake runs.
				/// </summary>
				public override void ConstructFromResource ()
				{
						base.ConstructFromResource ();
						Common.PropertyTestLog ("Profile EducationNode base ConstructFromResource ");
						Awake ();
				}

				public override void Dispose ()
				{
						Debug.Log ("EducationNode Dispose");
						base.Dispose ();
				}

				/// <summary>
				/// The order matters. Data is created before UI, rules and units, all of which read
				/// mainData, and startDataOver runs only after every subsystem exists. Setting
				/// Prepare calls ruleMgr.updateStatus, so startRule must come first. Timers then
				/// calls GameUpdate every frame.
				/// </summary>
				private void Awake ()
				{
						Instance = this;
						Global.Instance.OnFocus += OnApplicationFocus;
						this.onAddedToStage.Add (AddedToStage);
						this.onRemovedFromStage.Add (RemovedFromStage);
						startNotification ();
						startStack ();
						startData ();
						startUI ();
						startRule ();
						startUnit ();
						startButton ();
						startAnimation ();
						startDataOver ();
						status = GameStatus.Prepare;
						Timers.inst.AddUpdate (GameUpdate);
				}

				/// <summary>
				/// Kept separate from Awake so the entrance begins only when the owner calls it.
				/// </summary>
				public void start ()
				{
						startEntrance ();
				}

				/// <summary>
				/// Runs on each add to stage. Outside events it refreshes the cached offline
				/// output. On first login it registers notifications once (tracked by a
				/// user-defaults flag) and handles login notifications. It then checks pending
				/// popups and the rate prompt.
				/// </summary>
				private void AddedToStage ()
				{
						Debug.Log ("AddedToStage");
						if (!mainData.currentEventData.isEvent) {
								DataHandler<FoodDataHandler>.Instance.mainSceneOutput = mainData.getOfflineOutputByNotification ().toMPString ();
						}
						if (SingletonData<SettingManager>.Instance.firstLogin) {
								string registerKey = "RegisterNotifcation";
								bool hadRegistered = Common.BoolFromUserDefaults (registerKey);
								if (!hadRegistered) {
										SingletonData<NotificationManager>.Instance.Register ();
										Common.SetBoolToUserDefaults (true, registerKey);
								}
								SingletonData<NotificationManager>.Instance.HandleLogin ();
						}
						mainData.checkPopup ();
						checkPopupRate ();
				}

				private void RemovedFromStage ()
				{
				}

				/// <summary>
				/// The GameStatus.Over guard makes a second call do nothing. The timer is removed
				/// first so GameUpdate cannot run while subsystems are torn down. Setting Over
				/// notifies ruleMgr before stopRule runs.
				/// </summary>
				public void OnDestroy ()
				{
						if (status == GameStatus.Over) {
								return;
						}
						Timers.inst.Remove (GameUpdate);
						status = GameStatus.Over;
						stopUI ();
						stopButton ();
						stopUnit ();
						stopRule ();
						stopData ();
						stopNotification ();
						stopStack ();
						this.onAddedToStage.Remove (AddedToStage);
						this.onRemovedFromStage.Remove (RemovedFromStage);
						Global.Instance.OnFocus -= OnApplicationFocus;
						Instance = null;
						Debug.Log ("EducationNode OnDestroy");
				}

				private void playShopSFX ()
				{
						GameSoundManager.playSFX (CommonDefine.ShopBGMSFX, 1f);
				}

				/// <summary>
				/// When focus is lost, schedules a login notification if notifications are allowed.
				/// </summary>
				private void OnApplicationFocus (bool focusStatus)
				{
						if (!focusStatus && SingletonData<NotificationManager>.Instance.GetNotificationsAllowed ()) {
								SingletonData<NotificationManager>.Instance.ScheduleLogin ();
						}
				}

				public NotificationCenter noticeCenter {
						get {
								return NotificationCenter.Default;
						}
				}

				/// <summary>
				/// Registers with this node as the owner so stopNotification can remove the
				/// handlers by owner.
				/// </summary>
				private void startNotification ()
				{
						NotificationCenter.Default.Register ("AgainRequestRewardTimeOut", this, (NotificationMessage msg) => {
								showNoticeInformationNodeByErrorCode (ServerErrorCode.ADS_NOT_PLAY, false);
						});
						NotificationCenter.Default.Register ("UpdateSubscriptionExpireTime", this, (NotificationMessage msg) => {
								mainData.checkPopupSubscriptionGem (true);
						});
				}

				private void stopNotification ()
				{
						noticeCenter.RemoveRegister (this);
						NotificationCenter.Default.RemoveRegister ("AgainRequestRewardTimeOut", this, null);
						NotificationCenter.Default.RemoveRegister ("UpdateSubscriptionExpireTime", this, null);
				}

				/// <summary>
				/// NO_ERROR shows nothing. Other codes look up a localized string under
				/// "ServerErrorKey" plus the numeric code; for example, code 5 uses
				/// "ServerErrorKey5".
				/// </summary>
				public void showNoticeInformationNodeByErrorCode (ServerErrorCode errorCode, bool post = false)
				{
						if (errorCode == ServerErrorCode.NO_ERROR) {
								return;
						}
						string key = string.Format ("ServerErrorKey{0}", ObjectConvert.toInt (errorCode, 0));
						showNoticeInformationNodeByString (Common.LocalizedStringForKey (key, true), post);
				}

				/// <summary>
				/// Creates a centred, non-touchable notice on GRoot with the width sized to the
				/// text. If that width exceeds NotificationInfoW, it switches to a fixed width with
				/// auto height and sets the text again so it wraps. The node is resized to the info
				/// node, removed after playAni ends, and posts "Guide8CheckNotification" when post
				/// is true.
				/// </summary>
				public void showNoticeInformationNodeByString (string title, bool post = false)
				{
						NoticeInformationNode node = NoticeInformationNode.CreateInstance ();
						GRoot.inst.AddChild (node);
						node.Center ();
						node.infoNode.titleLabel.autoSize = AutoSizeType.Both;
						node.infoNode.titleLabel.text = title;
						node.playAni.invalidateBatchingEveryFrame = true;
						node.touchable = false;
						Common.ChangeGraphicsLayer (node.displayObject, "30");
						if (node.infoNode.actualWidth > NotificationInfoW) {
								node.infoNode.titleLabel.autoSize = AutoSizeType.Height;
								node.infoNode.titleLabel.width = NotificationInfoW;
								node.infoNode.titleLabel.text = title;
						}
						node.SetSize (node.infoNode.actualWidth, node.infoNode.actualHeight);
						node.playAni.Play (() => {
								// Removal is skipped when either display object is already gone.
								if (node.parent.displayObject != null && node.displayObject != null) {
										GRoot.inst.RemoveChild (node, true);
								}
								if (post) {
										NotificationCenter.Default.Post ("Guide8CheckNotification", null, null, false);
								}
						});
				}
		}
}
