/*
 * Wraps a CommonUI component made of a background, two text fields and a nested FoodUnlockNode.
 * All four are cached by index in ConstructFromXML after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class EventUnlockBtnNode : GComponent
	{
		public GImage bg;
		public GTextField label1;
		public FoodUnlockNode foodNode;
		public GTextField label2;
		public const string URL = "ui://qplaitbvr1cetadiw9";

		public EventUnlockBtnNode()
		{
		}

		public static EventUnlockBtnNode CreateInstance()
		{
			return (EventUnlockBtnNode)UIPackage.CreateObject("CommonUI", "EventUnlockBtnNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			label1 = (GTextField)GetChildAt(1);
			// This cast works only if FoodUnlockNode is registered as the extension for that
			// child's package item before creation; otherwise the child is a plain GComponent and
			// the cast throws.
			foodNode = (FoodUnlockNode)GetChildAt(2);
			label2 = (GTextField)GetChildAt(3);
		}
	}
}
