/*
 * Drives the reward wheel. awake collects the six slot cells, reloadData resets the wheel's page
 * and fills each cell from the turntable config, and playAni spins the wheel to a chosen slot. The
 * spin is a chain of fifteen rotation tweens: twelve 120-degree steps, then an overshoot, a slight
 * pull-back and a settle on the target. A half-second pause follows before the callback. Step
 * durations are frame counts divided by 30.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;

namespace TurntableUI
{
	public class TurntableMainNode : GComponent
	{
		/// <summary>
		/// Entry i+1 is the length of step i in thirtieths of a second, so entry 0 is never read.
		/// The fifteen steps total 180 frames, or 6 seconds; step 12 alone takes 48 frames.
		/// </summary>
		private static List<float> _aniDelays = new List<float>{ 0, 11, 9, 8, 7, 7, 7, 8, 8, 10, 11, 13, 14, 48, 15, 4 };
        /// <summary>
        /// The first twelve entries add 1440 degrees in all. The values for steps 12–14 are added
        /// to selfR, but playAni then replaces them with absolute angles.
        /// </summary>
        private static List<float> _aniRotations = new List<float>{ 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 120, 138.25f, -20.25f, 2 };
        /// <summary>
        /// Final angle for each result index 0–5, spaced 60 degrees apart for the six cells.
        /// </summary>
        private static List<float> _rotations = new List<float>{ 360, 300, 240, 180, 120, 60 };
        private List<TurntableCellNode> _cellList;

		#region Parent Override Methods

		public TurntableMainNode() : base() { }

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// Awake
			awake();
		}

		public override void Dispose()
		{
			// OnDestroy
			onGObjectDestroy();
			base.Dispose();
		}
		#endregion
		#region Private Methods

		private void onGObjectDestroy()
		{
		}

		private void awake()
		{
			this._cellList = new List<TurntableCellNode>();
			for(int i = 1; i <= 6; i++)
			{
				// Cells are looked up by the names cellNode1 to cellNode6, so list position i
				// holds cellNode(i+1).
				var node = this.mainNode.tableNode.itemNode.GetChild(string.Format("cellNode{0}", i)) as TurntableCellNode;
				this._cellList.Add(node);
			}
		}
		#endregion
		#region Methods

		public void reloadData()
		{
			// Stops any running spin before the wheel is reset.
			FairyGUIAction.stopAllActions(this.mainNode.tableNode.itemNode, false);
            int randomIndex = 1000.toCCRandomIndex() % TurntableMainNode._rotations.Count;
            this.mainNode.tableNode.turnStatus.selectedIndex = randomIndex;
            var data = EducationUI.EducationNode.Instance.mainData.turntableData;
            var rewardList = data.config.rewardList;
            for (int i = 0; i < this._cellList.Count; ++i)
            {
                var node = this._cellList[i];
                // Cell i receives rewardList[i+1][0], so the config needs entries 1–6. The cell
                // itself uses only the first item of what it receives.
                node.reloadData(rewardList[i + 1][0]);
            }
		}

		public void playAni(int retIndex, PlayCompleteCallback onComplete)
		{
			var node = this.mainNode.tableNode.itemNode;
			var sequence = FairyGUIAction.CreateSequence(node, true);

			var rotation = TurntableMainNode._rotations[retIndex];
			// Reducing the angle to one turn keeps it from growing across spins. The node is set
			// to the reduced angle so that the tweens start from it.
			var currentRotation = this.mainNode.tableNode.itemNode.rotation % 360;
			this.mainNode.tableNode.itemNode.rotation = currentRotation;
			var selfR = currentRotation;
			var preferR = 1440 + currentRotation;
			var standardR = 1440 + rotation;
			float standardR1 = 0;
			// If twelve 120-degree steps would already pass 1440 plus the target, the target moves
			// one more turn so the wheel still ends going forward. For current 200 and target 120,
			// preferR 1640 exceeds 1560, so standardR1 is 1920; for current 0 and target 360,
			// standardR1 stays 1800.
			if (preferR > standardR)
			{
				standardR1 = 1800 + rotation;
			}
			else
			{
				standardR1 = standardR;
			}
			for(var i = 0; i < TurntableMainNode._aniRotations.Count; i++)
			{
				float t = TurntableMainNode._aniDelays[i + 1] / 30.0f;
                float r = TurntableMainNode._aniRotations[i];
				selfR += r;
				var ease = Ease.Linear;
				if (i == 0)
				{
					ease = Ease.InSine;
				}
				else if (i == 12 || i == 13 || i == 14)
				{
					if (i == 14)
					{
                        selfR = standardR1;
					}
					else if (i == 12)
					{
						// With standardR1 at 1920, step 12 overshoots to about 1942.5, step 13
						// comes back to about 1917.5, and step 14 settles exactly at 1920.
						selfR = standardR1 * 1.011698703529706f;
					}
					else if (i == 13)
					{
						selfR = standardR1 * 0.9987179451850082f;
					}
				}
                // Appended tweens run one after another. Step 0 eases in with InSine, and every
                // other step is linear.
                sequence.Append(GObjectConvert.DoTweenRotate(node, selfR, t, true).SetEase(ease));
			}
			// Refreshes mainNode's batching state on every update of the spin, because a rotating
			// child changes how it is drawn.
			sequence.OnUpdate(() => { this.mainNode.InvalidateBatchingState(); });
			sequence.AppendInterval(0.5f);
			// onComplete runs only after the final settle and the 0.5-second interval.
			sequence.OnComplete(() => {
				onComplete();
			});
		}

		public const string URL = "ui://hobaz189ormoe";
		public GButton fullScreenCloseButton;
		public TurntableNode mainNode;
		public GButton closeButton;
		public GGraph buyGuideNode;
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Children are read by position 0–3; mainNode must be a TurntableNode for its
			// tableNode to be reachable.
			fullScreenCloseButton = (GButton)(GetChildAt(0));
			mainNode = (TurntableNode)(GetChildAt(1));
			closeButton = (GButton)(GetChildAt(2));
			buyGuideNode = (GGraph)(GetChildAt(3));
		}

		public static TurntableMainNode CreateInstance()
		{
			return (TurntableMainNode)UIPackage.CreateObject("TurntableUI", "TurntableMainNode");
		}

		#endregion
	}
}
