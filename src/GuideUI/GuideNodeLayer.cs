/*
 * A guide overlay that stacks a background mask, a touch mask, the gesture pointer, a gesture
 * effect and an NPC dialog. SetBackgroundVisible, called directly or through ResetGuideLayer,
 * returns every part to its default. PlayGesturesNode then sets a direction, PointToTarget places
 * the pointer and cuts the mask windows around given objects, and RunMoveAnimation loops a slide
 * toward the target. Set the direction before PointToTarget, because GetTargetXY reads it. Touches
 * on the touch mask post notifications and are stopped while TouchStatus is Block.
 */
using System;
using FairyGUI;
using DG.Tweening;
using UnityEngine;
using GameLib.NotificationCenter;
using System.Collections.Generic;

namespace GuideUI
{
	public class GuideNodeLayer : FairyGUI.GComponent
	{
		public string PackageName;
		public string ResourceName;
		/// <summary>
		/// Set to Block in Awake; while it is Block, touch-begin on the touch mask is stopped in
		/// the capture handler.
		/// </summary>
		public GuideNodeLayerTouchStatus TouchStatus;

		public GuideBgMaskNode bgGuideNode;
		public GuideMaskNode touchGuideNode;
		public GuideGesturesNode guideGesture;
		public GesturesEffectNode gestureEffectNode;
		public NpcDialogNode npcDialogNode;

		public const string URL = "ui://8zd6mgzzqu4x5";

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
			TouchStatus = GuideNodeLayerTouchStatus.Block;
			// Back-reference that lets the pointer reach gestureEffectNode.
			guideGesture.layerNode = this;
			touchGuideNode.onClick.Add(TouchMaskEvent);
			// Registered as a capture listener on the touch mask, so it can stop touch-begin
			// events there.
			touchGuideNode.onTouchBegin.AddCapture(TouchMaskEventCapture);
		}

		void OnDestroy()
		{
		}

		public void ResetGuideLayer(bool hadBg = false, bool setSize = false)
		{
			SetBackgroundVisible(hadBg, setSize);
		}

		void TouchMaskEvent()
		{
			Common.Log("TouchMaskEvent");
			// Posted on every click whatever TouchStatus is, with this layer as the sender.
			NotificationCenter.Default.Post("TouchGuideLayerMaskNotification", null, this, false);
		}

		void TouchMaskEventCapture(EventContext context)
		{
			Common.Log("TouchMaskEventCapture");
			if (TouchStatus == GuideNodeLayerTouchStatus.Block)
			{
				Common.Log("TouchMaskEventCapture Block");
				context.StopPropagation();
				NotificationCenter.Default.Post("GuideStepInTouchBlockButtonNotification", null, this, false);
			}
		}

		public NpcDialogNode GetNpcDialogNode()
		{
			return npcDialogNode;
		}

		public void ReloadNPCDialogText(string text, string location, bool hasInput)
		{
			npcDialogNode.visible = true;
			// hasInput selects status 1 and the input label; otherwise status 0 and the plain
			// label are used.
			npcDialogNode.npcTextNode.status.selectedIndex = hasInput ? 1 : 0;
			npcDialogNode.npcTextNode.npcLabel.visible = !hasInput;
			npcDialogNode.npcTextNode.inputNpcLabel.visible = hasInput;

			string theStr = Common.LocalizedStringForKey(text);

			// Every IconDictionary key found in the text is replaced: "<USERNAME>" by the
			// restaurant name and any other key by its value turned into a string, so "Hi
			// <USERNAME>" with restaurant "Cafe" becomes "Hi Cafe".
			foreach (KeyValuePair<string, object> keyValuePair in DataHandler<GuideDataHandler>.Instance.IconDictionary)
			{
				int index = theStr.IndexOf(keyValuePair.Key);
				if (index > -1)
				{
					if (keyValuePair.Key == "<USERNAME>")
					{
						theStr = theStr.Replace(keyValuePair.Key, DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName);
					}
					else
					{
						theStr = theStr.Replace(keyValuePair.Key, ObjectConvert.toString(keyValuePair.Value, null));
					}
				}
			}
			// Both labels get the same text, so switching hasInput later needs no new lookup.
			npcDialogNode.npcTextNode.npcLabel.text = theStr;
			npcDialogNode.npcTextNode.inputNpcLabel.text = theStr;
		}

