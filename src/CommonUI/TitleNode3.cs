/*
 * Wraps another CommonUI title label built like TitleNode. Its text uses the inherited GLabel
 * title, and only the background image at index 0 is cached.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class TitleNode3 : GLabel
	{
		public GImage titleBg;
		public const string URL = "ui://qplaitbvozg7tahk";

		public TitleNode3()
		{
		}

		public static TitleNode3 CreateInstance()
		{
			return (TitleNode3)UIPackage.CreateObject("CommonUI", "TitleNode3");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			titleBg = (GImage)GetChildAt(0);
		}
	}
}
