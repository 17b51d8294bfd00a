/*
 * Component wrapper that binds its first controller and two buttons at children 0 and 1, created
 * through the FacebookUI package.
 */
namespace FacebookUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class FacebookInviteButtonNode: GComponent
	{
		public Controller socialStatus;
		public GButton updateBtn;
		public GButton likeBtn;
		public const string URL = "ui://03iy8gtlbgt6b";
	
		public static FacebookInviteButtonNode CreateInstance()
		{
			return (FacebookInviteButtonNode)UIPackage.CreateObject("FacebookUI", "FacebookInviteButtonNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			// The controller list is separate from the child list, so these indices do not
			// collide.
			socialStatus = GetControllerAt(0);
			updateBtn = (GButton)GetChildAt(0);
			likeBtn = (GButton)GetChildAt(1);
		}
	}
}
