/*
 * Shows the invite button for the social panel and keeps its "(count/max)" label, for example
 * "(3/10)", in step with the invite data. awake binds the button's inner parts and subscribes to
 * invite count changes, and Dispose removes that subscription.
 */
using ButtonUI;
using FairyGUI;

namespace FacebookUI{
public class FacebookIconNode : GComponent {
    private IconMaskNode _iconNode;
    private GastronomeButton _buttonNode;
	public GButton						iconNode;

	public const string URL = "ui://03iy8gtlip8ga";
	
	public override void ConstructFromResource()
	{
		base.ConstructFromResource();
		awake();
	}
	
	public override void Dispose()
	{
		onGObjectDestroy();
		base.Dispose();
	}

	private void awake()
    {
        // The child is expected to be a GastronomeButton; its inner icon and controllers are used
        // below.
        _buttonNode = this.iconNode as GastronomeButton;
        _iconNode = _buttonNode.iconNode;
        _iconNode.iconStatus.selectedPage = "normal";
        // The social controller's page is chosen by name from the user's SocialType, so a matching
        // page must exist.
        _buttonNode.socialStatus.selectedPage = UserBaseDataHandler.Instance.SocialType;
        _buttonNode.titleLabel.text = string.Format("({0}/{1})", FacebookAdditionDataHandler.Instance.InviteCount, FacebookAdditionDataHandler.Instance.InviteMaxCount);
		// Unsubscribed in onGObjectDestroy; without that the handler would keep the disposed node
		// reachable.
		FacebookAdditionDataHandler.Instance.ChangeInviteCountEvent += ReloadAvatarData;
    }

	private void ReloadAvatarData()
    {
        _buttonNode.titleLabel.text = string.Format("({0}/{1})", FacebookAdditionDataHandler.Instance.InviteCount, FacebookAdditionDataHandler.Instance.InviteMaxCount);
    }

	private void onGObjectDestroy()
	{
		FacebookAdditionDataHandler.Instance.ChangeInviteCountEvent -= ReloadAvatarData;
	}

	public static FacebookIconNode CreateInstance()
	{
		return (FacebookIconNode)UIPackage.CreateObject("FacebookUI", "FacebookIconNode");
	}

	public override void ConstructFromXML(FairyGUI.Utils.XML xml)
	{
		base.ConstructFromXML(xml);

		iconNode = (GButton)GetChildAt(0);
	}
}
}
