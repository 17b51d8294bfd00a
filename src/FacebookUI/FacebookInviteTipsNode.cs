/*
 * Component wrapper with one controller and two text fields at children 0 and 1, the same shape as
 * FacebookInviteButtonNode.
 */
namespace FacebookUI
{
	using FairyGUI;
	using FairyGUI.Utils;
	
	public class FacebookInviteTipsNode: GComponent
	{
		public Controller socialStatus;
		public GTextField descLabel;
		public GTextField tipsLabel;
		public const string URL = "ui://03iy8gtlbgt6c";
	
		public static FacebookInviteTipsNode CreateInstance()
		{
			return (FacebookInviteTipsNode)UIPackage.CreateObject("FacebookUI", "FacebookInviteTipsNode");
		}
	
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			
			socialStatus = GetControllerAt(0);
			// Both casts require GTextField children at these indices.
			descLabel = (GTextField)GetChildAt(0);
			tipsLabel = (GTextField)GetChildAt(1);
		}
	}
}
