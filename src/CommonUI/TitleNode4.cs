/*
 * Wraps a CommonUI title component that, unlike the GLabel titles, is a plain GComponent. Its text
 * field is cached from child index 1.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class TitleNode4 : GComponent
	{
		public GTextField titleLabel;
		public const string URL = "ui://qplaitbvun82tadix4";

		public TitleNode4()
		{
		}

		public static TitleNode4 CreateInstance()
		{
			return (TitleNode4)UIPackage.CreateObject("CommonUI", "TitleNode4");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Child 0 is left uncached.
			titleLabel = (GTextField)GetChildAt(1);
		}
	}
}
