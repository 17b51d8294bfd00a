/*
 * Wraps a CommonUI popup layout with a full-screen close button, a nested EventUnlockNode, a close
 * button, an icon label and an entry animation. ConstructFromXML caches each of them by index.
 */
using FairyGUI;
using FairyGUI.Utils;
using CommonUI;

namespace CommonUI
{
	public class EventUnlockMainNode : GComponent
	{
		public GButton fullScreenCloseButton;
		public EventUnlockNode mainNode;
		public GButton closeButton;
		public GLabel iconNode;
		public Transition showInAni;
		public const string URL = "ui://qplaitbvk9rvtadiwh";

		public EventUnlockMainNode()
		{
		}

		public static EventUnlockMainNode CreateInstance()
		{
			return (EventUnlockMainNode)UIPackage.CreateObject("CommonUI", "EventUnlockMainNode");
		}

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			fullScreenCloseButton = (GButton)GetChildAt(0);
			// Needs EventUnlockNode registered for that child's item before creation, or the cast
			// fails.
			mainNode = (EventUnlockNode)GetChildAt(1);
			closeButton = (GButton)GetChildAt(2);
			iconNode = (GLabel)GetChildAt(3);
			// Transitions are numbered apart from children, so this is the component's first
			// transition.
			showInAni = GetTransitionAt(0);
		}
	}
}
