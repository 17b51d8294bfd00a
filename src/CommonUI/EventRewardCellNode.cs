/*
 * A cell showing one reward entry. reloadData looks up the key's object config, then chooses a
 * controller page and label text by the object's type. Gold and gem resources show "+ count". Time
 * props show their icon and their duration in hours. Any other resource key or type leaves the
 * cell unchanged from its last state.
 */
using UnityEngine;
using FairyGUI;
using FairyGUI.Utils;

namespace CommonUI
{
	public class EventRewardCellNode : GButton
	{
		public Controller iconStatus;
		public GLoader bg;
		public GLoader iconNode;
		public GTextField countLabel;
		public const string URL = "ui://qplaitbvozg7e";

		public static EventRewardCellNode CreateInstance()
		{
			return (EventRewardCellNode)UIPackage.CreateObject("CommonUI", "EventRewardCellNode");
		}
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			iconStatus = GetControllerAt(0);
			bg = (GLoader)GetChildAt(0);
			iconNode = (GLoader)GetChildAt(1);
			countLabel = (GTextField)GetChildAt(2);
		}
		public void reloadData(ObjectKeyCount keyCount)
		{
			ObjectConfig objData = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(keyCount.Key);
			if (objData.Type == "resource")
			{
				if (keyCount.Key == "resourceGold")
				{
					iconStatus.selectedPage = "gold";
					countLabel.text = string.Format(Common.LocalizedStringForKey("+ {0}", true), keyCount.Count.toMPString());
				}
				else if (keyCount.Key == "resourceGem")
				{
					iconStatus.selectedPage = "gem";
					countLabel.text = string.Format(Common.LocalizedStringForKey("+ {0}", true), keyCount.Count.toMPString());
				}
			}
			else if (objData.Type == "timeProp")
			{
				iconStatus.selectedPage = "timeProp";
				// The time prop config is read with the "main" variant for this object's Fid.
				TimePropConfig timeConfig = EducationUI.EducationNode.Instance.mainData.getTimePropConfig(objData.Fid, "main");
				double value = EducationUI.EducationNode.Instance.mainData.getTimePropFoodOutput();

                iconNode.url = objData.FullUrl;
				// The config time is in seconds and is divided by 3600 to give hours. For example,
				// 7200 shows 2 followed by the localized hour unit.
				countLabel.text = (timeConfig.Time / 3600f).ToString() + ConfigHandler<LocalizableDataHandler>.Instance.TimeUnitH;
			}
		}
	}
}
