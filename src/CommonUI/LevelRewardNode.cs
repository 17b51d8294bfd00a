/*
 * Wraps a CommonUI reward cell whose first four children match GastronomeRewardNode. It adds a
 * third controller and a fifth text field at child index 4.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class LevelRewardNode : GComponent
	{
		public Controller iconStatus;
		public Controller cornerStatus;
		public Controller modifiedTitleStatus;
		public GLoader iconNode;
		public GTextField title;
		public GImage markBg;
		public GTextField countLabel;
		public GTextField titleLabel;
		public const string URL = "ui://qplaitbvrj3jtagx";

		public LevelRewardNode()
		{
		}

		public static LevelRewardNode CreateInstance()
		{
			return (LevelRewardNode)UIPackage.CreateObject("CommonUI", "LevelRewardNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Controllers are read by their own index; switching their selected page changes the
			// look that the component's layout ties to each one.
			iconStatus = GetControllerAt(0);
			cornerStatus = GetControllerAt(1);
			modifiedTitleStatus = GetControllerAt(2);
			iconNode = (GLoader)GetChildAt(0);
			title = (GTextField)GetChildAt(1);
			markBg = (GImage)GetChildAt(2);
			countLabel = (GTextField)GetChildAt(3);
			// The extra title text field, which GastronomeRewardNode does not have.
			titleLabel = (GTextField)GetChildAt(4);
		}
	}
}