		public void NPCDialogAnimationPrepare(string location)
		{
		}

		/// <summary>
		/// An unknown type leaves the previous direction and rotation in place; the effect node
		/// stays hidden until RunMoveAnimation.
		/// </summary>
		public void PlayGesturesNode(string type = GesturesTypeString.Left, bool hadGestures = true, bool hadEffect = false)
		{
			if (type == GesturesTypeString.Left)
			{
				guideGesture.PlayLeftAnimation();
			}
			else if (type == GesturesTypeString.Right)
			{
				guideGesture.PlayRightAnimation();
			}
			else if (type == GesturesTypeString.Top)
			{
				guideGesture.PlayTopAnimation();
			}
			else if (type == GesturesTypeString.Down)
			{
				guideGesture.PlayDownAnimation();
			}
			else if (type == GesturesTypeString.LeftOblique)
			{
				guideGesture.PlayLeftObliqueAnimation();
			}

			guideGesture.HadGestures = hadGestures;
			guideGesture.HadEffect = hadEffect;

			gestureEffectNode.visible = false;

			RunGuideGestureAnimation();
		}

		public void PointToTarget(GObject targetObj, GObject areaObj, GObject bgAreaObj, bool hadAni)
		{
			// A null target returns with nothing changed, but areaObj, bgAreaObj and
			// bgAreaObj.parent are used without checks.
			if (targetObj == null)
			{
				return;
			}
			guideGesture.xy = GetTargetXY(targetObj);
			// The effect node is offset by half the pointer's size, so a pointer at (300,400) of
			// size (100,80) puts it at (250,360).
			gestureEffectNode.xy = guideGesture.xy - guideGesture.size * 0.5f;

			float pivotAdjustmentX = 0f;
			float pivotAdjustmentY = 0f;
			if (areaObj.pivotAsAnchor)
			{
				// For pivot anchors the window moves back by the pivot share of the size, so a
				// width of 200 with pivotX 0.5 gives -100.
				pivotAdjustmentX = areaObj.width * -areaObj.pivotX;
				pivotAdjustmentY = areaObj.height * -areaObj.pivotY;
			}

			Rect maskRect = Rect.zero;
			// The area rect is taken in its parent's coordinates, or its own when it has no
			// parent, then passed through the root into the touch mask's coordinates.
			if (areaObj.parent == null)
			{
				maskRect = areaObj.TransformRect(new Rect(areaObj.x, areaObj.y, areaObj.actualWidth, areaObj.actualHeight), GRoot.inst);
			}
			else
			{
				maskRect = areaObj.parent.TransformRect(new Rect(areaObj.x, areaObj.y, areaObj.actualWidth, areaObj.actualHeight), GRoot.inst);
			}
			maskRect = GRoot.inst.TransformRect(maskRect, touchGuideNode);

			GObject touchWindow = touchGuideNode.window;
			touchWindow.size = maskRect.size;
			touchWindow.xy = new Vector2(maskRect.position.x + pivotAdjustmentX, maskRect.position.y + pivotAdjustmentY);
			Vector2 bgEndPoint = bgAreaObj.parent.TransformPoint(bgAreaObj.xy, bgGuideNode);
			if (!bgAreaObj.pivotAsAnchor)
				bgEndPoint += bgAreaObj.size * 0.5f;
			if (!hadAni)
			{
				GObject bgGuideWindow = bgGuideNode.window;
				bgGuideWindow.size = bgAreaObj.size;
				bgGuideWindow.xy = bgEndPoint;
			}
			else
			{
				// Starts the window as a square of the node's height at the node's centre and
				// tweens it to the area over 1 second. The touch window blocks touches until the
				// tween ends, when it is made untouchable and the touch mask is shown.
				GObject bgGuideWindow = bgGuideNode.window;
				touchGuideNode.window.touchable = true;
				bgGuideWindow.size = new Vector2(bgGuideNode.size.y, bgGuideNode.size.y);
				bgGuideWindow.xy = new Vector2(bgGuideNode.size.x / 2, bgGuideNode.size.y / 2);
				bgGuideWindow.TweenMove(bgEndPoint, 1.0f);
				bgGuideWindow.TweenResize(bgAreaObj.size, 1.0f).OnComplete((tweener) =>
				{
					touchGuideNode.visible = true;
					touchGuideNode.window.touchable = false;
				});
			}
		}

