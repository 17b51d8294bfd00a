/*
 * Wraps a CommonUI time display whose icon comes before its text field. ConstructFromXML caches
 * both by child index after the base build.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class EventTimeNode2 : GComponent
	{
		public GImage timeIcon;
		public GTextField timeLabel;
		public const string URL = "ui://qplaitbvene7tadixn";

		public EventTimeNode2()
		{
		}

		public static EventTimeNode2 CreateInstance()
		{
			return (EventTimeNode2)UIPackage.CreateObject("CommonUI", "EventTimeNode2");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// A layout with the children in another order makes these casts throw
			// InvalidCastException.
			timeIcon = (GImage)GetChildAt(0);
			timeLabel = (GTextField)GetChildAt(1);
		}
	}
}
