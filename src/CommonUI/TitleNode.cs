/*
 * Wraps a CommonUI title label; its text goes through the inherited GLabel title. ConstructFromXML
 * caches only the background image at child 0.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class TitleNode : GLabel
	{
		public GImage titleBg;
		public const string URL = "ui://qplaitbvpvl9tags";

		public TitleNode()
		{
		}

		public static TitleNode CreateInstance()
		{
			return (TitleNode)UIPackage.CreateObject("CommonUI", "TitleNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			titleBg = (GImage)GetChildAt(0);
		}
	}
}
