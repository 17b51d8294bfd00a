/*
 * Wraps a CommonUI component with the same four text fields as SpeedUpPropNode1 in the same order.
 * It is its own package item with a separate URL and name.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class SpeedUpPropNode2 : GComponent
	{
		public GTextField speedLabel1;
		public GTextField speedLabel2;
		public GTextField speedCountLabel1;
		public GTextField speedCountLabel2;
		public const string URL = "ui://qplaitbvs823tah2";

		public SpeedUpPropNode2()
		{
		}

		public static SpeedUpPropNode2 CreateInstance()
		{
			return (SpeedUpPropNode2)UIPackage.CreateObject("CommonUI", "SpeedUpPropNode2");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			speedLabel1 = (GTextField)GetChildAt(0);
			speedLabel2 = (GTextField)GetChildAt(1);
			// Indices 2 and 3 hold the count labels that pair with the speed labels at 0 and 1.
			speedCountLabel1 = (GTextField)GetChildAt(2);
			speedCountLabel2 = (GTextField)GetChildAt(3);
		}
	}
}
