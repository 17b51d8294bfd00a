/*
 * Component wrapper that binds two buttons, the nested FacebookInvitationNode and
 * FacebookIconNode, and the first transition, which callers reach as showInAni.
 */
namespace FacebookUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class FacebookInvitationMainNode: GComponent
	{
		public GButton fullScreenCloseButton;
		public FacebookInvitationNode mainNode;
		public GButton closeButton;
		public FacebookIconNode iconNode;
		public Transition showInAni;
		public const string URL = "ui://03iy8gtlip8g7";
	
		public static FacebookInvitationMainNode CreateInstance()
		{
			return (FacebookInvitationMainNode)UIPackage.CreateObject("FacebookUI", "FacebookInvitationMainNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			fullScreenCloseButton = (GButton)GetChildAt(0);
			// The nested casts hold only when FacebookUIBinder.BindAll has registered these
			// classes before this component is created.
			mainNode = (FacebookInvitationNode)GetChildAt(1);
			closeButton = (GButton)GetChildAt(2);
			iconNode = (FacebookIconNode)GetChildAt(3);
			showInAni = GetTransitionAt(0);
		}
	}
}
