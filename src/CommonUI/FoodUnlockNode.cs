/*
 * Wraps a CommonUI component that shows a loaded icon with a level image and level text.
 * EventUnlockBtnNode nests it as its child 2.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class FoodUnlockNode : GComponent
	{
		public GLoader iconNode;
		public GImage levelBg;
		public GTextField levelLabel;
		public const string URL = "ui://qplaitbvr1cetadiw8";

		public FoodUnlockNode()
		{
		}

		public static FoodUnlockNode CreateInstance()
		{
			return (FoodUnlockNode)UIPackage.CreateObject("CommonUI", "FoodUnlockNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// As a GLoader, what it shows is set through its url rather than a fixed image.
			iconNode = (GLoader)GetChildAt(0);
			levelBg = (GImage)GetChildAt(1);
			levelLabel = (GTextField)GetChildAt(2);
		}
	}
}
