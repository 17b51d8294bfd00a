/*
 * Wraps a CommonUI component and exposes the one text field code needs. ConstructFromXML reads it
 * by index once the base has built all children.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class EventTimeNode : GComponent
	{
		public GTextField timeLabel;
		public const string URL = "ui://qplaitbvflrbtadixl";

		public EventTimeNode()
		{
		}

		public static EventTimeNode CreateInstance()
		{
			return (EventTimeNode)UIPackage.CreateObject("CommonUI", "EventTimeNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Children 0 and 1 are not cached.
			timeLabel = (GTextField)GetChildAt(2);
		}
	}
}
