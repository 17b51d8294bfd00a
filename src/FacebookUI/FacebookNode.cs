/*
 * Component wrapper that binds a controller and ten children at indices 0 to 9, including the
 * nested FacebookInviteTipsNode and FacebookInviteButtonNode. Those two casts succeed only when
 * the binder has registered their classes. The rest are standard FairyGUI types.
 */
namespace FacebookUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class FacebookNode: GComponent
	{
		public Controller loginStatus;
		public GImage titleNode;
		public GTextField titleLabel;
		public GImage bg1;
		public GTextField descLabel;
		public FacebookInviteTipsNode tipsNode;
		public GTextField allDishesRaisedLabel;
		public GTextField coutLabel;
		public GGroup allDishesRaisedGroup;
		public GButton loginBtn;
		public FacebookInviteButtonNode inviteButtonNode;
		public const string URL = "ui://03iy8gtlzgq01";
	
		public static FacebookNode CreateInstance()
		{
			return (FacebookNode)UIPackage.CreateObject("FacebookUI", "FacebookNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			loginStatus = GetControllerAt(0);
			titleNode = (GImage)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
			bg1 = (GImage)GetChildAt(2);
			descLabel = (GTextField)GetChildAt(3);
			tipsNode = (FacebookInviteTipsNode)GetChildAt(4);
			allDishesRaisedLabel = (GTextField)GetChildAt(5);
			coutLabel = (GTextField)GetChildAt(6);
			// A GGroup occupies a child index just like the elements it arranges.
			allDishesRaisedGroup = (GGroup)GetChildAt(7);
			loginBtn = (GButton)GetChildAt(8);
			inviteButtonNode = (FacebookInviteButtonNode)GetChildAt(9);
		}
	}
}
