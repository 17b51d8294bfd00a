/*
 * Reuses the ad-upgrade popup layout as a read-only view of one food. It opens on status page 1
 * and fills only the upgrade-side widgets with the food's icon, name, level text and price and
 * popularity bars, plus the looping effect. No buttons or notifications are wired; Dispose removes
 * the UI package added in the constructor.
 */
using DG.Tweening;
using FairyGUI;
using GameLib.NotificationCenter;
using Google.Protobuf;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class FoodInfoWindow : PopupWindow<AdUpgradeFoodUI.AdUpgradeFoodMainNode>
{
		BaseUISource _uiSource;
		int _buyFoodId;
		public FoodInfoWindow(int foodId) {
				_uiSource = new BaseUISource (true, "AdUpgradeFoodUI");
				AddUISource (_uiSource);
				PackageName = "AdUpgradeFoodUI";
				ResourceName = "AdUpgradeFoodMainNode";
				_buyFoodId = foodId;
				
		}
	
		public override void Dispose ()
		{
				_uiSource.RemovePackage ();
				base.Dispose ();
		}
	
		protected override void OnInit ()
		{
				base.OnInit ();
				// Page 1 is the page AdUpgradeFoodWindow switches to after a successful upgrade;
				// only the upgrade-side widgets are filled below.
				_mainNode.status.selectedIndex = 1;
				var data = EducationUI.EducationNode.Instance.mainData.getFoodUIData (_buyFoodId);
				_mainNode.upgradeFoodIcon.url = data.objectConfig.FullUrl;
				_mainNode.upgradeFoodNameLabel.text = data.name;
				_mainNode.upgradeFoodLevelNode.levelLabel.text = data.idString;
				_mainNode.priceNode.bar.value = data.priceValue;
				_mainNode.popularityNode.bar.value = data.popularityValue;
				var eft = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_411", 2, _mainNode.foodEffectGraph);
				eft.setAnimation("ui2", true);
		}
}
