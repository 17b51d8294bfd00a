/*
 * Plays the end-of-event celebration: a wave skeleton, a gold burst with a floating gold amount, a
 * person figure and a fading food icon. ConstructFromResource creates the wave skeleton and three
 * person skeletons and collects the five food loaders. prepareAnimation must run before
 * runEndAnimation, because it fills waveAnimations, which runEndAnimation passes to the wave
 * skeleton. Gold skeletons and labels are pooled in lists and reused once hidden. Person skeletons
 * are a fixed set of three, and food loaders are used in rotation.
 */
using Spine.Unity;
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using DG.Tweening;

namespace EducationUI
{
	public class EndNode : GComponent
	{		
		SkeletonAnimation _waveSa;
		SkeletonAnimation[] _personSas;
		public string[] waveAnimations;
		/// <summary>
		/// Counts the person animations played so far, so their clip alternates between ui1 and
		/// ui2.
		/// </summary>
		int personIndex = 0 ;
		ExtendList<SkeletonAnimation> _goldSas;
		ExtendList<GTextField> _goldLabels;

		/// <summary>
		/// Possible end offsets for the gold label's drift; each label picks one at random.
		/// </summary>
		public Vector2[] labelOffsets = new Vector2[] { new Vector2(42f, -32f), new Vector2(58f, -57f), new Vector2(49f, -42f), new Vector2(66f, -21f) };
		GLoader[] _foodNodes;
		/// <summary>
		/// Index of the next food loader to use; it is taken modulo the loader count, so it wraps
		/// after five calls.
		/// </summary>
		int _foodNodeIndex = 0;

		public Controller eventType;
		public GLoader tableIcon;
		public GLoader endIcon;
		public GGraph endTempNode;
		public GLoader foodIcon1;
		public GLoader foodIcon2;
		public GLoader foodIcon3;
		public GLoader foodIcon4;
		public GLoader foodIcon5;
		public const string URL = "ui://i5c3g3lsfsg3tadiuu";

		public override void ConstructFromResource()
		{
			// Must run first: child fields such as endTempNode and tableIcon are read just below.
			base.ConstructFromResource();

			_personSas = new SkeletonAnimation[3];
			_goldSas = new ExtendList<SkeletonAnimation>();
			_goldLabels = new ExtendList<GTextField>();
			_foodNodes = new GLoader[5];

			var waveSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_406", 2f, null);
			AddChild(waveSa.graph);
			waveSa.graph.xy = endTempNode.xy;
			_waveSa = waveSa;

			for (var i = 0; i < _personSas.Length; i++) {
				var personSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_412", 2f, null);
				AddChild(personSa.graph);

				var position = tableIcon.xy;
				var size = tableIcon.size;
				// Centers each person on the table icon. For example, a table at (100, 200) sized
				// 80x60 puts the person at (140, 230).
				var pivotPosition = new Vector2(position.x + size.x * 0.5f, position.y + size.y * 0.5f);
				personSa.graph.xy = pivotPosition;
				// A hidden person skeleton is free for runPersonAnimation to pick.
				personSa.graph.visible = false;
				_personSas[i] = personSa;
			}

			for (var i = 0; i < _foodNodes.Length; i++) {
				var loader = GetChild("foodIcon" + (i + 1)).asLoader;
				_foodNodes[i] = loader;
			}


			_foodNodeIndex = 0;
		}

		public void prepareAnimation() {
			var id = EducationNode.Instance.mainData.currentEventData.id;
			// Events 2 and 3 use the ui3/ui4 wave clips, and every other event uses ui1/ui2. One
			// clip is set now, and the pair is kept for runEndAnimation's series.
			if (id == 2 || id == 3) {
				_waveSa.setAnimation("ui3");
				waveAnimations = new string[] { "ui4", "ui3" };
			}
			else {
				_waveSa.setAnimation("ui1");
				waveAnimations = new string[] { "ui2", "ui1" };
			}
		}

		public void runEndAnimation(double count, string url) {
			_waveSa.runSeriesAnimation(waveAnimations);

			runGoldAnimation();
			runGoldLabelAnimation(count);
			runPersonAnimation();
			runFoodAnimation(url);
		}

