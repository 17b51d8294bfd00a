/*
 * Wraps a CommonUI time display made of a text field followed by an icon. Both are read by child
 * index in ConstructFromXML.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class EventTimeNode1 : GComponent
	{
		public GTextField timeLabel;
		public GImage timeIcon;
		public const string URL = "ui://qplaitbvene7tadixm";

		public EventTimeNode1()
		{
		}

		public static EventTimeNode1 CreateInstance()
		{
			return (EventTimeNode1)UIPackage.CreateObject("CommonUI", "EventTimeNode1");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Here the label is first and the icon second, the reverse of EventTimeNode2.
			timeLabel = (GTextField)GetChildAt(0);
			timeIcon = (GImage)GetChildAt(1);
		}
	}
}
