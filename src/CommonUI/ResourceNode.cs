/*
 * Wraps a CommonUI resource label with two controllers, a text field and an add button. As a
 * GLabel it also keeps the inherited title and icon handling.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class ResourceNode : GLabel
	{
		public Controller modelStatus;
		public Controller addStatus;
		public GTextField titleLabel;
		public GButton addBtn;
		public const string URL = "ui://qplaitbvl6xwtadivl";

		public ResourceNode()
		{
		}

		public static ResourceNode CreateInstance()
		{
			return (ResourceNode)UIPackage.CreateObject("CommonUI", "ResourceNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			modelStatus = GetControllerAt(0);
			addStatus = GetControllerAt(1);
			// Child 0 is skipped; the text field sits at index 1 and the button at index 2.
			titleLabel = (GTextField)GetChildAt(1);
			addBtn = (GButton)GetChildAt(2);
		}
	}
}
