/*
 * Wraps a CommonUI title label. Because it extends GLabel, its text is set through the inherited
 * title property; the wrapper caches only a controller and the background loader.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class PopupTitleNode : GLabel
	{
		public Controller colorStatus;
		public GLoader titleBg;
		public const string URL = "ui://qplaitbvrj3jtagu";

		public PopupTitleNode()
		{
		}

		public static PopupTitleNode CreateInstance()
		{
			return (PopupTitleNode)UIPackage.CreateObject("CommonUI", "PopupTitleNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			colorStatus = GetControllerAt(0);
			// Child 0 is a loader, so the background image can be swapped by url.
			titleBg = (GLoader)GetChildAt(0);
		}
	}
}
