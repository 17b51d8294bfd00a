/*
 * Wraps a CommonUI title component with two text fields, read from child indices 1 and 2. Child 0
 * is left uncached.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class TitleNode5 : GComponent
	{
		public GTextField titleLabel1;
		public GTextField titleLabel2;
		public const string URL = "ui://qplaitbvun82tadix6";

		public TitleNode5()
		{
		}

		public static TitleNode5 CreateInstance()
		{
			return (TitleNode5)UIPackage.CreateObject("CommonUI", "TitleNode5");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			titleLabel1 = (GTextField)GetChildAt(1);
			// A child inserted before index 2 in the layout would shift this index and break the
			// cast.
			titleLabel2 = (GTextField)GetChildAt(2);
		}
	}
}