		/// <summary>
		/// visible only sets the background alpha to 1 or 0. The touch mask stays visible and
		/// touchable at alpha 0, so it catches touches without being seen.
		/// </summary>
		public void SetBackgroundVisible(bool visible, bool setSize = false)
		{
			this.visible = true;
			this.touchable = true;

			npcDialogNode.ResetView();

			if (visible)
			{
				bgGuideNode.alpha = 1;
				touchGuideNode.alpha = 0;
			}
			else
			{
				bgGuideNode.alpha = 0;
				touchGuideNode.alpha = 0;
			}

			touchGuideNode.visible = true;
			touchGuideNode.touchable = true;

			npcDialogNode.visible = false;
			touchGuideNode.window.size = Vector2.zero;
			touchGuideNode.window.xy = Vector2.zero;
			// Stops any running PointToTarget tween before the window is resized and re-centred.
			bgGuideNode.window.stopAllActions(true);
			// setSize collapses the background window to zero; otherwise it becomes a square of
			// the node's height.
			if(setSize)
			{
				bgGuideNode.window.size = Vector2.zero;
			}
			else
			{
				bgGuideNode.window.size = new Vector2(bgGuideNode.size.y, bgGuideNode.size.y);
			}

			bgGuideNode.window.xy = new Vector2(bgGuideNode.size.x / 2, bgGuideNode.size.y / 2);

			// Puts the pointer back to an upward, hidden, stopped state before the next step sets
			// it again.
			guideGesture.gesturesNode.rotation = 0;
			guideGesture.HadEffect = false;
			guideGesture.HadGestures = false;
			gestureEffectNode.visible = false;
			guideGesture.PlayStopAni();
			guideGesture.stopAllActions(false);
		}

		public void PlayShowInAnimation(PlayCompleteCallback onComplete)
		{
			npcDialogNode.PlayShowInAni(onComplete);
		}

		public void PlayShowOutAnimation(string location, PlayCompleteCallback onComplete)
		{
			npcDialogNode.PlayShowOutAni(onComplete);
		}

