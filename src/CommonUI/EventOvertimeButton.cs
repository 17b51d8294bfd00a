/*
 * Gives code typed access to a button from the CommonUI package. CreateInstance builds it by
 * package and item name, and ConstructFromXML caches its parts after the base class has built the
 * children.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class EventOvertimeButton : GButton
	{
		public GImage bg;
		public GTextField titleLabel;
		public GGroup countGroup;
		public const string URL = "ui://qplaitbv8fmztadiya";

		public EventOvertimeButton()
		{
		}

		public static EventOvertimeButton CreateInstance()
		{
			return (EventOvertimeButton)UIPackage.CreateObject("CommonUI", "EventOvertimeButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
			// Children 2 and 3 get no field; the group is taken from index 4.
			countGroup = (GGroup)GetChildAt(4);
		}
	}
}
