/*
 * Wraps a CommonUI reward cell with two controllers, an icon loader, a title, a mark image and a
 * count label. ConstructFromXML caches the controllers and children by index after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class GastronomeRewardNode : GComponent
	{
		public Controller iconStatus;
		public Controller CornerStatus;
		public GLoader iconNode;
		public GTextField title;
		public GImage markBg;
		public GTextField countLabel;
		public const string URL = "ui://qplaitbvtxbttah6";

		public GastronomeRewardNode()
		{
		}

		public static GastronomeRewardNode CreateInstance()
		{
			return (GastronomeRewardNode)UIPackage.CreateObject("CommonUI", "GastronomeRewardNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers and children are numbered apart, so controller 0 and child 0 have
			// nothing to do with each other.
			iconStatus = GetControllerAt(0);
			CornerStatus = GetControllerAt(1);
			iconNode = (GLoader)GetChildAt(0);
			title = (GTextField)GetChildAt(1);
			markBg = (GImage)GetChildAt(2);
			countLabel = (GTextField)GetChildAt(3);
		}
	}
}
