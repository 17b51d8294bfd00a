/*
 * An NPC dialog that pairs a Spine skeleton placed in npcSaNode with show-in and show-out
 * transitions. _isShowIn records the shown state, so a repeated show-in or show-out calls
 * onComplete at once and plays nothing. Awake builds the skeleton and moves it and the input
 * background and label onto layer "21".
 */
using DG.Tweening;
using FairyGUI;

namespace GuideUI
{
	public class NpcDialogNode : FairyGUI.GComponent
	{
		Spine.Unity.SkeletonAnimation _skeletonAnimation;

		bool _isShowIn;

		public Controller aniStatus;
		public NPCTextNode npcTextNode;
		public GGraph npcSaNode;
		public Transition showInAni;
		public Transition showOutAni;

		public const string URL = "ui://8zd6mgzzjzdjw";

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();

			Awake();
		}

		public override void Dispose()
		{
			OnDestroy();

			base.Dispose();
		}

		void Awake()
		{
			// Starts in status 1.
			aniStatus.selectedIndex = 1;
			_skeletonAnimation = Spine.Unity.SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_418", 2.0f, npcSaNode, false);
			showInAni.invalidateBatchingEveryFrame = true;
			showOutAni.invalidateBatchingEveryFrame = true;
			// The skeleton and the input parts share layer "21", so they are sorted together.
			_skeletonAnimation.meshRenderer.sortingLayerName = "21";
			npcTextNode.inputBg.displayObject.ChangeGraphicsLayer("21");
			npcTextNode.inputLabel.displayObject.ChangeGraphicsLayer("21");
		}

		/// <summary>
		/// Clears the skeleton back to its setup pose but leaves _isShowIn unchanged.
		/// </summary>
		public void ResetView()
		{
			_skeletonAnimation.clearTracks();
			_skeletonAnimation.skeleton.SetToSetupPose();
		}

		public void PlayShowInAni(PlayCompleteCallback onComplete)
		{
			// Already shown: the callback fires at once with no animation.
			if (_isShowIn)
			{
				onComplete();
				return;
			}
			_isShowIn = true;
			_skeletonAnimation.clearTracks();
			_skeletonAnimation.skeleton.SetToSetupPose();
			// "ui1" plays once on show-in and "ui2" plays once on show-out, each from the setup
			// pose.
			_skeletonAnimation.setAnimation("ui1", false, 0, 0);
			showInAni.Play(onComplete);
		}

		public void PlayShowOutAni(PlayCompleteCallback onComplete)
		{
			if (!_isShowIn)
			{
				onComplete();
				return;
			}
			_isShowIn = false;
			_skeletonAnimation.clearTracks();
			_skeletonAnimation.skeleton.SetToSetupPose();
			_skeletonAnimation.setAnimation("ui2", false, 0, 0f);
			showOutAni.Play(onComplete);
		}

		void OnDestroy()
		{
		}

		public static NpcDialogNode CreateInstance()
		{
			return (NpcDialogNode)FairyGUI.UIPackage.CreateObject("GuideUI", "NpcDialogNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			aniStatus = GetControllerAt(0);
			// Bound by index, so this must follow the layout order of controllers, children and
			// transitions.
			npcTextNode = (NPCTextNode)GetChildAt(0);
			npcSaNode = (GGraph)GetChildAt(1);
			showInAni = GetTransitionAt(0);
			showOutAni = GetTransitionAt(1);
		}
	}
}
