/*
 * Has the same three-child layout as FoodUnlockNode: loader, level image and level text. It is a
 * separate package item with its own URL constant and item name.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class FoodUnlockNode2 : GComponent
	{
		public GLoader iconNode;
		public GImage levelBg;
		public GTextField levelLabel;
		public const string URL = "ui://qplaitbvmuf3tadiwb";

		public FoodUnlockNode2()
		{
		}

		public static FoodUnlockNode2 CreateInstance()
		{
			return (FoodUnlockNode2)UIPackage.CreateObject("CommonUI", "FoodUnlockNode2");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			iconNode = (GLoader)GetChildAt(0);
			levelBg = (GImage)GetChildAt(1);
			levelLabel = (GTextField)GetChildAt(2);
		}
	}
}
