/*
 * Component wrapper that binds a controller and children 0 to 7 in order. These are a title image
 * and text, two background images, two tip text fields, a list and a button.
 */
namespace FacebookUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class FacebookInvitationNode: GComponent
	{
		public Controller status;
		public GImage titleNode;
		public GTextField titleLabel;
		public GImage bg1;
		public GImage bg2;
		public GTextField tipsLabel1;
		public GTextField tipsLabel2;
		public GList list;
		public GButton btn;
		public const string URL = "ui://03iy8gtlip8g8";
	
		public static FacebookInvitationNode CreateInstance()
		{
			return (FacebookInvitationNode)UIPackage.CreateObject("FacebookUI", "FacebookInvitationNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			status = GetControllerAt(0);
			titleNode = (GImage)GetChildAt(0);
			titleLabel = (GTextField)GetChildAt(1);
			bg1 = (GImage)GetChildAt(2);
			bg2 = (GImage)GetChildAt(3);
			tipsLabel1 = (GTextField)GetChildAt(4);
			tipsLabel2 = (GTextField)GetChildAt(5);
			// Every index from 0 to 7 is bound, so any child added to the package layout shifts
			// these casts.
			list = (GList)GetChildAt(6);
			btn = (GButton)GetChildAt(7);
		}
	}
}