		void runGoldAnimation() {
			SkeletonAnimation sa = null;
			// Reuses the first hidden gold skeleton, and creates and pools a new one only if every
			// pooled one is visible.
			foreach (var item in _goldSas.ToArray) {
				if (!item.graph.visible) {
					sa = item;
					break;
				}
			}
			if (sa == null) {
				sa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_405", 2f, null);
				// Added to the parent rather than to this node, so the position below is this
				// node's center in the parent's coordinates.
				parent.AddChild(sa.graph);
				_goldSas.Add(sa);
			}

			sa.graph.visible = true;

			var pivotOffset = new Vector2(x + size.x * 0.5f, y + size.y * 0.5f);
			sa.graph.xy = pivotOffset;
			sa.runHideActionByAnimation("ui1");
		}

		void runGoldLabelAnimation(double count) {
			GTextField label = null;
			// Same pooling as the gold skeletons: the first hidden label is reused, otherwise a
			// white size-80 label pivoted at its center is created.
			foreach (var item in _goldLabels.ToArray) {
				if (!item.visible) {
					label = item;
					break;
				}
			}
			if (null == label) {
				label = UIObjectFactory.NewObject(FairyGUI.ObjectType.Text).asTextField;
				AddChild(label);
				label.color = Color.white;
				label.textFormat.size = 80;
				label.pivotAsAnchor = true;
				label.SetPivot(0.5f, 0.5f);
				_goldLabels.Add(label);
			}

			label.alpha = 1;
			label.visible = true;
			label.text = string.Format(EducationNode.GoldShowString, count.toMPString());

			var _size = size;
			// Starts at 20% of the width and 5% of the height, e.g. (40, 5) for a 200x100 node,
			// then eases toward a random offset over 1.1s.
			var _position = new Vector2(_size.x * 0.2f, _size.y * 0.05f);
			var offset = labelOffsets[IntConvert.toCCRandomIndex(labelOffsets.Length)];

			label.xy = _position;
			label.TweenMove(_position + offset, 1.1f).SetEase(EaseType.QuintOut);

			// Stays opaque for 0.7s, then fades over 0.4s. On completion the label is hidden so
			// the pool can reuse it, unless it no longer has a parent.
			var seq = FairyGUIAction.CreateSequence(label, true);
			seq.AppendInterval(0.7f);
			seq.Append(label.DoTweenFade(0f, 0.4f)).OnComplete(() => {
				if (null != label.parent) {
					label.visible = false;
				}
			});
		}

		void runPersonAnimation() {
			SkeletonAnimation sa = null;
			foreach (var item in _personSas) {
				if (!item.graph.visible) {
					sa = item;
					break;
				}
			}
			// All three persons are busy, so this call plays no person animation.
			if (sa == null) {
				return;
			}
			sa.graph.visible = true;
			// personIndex 0 gives ui1, 1 gives ui2, 2 gives ui1 again.
			sa.runHideActionByAnimation("ui" + (personIndex % 2 + 1));
			personIndex++;
		}

		void runFoodAnimation(string url) {
			var node = _foodNodes[_foodNodeIndex % _foodNodes.Length];
			// A reused loader may still be fading, so its actions are stopped and it is made
			// opaque before it shows the new icon.
			FairyGUIAction.stopAllActions(node);
			node.url = url;
			node.alpha = 1f;

			var seq = FairyGUIAction.CreateSequence(node, true);
			// Shows for 2s, then fades over 1s. With five loaders, the sixth call reuses the
			// first.
			seq.AppendInterval(2f);
			seq.Append(node.DoTweenFade(0f, 1f));
			_foodNodeIndex++;
		}

		public static EndNode CreateInstance()
		{
			return (EndNode)UIPackage.CreateObject("EducationUI", "EndNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Children 0 and 1 get no field; the indices follow the package layout.
			eventType = GetControllerAt(0);
			tableIcon = (GLoader)GetChildAt(2);
			endIcon = (GLoader)GetChildAt(3);
			endTempNode = (GGraph)GetChildAt(4);
			foodIcon1 = (GLoader)GetChildAt(5);
			foodIcon2 = (GLoader)GetChildAt(6);
			foodIcon3 = (GLoader)GetChildAt(7);
			foodIcon4 = (GLoader)GetChildAt(8);
			foodIcon5 = (GLoader)GetChildAt(9);
		}
	}
}
