/*
 * Shows a rating popup whose selected index gives a score from 1 to 5. Low scores lead to a
 * feedback alert that can open a mail draft, and other scores open the store review URL. The
 * window closes itself after either choice.
 */
using CommonUI;
using UnityEngine;
using FairyGUI;
using GamePurchasing;
using GameLib.NotificationCenter;

public class RateWindow : PopupWindow<RateUI.RateMainNode> {
	BaseUISource _uiSource;

	public RateWindow() {
		_uiSource = new BaseUISource(true, new string[] {"RateUI"});
		AddUISource(_uiSource);
		PackageName = "RateUI";
		ResourceName = "RateMainNode";
	}

	public override void Dispose() {
		_uiSource.RemovePackage();
		base.Dispose();
	}

	protected override void OnInit() {
		base.OnInit();

		// Index 4 preselects the top score, which is 5 once rateBtnEvent adds 1.
		_mainNode.mainNode.status.selectedIndex = 4;
		_mainNode.mainNode.rateBtn.onClick.Add(rateBtnEvent);
	}

	void rateBtnEvent() {
		// The index is zero-based, so index 2 gives score 3, which takes the feedback branch,
		// while index 3 or 4 gives 4 or 5 and opens the review URL.
		var score = _mainNode.mainNode.status.selectedIndex + 1;
		if (score < 4 && score > 0) {
			var title = Common.LocalizedStringForKey("rateFeedbackTitle");
			var content = Common.LocalizedStringForKey("rateFeedbackContent");
			var okLabel = Common.LocalizedStringForKey("OkTitle");
			var alert = new SimpleAlertWindow(title, content, SimpleAlertWindowType.ConfirmBtn, gotoFeedback, null, okLabel);
			SingletonData<PopupManager>.Instance.ShowWindow(alert);
		} else {
			Application.OpenURL(CommonConfig.GetReviewUrl());
		}
		// The window is closed even when the feedback alert has just been shown, so only that
		// alert stays on screen.
		CloseAndDispose();
	}

	void gotoFeedback() {
		var title = string.Format(Common.LocalizedStringForKey("{0} feedback"), Common.LocalizedStringForKey("AppName"));
		var email = string.Empty;
        var body = string.Format(Common.LocalizedStringForKey("version:{0}"), Application.version);
        var okLabel = Common.LocalizedStringForKey("OkTitle");
        var noLabel = Common.LocalizedStringForKey("CancelTitle");
        var yesLabel = Common.LocalizedStringForKey("OkTitle");
		var iap = SingletonData<IAPManager>.Instance;
		// The mail goes out through the IAP manager with an empty recipient, the app name in the
		// subject, and the app version in the body.
		iap.SendMail(title, email, body, okLabel, noLabel, yesLabel);
	}
}
