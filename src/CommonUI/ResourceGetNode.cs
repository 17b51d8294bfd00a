/*
 * Wraps a CommonUI reward panel: a status controller, two backgrounds, a reward title, a reward
 * list, a title label, a get button and an icon. ConstructFromXML caches all of them in child
 * order 0 to 6.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class ResourceGetNode : GComponent
	{
		public Controller status;
		public GImage bg1;
		public GImage bg2;
		public GTextField rewardTitle;
		public GList rewardList;
		public GTextField titleLabel;
		public GButton getBtn;
		public GImage vipIcon;
		public const string URL = "ui://qplaitbvpeuvtadiwv";

		public ResourceGetNode()
		{
		}

		public static ResourceGetNode CreateInstance()
		{
			return (ResourceGetNode)UIPackage.CreateObject("CommonUI", "ResourceGetNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			status = GetControllerAt(0);
			bg1 = (GImage)GetChildAt(0);
			bg2 = (GImage)GetChildAt(1);
			rewardTitle = (GTextField)GetChildAt(2);
			// Reward entries are meant to be added to this GList at run time, not to this
			// component itself.
			rewardList = (GList)GetChildAt(3);
			titleLabel = (GTextField)GetChildAt(4);
			getBtn = (GButton)GetChildAt(5);
			vipIcon = (GImage)GetChildAt(6);
		}
	}
}