		/// <summary>
		/// Picks an offset in target-local coordinates from gesturesType, subtracts the pivot share
		/// when the target uses a pivot anchor, and converts the point through the root into this
		/// layer. Top gives the centre (w/2, h/2), Down (-w/2, -h), Right (-1.5w, 0) and Left
		/// (1.2w, h/2). LeftOblique and any other type return Vector2.zero. Example: Left on a
		/// 100x40 target with no pivot gives (120, 20).
		/// </summary>
		public Vector2 GetTargetXY(GObject targetObj)
		{
			Vector2 endVector2 = Vector2.zero;
			if (guideGesture.gesturesType == GesturesType.Top)
			{
				float tartgetAdjustmentX = 0f;
				float tartgetAdjustmentY = 0f;
				tartgetAdjustmentX = targetObj.width * 0.5f;
				tartgetAdjustmentY = targetObj.height * 0.5f;
				if (targetObj.pivotAsAnchor)
				{
					tartgetAdjustmentX -= targetObj.pivotX * targetObj.width;
					tartgetAdjustmentY -= targetObj.pivotY * targetObj.height;
				}
				endVector2 = new Vector2(tartgetAdjustmentX, tartgetAdjustmentY);
				endVector2 = targetObj.TransformPoint(endVector2, GRoot.inst);
				endVector2 = GRoot.inst.TransformPoint(endVector2, this);
			}
			else if (guideGesture.gesturesType == GesturesType.Down)
			{
				float tartgetAdjustmentX = 0f;
				float tartgetAdjustmentY = 0f;
				tartgetAdjustmentX = targetObj.width * -0.5f;
				tartgetAdjustmentY = targetObj.height * -1f;
				if (targetObj.pivotAsAnchor)
				{
					tartgetAdjustmentX -= targetObj.pivotX * targetObj.width;
					tartgetAdjustmentY -= targetObj.pivotY * targetObj.height;
				}
				endVector2 = new Vector2(tartgetAdjustmentX, tartgetAdjustmentY);
				endVector2 = targetObj.TransformPoint(endVector2, GRoot.inst);
				endVector2 = GRoot.inst.TransformPoint(endVector2, this);
			}
			else if (guideGesture.gesturesType == GesturesType.Right)
			{
				float tartgetAdjustmentX = 0f;
				float tartgetAdjustmentY = 0f;
				tartgetAdjustmentX = targetObj.width * -1.5f;
				tartgetAdjustmentY = targetObj.height * 0f;
				if (targetObj.pivotAsAnchor)
				{
					tartgetAdjustmentX -= targetObj.pivotX * targetObj.width;
					tartgetAdjustmentY -= targetObj.pivotY * targetObj.height;
				}
				endVector2 = new Vector2(tartgetAdjustmentX, tartgetAdjustmentY);
				endVector2 = targetObj.TransformPoint(endVector2, GRoot.inst);
				endVector2 = GRoot.inst.TransformPoint(endVector2, this);
			}
			else if(guideGesture.gesturesType == GesturesType.Left)
            {
				float tartgetAdjustmentX = 0f;
				float tartgetAdjustmentY = 0f;
				tartgetAdjustmentX = targetObj.width * 1.2f;
				tartgetAdjustmentY = targetObj.height * .5f;
				if (targetObj.pivotAsAnchor)
				{
					tartgetAdjustmentX -= targetObj.pivotX * targetObj.width;
					tartgetAdjustmentY -= targetObj.pivotY * targetObj.height;
				}
				endVector2 = new Vector2(tartgetAdjustmentX, tartgetAdjustmentY);
				endVector2 = targetObj.TransformPoint(endVector2, GRoot.inst);
				endVector2 = GRoot.inst.TransformPoint(endVector2, this);
			}
			return endVector2;
		}

		public void RunMoveAnimation(GObject targetObj)
		{
			Vector2 endVector2 = GetTargetXY(targetObj);
			// Saves the pointer's position now, so each loop restarts from where the pointer stood
			// when this was called.
			Vector2 originXY = guideGesture.xy;
			gestureEffectNode.visible = true;
			// Turning the pointer's own effect off lets MoveEffectEvent play the layer-wide
			// spread.
			guideGesture.HadEffect = false;
			guideGesture.gesturesNode.ani.Stop();
			guideGesture.gesturesNode.aniStatus.selectedIndex = 0;
			guideGesture.MoveEffectEvent();
			// Each loop slides the pointer to the target over 1.5 seconds, snaps it back and
			// replays the spread; SetLoops(-1) repeats this without end.
			Sequence se = guideGesture.CreateSequence(true);
			se.Append(guideGesture.DoTweenMove(endVector2, 1.5f, true));
			se.AppendCallback(() =>
			{
				guideGesture.xy = originXY;
				guideGesture.MoveEffectEvent();
			});
			se.SetLoops(-1);
		}

		public void RunGuideGestureAnimation()
		{
			guideGesture.PlayAnimation();
		}

		public static GuideNodeLayer CreateInstance()
		{
			return (GuideNodeLayer)FairyGUI.UIPackage.CreateObject("GuideUI", "GuideNodeLayer");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			// Children are bound by index in the component layout order.
			bgGuideNode = (GuideBgMaskNode)GetChildAt(0);
			touchGuideNode = (GuideMaskNode)GetChildAt(1);
			guideGesture = (GuideGesturesNode)GetChildAt(2);
			gestureEffectNode = (GesturesEffectNode)GetChildAt(3);
			npcDialogNode = (NpcDialogNode)GetChildAt(4);
		}
	}
}
