/*
 * Wraps a CommonUI popup layer made of a full-screen close button over a nested ResourceGetNode.
 * ConstructFromXML caches both by child index.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class ResourceGetMainNode : GComponent
	{
		public GButton fullScreenCloseButton;
		public ResourceGetNode mainNode;
		public const string URL = "ui://qplaitbvw4matadiwp";

		public ResourceGetMainNode()
		{
		}

		public static ResourceGetMainNode CreateInstance()
		{
			return (ResourceGetMainNode)UIPackage.CreateObject("CommonUI", "ResourceGetMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (GButton)GetChildAt(0);
			// Needs ResourceGetNode registered for that child's item before creation, or this cast
			// throws.
			mainNode = (ResourceGetNode)GetChildAt(1);
		}
	}
}
