/*
 * Component wrapper that binds three buttons, the nested GastronomeNode at child 1, a graph at
 * child 4 and the first transition.
 */
namespace GastronomeInfoUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class GastronomeMainNode: GComponent
	{
		public GButton fullScreenCloseButton;
		public GastronomeNode mainNode;
		public GButton iconNode;
		public GButton closeButton;
		public GGraph closeGuideNode;
		public Transition showInAni;
		public const string URL = "ui://53tvk1qql6xw1";
	
		public static GastronomeMainNode CreateInstance()
		{
			return (GastronomeMainNode)UIPackage.CreateObject("GastronomeInfoUI", "GastronomeMainNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			fullScreenCloseButton = (GButton)GetChildAt(0);
			// The GastronomeNode cast works only after GastronomeInfoUIBinder.BindAll has
			// registered that class for its package item.
			mainNode = (GastronomeNode)GetChildAt(1);
			iconNode = (GButton)GetChildAt(2);
			closeButton = (GButton)GetChildAt(3);
			closeGuideNode = (GGraph)GetChildAt(4);
			showInAni = GetTransitionAt(0);
		}
	}
}
