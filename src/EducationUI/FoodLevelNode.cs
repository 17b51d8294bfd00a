/*
 * Wraps an EducationUI level badge made of a background image and a text field. ConstructFromXML
 * caches them at child indices 0 and 1, and EducationUIBinder registers the class through its URL
 * constant.
 */
using FairyGUI;
using FairyGUI.Utils;
using EducationUI;

namespace EducationUI
{
	public class FoodLevelNode : GComponent
	{
		public GImage levelBg;
		public GTextField levelLabel;
		public const string URL = "ui://i5c3g3lsjcowtadiwm";

		public FoodLevelNode()
		{
		}

		public static FoodLevelNode CreateInstance()
		{
			return (FoodLevelNode)UIPackage.CreateObject("EducationUI", "FoodLevelNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			levelBg = (GImage)GetChildAt(0);
			// The layout needs an image first and a text field second, or these casts throw.
			levelLabel = (GTextField)GetChildAt(1);
		}
	}
}
