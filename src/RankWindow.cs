/*
 * Shows the rank popup from the RankUI package. On init it opens on the "join" page while a guide
 * is running and on "joined" otherwise, and the join button switches it to "joined".
 */
using FairyGUI;

public class RankWindow : PopupWindow<RankUI.RankMainNode> {
	BaseUISource _uiSource;
	
	public RankWindow() {
		_uiSource = new BaseUISource(true, new string[] {"RankUI"});
		AddUISource(_uiSource);
		PackageName = "RankUI";
		ResourceName = "RankMainNode";
	}

	public override void Dispose() {
		_uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit() {
		base.OnInit();

		_mainNode.mainNode.joinNode.joinBtn.onClick.Add(joinBtnEvent);

		_mainNode.mainNode.status.selectedPage = DataHandler<GuideDataHandler>.Instance.IsGuiding ? "join" : "joined";
		_mainNode.mainNode.reloadView();
	}

	void joinBtnEvent() {
		_mainNode.mainNode.status.selectedPage = "joined";
	}
}
