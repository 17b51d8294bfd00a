/*
 * Wraps a CommonUI component holding a background component and three text fields.
 * ConstructFromXML caches each of them at child indices 0 to 3.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class EventUnlockNode : GComponent
	{
		public GComponent bgNode;
		public GTextField titleLabel;
		public GTextField unlockLabel;
		public GTextField tipsLabel;
		public const string URL = "ui://qplaitbvk9rvtadiwk";

		public EventUnlockNode()
		{
		}

		public static EventUnlockNode CreateInstance()
		{
			return (EventUnlockNode)UIPackage.CreateObject("CommonUI", "EventUnlockNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Typed only as GComponent, so any component at index 0 passes this cast, whatever
			// extension class it has.
			bgNode = (GComponent)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
			unlockLabel = (GTextField)GetChildAt(2);
			tipsLabel = (GTextField)GetChildAt(3);
		}
	}
}
