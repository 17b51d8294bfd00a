/*
 * A button that shows piggy bank gem progress with a Spine icon animation. On construction it
 * fills the progress bar from piggyBankData, starts the idle animation and subscribes to the main
 * data's resource change event; Dispose unsubscribes. When resource id 2 changes, the bar updates
 * and, if the value moved, the icon plays a one-shot animation. Once the bar is full, the standby
 * animation is rerun after a short delay. Clicking opens the piggy bank window unless one is
 * already open or the button is not touchable.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using Spine.Unity;
using DG.Tweening;

namespace CommonUI
{
	public class CollectGoldPigButton : GButton
	{
		private SkeletonAnimation _iconSa;
		public GImage bg;
		public GGraph iconSa;
		public GGraph gemSa;
		public GProgressBar barNode;
		public const string URL = "ui://qplaitbvgabqi";

		public static CollectGoldPigButton CreateInstance()
		{
			return (CollectGoldPigButton)UIPackage.CreateObject("CommonUI", "CollectGoldPigButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			bg = (GImage)GetChildAt(0);
			iconSa = (GGraph)GetChildAt(1);
			gemSa = (GGraph)GetChildAt(2);
			barNode = (GProgressBar)GetChildAt(3);
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// awake reads barNode and iconSa, so it must run after ConstructFromXML has assigned
			// the children.
			awake();
		}

		public override void Dispose()
		{
			// Unsubscribing first means the long-lived main data event no longer calls into this
			// button once it is disposed.
			onGObjectDestroy();
			base.Dispose();
		}

		private void awake()
		{
			this.onClick.Add(piggyBankEvent);
			barNode.value = EducationUI.EducationNode.Instance.mainData.piggyBankData.gem;
			barNode.max = EducationUI.EducationNode.Instance.mainData.piggyBankData.config.maxGem;
			// The skeleton is hosted inside the iconSa graph. Every method that animates it checks
			// it for null first.
			_iconSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_427", 2f, iconSa);
			runPiggyBankStandby();
			EducationUI.EducationNode.Instance.mainData.changeResourceEvent += onChangeResourceEvent;
		}

		private void onGObjectDestroy()
		{
			EducationUI.EducationNode.Instance.mainData.changeResourceEvent -= onChangeResourceEvent;
		}

		private void piggyBankEvent()
		{
			if (!this.touchable)
			{
				return;
			}
			// The lookup by window name stops a second piggy bank window from opening over one
			// that is already shown.
			PiggyBankWindow window = SingletonData<PopupManager>.Instance.GetWindow("GoldPigMainNode") as PiggyBankWindow;
			if (window != null)
			{
				return;
			}

			PiggyBankWindow main = new PiggyBankWindow();
			SingletonData<PopupManager>.Instance.ShowWindow(main);
		}

		private void onChangeResourceEvent(int id)
		{
			if (id != 2)
			{
				return;
			}

			// The old bar value is compared before it is overwritten, so the icon animates only
			// when the gem count actually changed.
			if (barNode.value != EducationUI.EducationNode.Instance.mainData.piggyBankData.gem)
			{
				playIconSaAni();
			}
			barNode.value = EducationUI.EducationNode.Instance.mainData.piggyBankData.gem;
			if (checkValueFull())
			{
				// The sequence is bound to this button. After 0.6666667 s it reruns standby, which
				// picks "ui4" because the bar is full.
				var sequence = FairyGUIAction.CreateSequence(this);
				sequence.AppendInterval(0.6666667f);
				sequence.OnComplete(() =>
				{
					runPiggyBankStandby();
				});
			}
		}

		private void playIconSaAni()
		{
			if (_iconSa == null)
			{
				return;
			}
			_iconSa.setAnimation("ui2", false, 0, 0f);
		}

		/// <summary>
		/// Loops "ui3" on the icon and adds a separate "eft_ui_417" skeleton at gemSa's position.
		/// It returns the value from runRemoveActionByAnimation, or 0 when there is no icon
		/// skeleton.
		/// </summary>
		public float runPiggyBankShow()
		{	
			if (_iconSa == null)
			{
				return 0f;
			}
			_iconSa.setAnimation("ui3", true, 0, 0f);

			Vector2 pos = gemSa.xy;
			SkeletonAnimation iconSa = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_417");
			this.AddChild(iconSa.graph);
			iconSa.meshRenderer.sortingLayerName = "30";
			iconSa.graph.xy = pos;
			return iconSa.runRemoveActionByAnimation("ui3", true);
		}

		public void runPiggyBankStandby()
		{
			if (_iconSa == null)
			{
				return;
			}

			// A full bar plays "ui4" and any other value plays "ui1", both once without looping.
			if (checkValueFull())
			{
				if (_iconSa == null)
				{
					return;
				}
				_iconSa.setAnimation("ui4", false, 0, 0f);
			}
			else
			{
				_iconSa.setAnimation("ui1", false, 0, 0f);
			}
		}

		private bool checkValueFull()
		{
			// Reaching or passing the maximum counts as full; a value of 120 against a max of 100
			// is full.
			return barNode.value >= barNode.max;
		}
	}
}
