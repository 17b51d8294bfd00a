/*
 * Shows one shop reward as an icon and a count. ConstructFromXML binds the controller and three
 * children by index. reloadData looks up the object's config and uses its type to set the icon
 * controller page and the count text. Gold and gem rewards get a localized plus-count, and
 * timeProp rewards load the config icon and show a duration in hours.
 */
using System;
using FairyGUI;

namespace ShopProductUI
{
	public class ShopProductRewardNode : GComponent
	{
		public const string URL = "ui://r9o317d4vjolp";

		public Controller iconStatus;
		public GLoader  bg;
		public GLoader  iconNode;
		public GTextField  countLabel;

		public ShopProductRewardNode()
		{
		}

		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			awake ();
		}

		public override void Dispose()
		{
			onGObjectDestroy ();
			base.Dispose ();
		}

		private void onGObjectDestroy()
		{
		}

		private void awake()
		{
		}

		/// <summary>
		/// A resource key other than resourceGold or resourceGem, or a config of any other type,
		/// leaves the controller page and the label as the previous call set them.
		/// </summary>
		public void reloadData(ObjectKeyCount keyCount)
		{
			ObjectConfig config = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig (keyCount.Key);
			if (config.Type == "resource") {
				if (keyCount.Key == "resourceGold") {
					iconStatus.selectedPage = "gold";
					countLabel.text = string.Format (Common.LocalizedStringForKey ("+ {0}", true), ObjectConvert.toMPString (keyCount.Count));
				} else if (keyCount.Key == "resourceGem") {
					iconStatus.selectedPage = "gem";
					countLabel.text = string.Format (Common.LocalizedStringForKey ("+ {0}", true), ObjectConvert.toMPString (keyCount.Count));
				}
			} else if (config.Type == "timeProp") {
				iconStatus.selectedPage = "timeProp";
				var timePropConfig = EducationUI.EducationNode.Instance.mainData.getTimePropConfig (config.Fid, "main");
				var speedOutput = EducationUI.EducationNode.Instance.mainData.getTimePropFoodOutput ();
				iconNode.url = config.FullUrl;
				// Time is divided by 3600 to give hours, so 5400 shows as 1.5 followed by the
				// localized hour unit.
				countLabel.text = (timePropConfig.Time / 3600.0f).ToString() + ConfigHandler<LocalizableDataHandler>.Instance.TimeUnitH;
			}
		}
		

		public static ShopProductRewardNode CreateInstance()
		{
			return (ShopProductRewardNode)UIPackage.CreateObject("ShopProductUI","ShopProductRewardNode");
		}

		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);

			iconStatus = GetControllerAt(0);
			bg = (GLoader)GetChildAt(0);
			iconNode = (GLoader)GetChildAt(1);
			countLabel = (GTextField)GetChildAt(2);
		}
	}
}
