/*
 * Maps eight FacebookUI package item URLs to their wrapper classes through UIObjectFactory, so
 * package creation yields these classes with their ConstructFromXML bindings.
 */
using FairyGUI;

namespace FacebookUI
{
	public class FacebookUIBinder
	{
		/// <summary>
		/// Call this before creating any of these components. Two entries use literal URL strings
		/// rather than a class constant, and each must still match its package item.
		/// </summary>
		public static void BindAll()
		{
			UIObjectFactory.SetPackageItemExtension(FacebookInviteButtonNode.URL, typeof(FacebookInviteButtonNode));
			UIObjectFactory.SetPackageItemExtension(FacebookInviteTipsNode.URL, typeof(FacebookInviteTipsNode));
			UIObjectFactory.SetPackageItemExtension(FacebookInvitationMainNode.URL, typeof(FacebookInvitationMainNode));
			UIObjectFactory.SetPackageItemExtension(FacebookInvitationNode.URL, typeof(FacebookInvitationNode));
			UIObjectFactory.SetPackageItemExtension("ui://03iy8gtlip8g9", typeof(FacebookInvitationCellNode));
			UIObjectFactory.SetPackageItemExtension("ui://03iy8gtlip8ga", typeof(FacebookIconNode));
			UIObjectFactory.SetPackageItemExtension(FacebookMainNode.URL, typeof(FacebookMainNode));
			UIObjectFactory.SetPackageItemExtension(FacebookNode.URL, typeof(FacebookNode));
		}
	}
}
