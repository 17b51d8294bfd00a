/*
 * Wraps a CommonUI component with four text fields, cached in ConstructFromXML at indices 0 to 3.
 * It has the same layout as SpeedUpPropNode2; only the item name and URL differ.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class SpeedUpPropNode1 : GComponent
	{
		public GTextField speedLabel1;
		public GTextField speedLabel2;
		public GTextField speedCountLabel1;
		public GTextField speedCountLabel2;
		public const string URL = "ui://qplaitbvs823tah1";

		public SpeedUpPropNode1()
		{
		}

		public static SpeedUpPropNode1 CreateInstance()
		{
			return (SpeedUpPropNode1)UIPackage.CreateObject("CommonUI", "SpeedUpPropNode1");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			speedLabel1 = (GTextField)GetChildAt(0);
			speedLabel2 = (GTextField)GetChildAt(1);
			// The two count labels follow the two speed labels, so the pairs are matched by
			// position, 0 with 2 and 1 with 3.
			speedCountLabel1 = (GTextField)GetChildAt(2);
			speedCountLabel2 = (GTextField)GetChildAt(3);
		}
	}
}
