/*
 * Component wrapper that binds three buttons, the nested FacebookNode at child 1 and the first
 * transition, after the base builds the layout.
 */
namespace FacebookUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class FacebookMainNode: GComponent
	{
		public GButton fullScreenCloseButton;
		public FacebookNode mainNode;
		public GButton iconNode;
		public GButton closeButton;
		public Transition showInAni;
		public const string URL = "ui://03iy8gtlzgq00";
	
		public static FacebookMainNode CreateInstance()
		{
			return (FacebookMainNode)UIPackage.CreateObject("FacebookUI", "FacebookMainNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			fullScreenCloseButton = (GButton)GetChildAt(0);
			// The FacebookNode cast relies on FacebookUIBinder.BindAll having registered that
			// class first.
			mainNode = (FacebookNode)GetChildAt(1);
			iconNode = (GButton)GetChildAt(2);
			closeButton = (GButton)GetChildAt(3);
			showInAni = GetTransitionAt(0);
		}
	}
}
