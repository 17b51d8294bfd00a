/*
 * One cell in the collection list, showing a food's icon, level and reward amount. ReloadView
 * fills the cell for an unlocked food id and reads its claim state and reward from the shared main
 * data. LockView switches to the locked page. ClaimReward is called by the parent list's click
 * handler only after that handler has checked unlockStatus and hasClaim. hasClaim is also true
 * when there is nothing to claim: a locked cell, or a food with no reward.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;
using DG.Tweening;

namespace CollectUI
{
	public class CollectIemNode : GButton
	{
		public int foodId;
		public bool hasClaim;
		private EventData _eventData;
		public Controller unlockStatus;
		public Controller aniStatus;
		public GLoader bg;
		public GTextField levelLabel;
		public GTextField tipsLabel;
		public GLoader aniIcon;
		public GTextField aniLabel;
		public GGroup aniGroup;
		public GComponent saNode;
		public Transition ani;
		public const string URL = "ui://ahxreagfpvl93";

		public static CollectIemNode CreateInstance()
		{
			return (CollectIemNode)UIPackage.CreateObject("CollectUI", "CollectIemNode");
		}
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			// ReloadView selects page 1 of this controller and LockView selects page 0.
			unlockStatus = GetControllerAt(0);
			aniStatus = GetControllerAt(1);
			// Child 1 is not bound, and every cast here depends on the package's child order.
			bg = (GLoader)GetChildAt(0);
			levelLabel = (GTextField)GetChildAt(2);
			tipsLabel = (GTextField)GetChildAt(3);
			aniIcon = (GLoader)GetChildAt(4);
			aniLabel = (GTextField)GetChildAt(5);
			aniGroup = (GGroup)GetChildAt(6);
			saNode = (GComponent)GetChildAt(7);
			ani = GetTransitionAt(0);
		}
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// The reward marker starts hidden until ReloadView decides whether a reward is still
			// pending.
			this.saNode.visible = false;
		}
		public void ReloadView(int foodId, EventData eventData)
		{
			this.foodId = foodId;
			_eventData = eventData;
			this.unlockStatus.selectedIndex = 1;
			// The config key is foodKey with the numeric id appended as text.
			ObjectConfig foodConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(_eventData.foodKey + foodId);
			this.icon = foodConfig.FullUrl;
			levelLabel.text = foodId.ToString();
			hasClaim = EducationUI.EducationNode.Instance.mainData.hasClaimFoodCollectReward(_eventData.foodKey, foodId);
			saNode.visible = !hasClaim;

			ObjectKeyCount value = EducationUI.EducationNode.Instance.mainData.getFoodCollectReward(_eventData.foodKey, foodId);
			// When no reward is defined, the cell counts as claimed, so clicks are ignored and the
			// marker stays hidden. aniLabel keeps whatever text it had before.
			if (value == null)
			{
				hasClaim = true;
				saNode.visible = false;

				return;
			}
			this.aniLabel.text = string.Format("+{0}", value.Count);
		}
		public void LockView()
		{
			this.unlockStatus.selectedIndex = 0;
			hasClaim = true;
			saNode.visible = false;
		}
		public void ClaimReward()
		{
			// The piggy bank animation plays only while the gem total is below its maximum, but
			// the claim always goes through.
			if (EducationUI.EducationNode.Instance.mainData.piggyBankData.gem < EducationUI.EducationNode.Instance.mainData.piggyBankData.config.maxGem)
			{
				EducationUI.EducationNode.Instance.runPiggyBankAni(this);
			}

			EducationUI.EducationNode.Instance.mainData.claimFoodCollectReward(_eventData.foodKey, foodId);
		}
	}
}
