/*
 * Draws one wheel slot from a reward list, using only its first entry. The config type of that
 * entry's key chooses a page of the status controller, and with it which label or sub-node shows
 * the amount and how the amount is written. A type not handled here leaves the cell showing
 * whatever it showed before.
 */
using System;
using System.Collections.Generic;
using FairyGUI;

namespace TurntableUI
{
	public class TurntableCellNode : GLabel
	{
		#region Parent Override Methods

		public TurntableCellNode() : base() { }

		#endregion
		#region Methods

		public static TurntableCellNode CreateInstance()
		{
			return (TurntableCellNode)UIPackage.CreateObject("TurntableUI", "TurntableCellNode");
		}

		public void reloadData(List<ObjectKeyCount> objectKeyCounts)
		{
			// An empty list throws here; every entry after the first is ignored.
			var objectKeyCount = objectKeyCounts[0];
			var objectConfig = ObjectDataHandler.Instance.GetObjectConfig(objectKeyCount.Key);
			if (objectConfig.Type == "resource")
			{
				// A resource key other than gem or gold keeps the current page, but the count
				// label is still updated.
				if (objectKeyCount.Key == "resourceGem")
				{
					this.status.selectedPage = "gem";
				}
				else if (objectKeyCount.Key == "resourceGold")
				{
					this.status.selectedPage = "gold";
				}
				this.countLabel.text = string.Format("+{0}", objectKeyCount.Count);
			}
			else if (objectConfig.Type == "timeProp")
			{
                this.status.selectedPage = "timeProp";
                var timePropConfig = EducationUI.EducationNode.Instance.mainData.getTimePropConfig(objectConfig.Fid, null);
				this.timePropIcon.url = objectConfig.FullUrl;
				// Converts seconds to hours: Time 5400 gives "1.5" followed by the localized hour
				// unit.
				this.countLabel.text = (((float)timePropConfig.Time / 3600f).ToString() + LocalizableDataHandler.Instance.TimeUnitH);
			}
			else if (objectConfig.Type == "food")
			{
                this.status.selectedPage = "goldPlate";
				// goldPlateNode must be a LevelRewardNode; otherwise node is null and the next
				// line throws. moneyNode has the same requirement below.
				var node = this.goldPlateNode as CommonUI.LevelRewardNode;
				node.modifiedTitleStatus.selectedIndex = 1;
                node.countLabel.text = string.Format("+{0}", objectKeyCount.Count);
				node.titleLabel.text = Common.LocalizedStringForKey("gold Plate");
            }
			else if (objectConfig.Type == "multipleGold")
			{
				this.status.selectedPage = "goldMoney";
                var node = this.moneyNode as CommonUI.LevelRewardNode;
                node.modifiedTitleStatus.selectedIndex = 1;
                // The multiplier shown comes from the config's Fid. The reward count, with the
                // seconds unit appended, goes into the coloured title.
                node.countLabel.text = string.Format(Common.LocalizedStringForKey("x{0}"), objectConfig.Fid);
                node.titleLabel.text = string.Format(Common.LocalizedStringForKey("[color=#E44869]{0}[/color] Promotion"), string.Format("{0}{1}", objectKeyCount.Count, LocalizableDataHandler.Instance.TimeUnitS));
			}
            else if (objectConfig.Type == "multipleSpeed")
            {
                this.status.selectedPage = "speedUp";
                this.countLabel.text = string.Format("{0}{1}", objectKeyCount.Count, LocalizableDataHandler.Instance.TimeUnitS);
            }
		}

		public const string URL = "ui://hobaz189ormoh";
		public Controller bgStatus;
		public Controller status;
		public GLoader bg;
		public GLoader timePropIcon;
		public GLoader gemIcon;
		public GTextField countLabel;
		public GComponent speedUpNode;
		public GComponent moneyNode;
		public GComponent goldPlateNode;
		public override void ConstructFromXML(FairyGUI.Utils.XML xml)
		{
			base.ConstructFromXML(xml);
			// Controllers are read by positions 0–1 and children by positions 0–6, matching the
			// published component.
			bgStatus = GetControllerAt(0);
			status = GetControllerAt(1);
			bg = (GLoader)(GetChildAt(0));
			timePropIcon = (GLoader)(GetChildAt(1));
			gemIcon = (GLoader)(GetChildAt(2));
			countLabel = (GTextField)(GetChildAt(3));
			speedUpNode = (GComponent)(GetChildAt(4));
			moneyNode = (GComponent)(GetChildAt(5));
			goldPlateNode = (GComponent)(GetChildAt(6));
		}

		#endregion
	}
}
