/*
 * Mirrors EventOvertimeButton with the same child layout: a background image, a title text field
 * and a count group. Only the item name and the URL differ.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class EventRefreshButton : GButton
	{
		public GImage bg;
		public GTextField titleLabel;
		public GGroup countGroup;
		public const string URL = "ui://qplaitbvflrbtadixk";

		public EventRefreshButton()
		{
		}

		public static EventRefreshButton CreateInstance()
		{
			return (EventRefreshButton)UIPackage.CreateObject("CommonUI", "EventRefreshButton");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			bg = (GImage)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
			// The count group sits at child index 4, so indices 2 and 3 are skipped.
			countGroup = (GGroup)GetChildAt(4);
		}
	}
}
