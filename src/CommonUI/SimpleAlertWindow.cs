/*
 * Shows a general alert popup with one of three button layouts chosen by SimpleAlertWindowType.
 * Every constructor only records view data and callbacks through updateView; OnInit applies them
 * to the node. The confirm and close buttons both go to OkEvent and the cancel button goes to
 * CancelEvent; each closes the window unless its stay flag is set. Each callback is cleared after
 * it runs, so it fires at most once. CloseWindowDoEvent also runs the cancel callback through the
 * same clearing path.
 */
using FairyGUI;
using UnityEngine;

namespace CommonUI
{
		public enum SimpleAlertWindowType
		{
				OnlyOkBtn,
				NoBtn,
				ConfirmBtn
		}

		public class SimpleAlertWindow : PopupWindow<AlertNode>
		{
				private string _title;
				private string _content;
				private string _okBtnTitle;

				private SimpleAlertWindowType _type = SimpleAlertWindowType.OnlyOkBtn;

				public event AlertWindowOkEvent _okEvent;

				public event AlertWindowOkEvent _cancelEvent;

				/// <summary>
				/// Set these flags to keep the window open after the matching button; the callback
				/// still runs.
				/// </summary>
				public bool stayAfterCancelEvent;

				public bool stayAfterConfirmEvent;

				public AlertConfirmButton ConfirmButton {
						get {
								return _mainNode.contentNode.confirmButton;
						}
				}

				public AlertCancelButton CancelButton {
						get {
								return _mainNode.contentNode.cancelButton;
						}
				}


				/// <summary>
				/// Each constructor fixes a layout: two arguments or an ok callback alone give
				/// OnlyOkBtn, ok plus cancel callbacks give ConfirmBtn, and the last overload takes
				/// the type explicitly.
				/// </summary>
				public SimpleAlertWindow (string title, string content)
				{
						updateView (title, content);
						_okEvent = null;
						_cancelEvent = null;
				}

				public SimpleAlertWindow (string title, string content, AlertWindowOkEvent okEvent = null)
				{
						updateView (title, content, SimpleAlertWindowType.OnlyOkBtn);
						_okEvent = okEvent;
						_cancelEvent = null;
				}

				public SimpleAlertWindow (string title, string content, AlertWindowOkEvent okEvent = null, AlertWindowOkEvent cancelEvent = null)
				{
						updateView (title, content, SimpleAlertWindowType.ConfirmBtn);
						_okEvent = okEvent;
						_cancelEvent = cancelEvent;
				}

				public SimpleAlertWindow (string title, string content, SimpleAlertWindowType type = SimpleAlertWindowType.OnlyOkBtn, AlertWindowOkEvent okEvent = null, AlertWindowOkEvent cancelEvent = null, string okBtnTitle = null)
				{
						updateView (title, content, type, okBtnTitle);
						_okEvent = okEvent;
						_cancelEvent = cancelEvent;
				}

				/// <summary>
				/// Also sets the package and resource names, so every constructor must pass through
				/// here.
				/// </summary>
				void updateView (string title, string content, SimpleAlertWindowType type = SimpleAlertWindowType.OnlyOkBtn, string okBtnTitle = null)
				{
						PackageName = "CommonUI";
						ResourceName = "AlertNode";
						_title = title;
						_content = content;
						_type = type;
						_okBtnTitle = okBtnTitle;
				}

				public override void CloseWindowDoEvent (OnRemovedFromStageEvent removedFromStageEvent = null)
				{
						base.CloseWindowDoEvent (removedFromStageEvent);
						// Runs after the base close; because DoCancelEvent clears the callback, a
						// cancel already run by CancelEvent is not repeated.
						DoCancelEvent ();
				}

				public override void Dispose ()
				{
						base.Dispose ();
				}

				protected override void OnInit ()
				{
						base.OnInit ();
						_mainNode.contentNode.confirmButton.status.selectedPage = "ok";
						_mainNode.contentNode.confirmButton.onClick.Add (OkEvent);
						_mainNode.contentNode.cancelButton.onClick.Add (CancelEvent);
						// The close button counts as confirm and runs the ok callback, not the
						// cancel one.
						_mainNode.contentNode.closeButton.onClick.Add (OkEvent);
						// reset pop state
						if (_type == SimpleAlertWindowType.OnlyOkBtn) {
								_mainNode.contentNode.status.selectedPage = "onlyOkBtn";
						} else if (_type == SimpleAlertWindowType.ConfirmBtn) {
								_mainNode.contentNode.status.selectedPage = "confirmBtn";
						} else {
								_mainNode.contentNode.status.selectedPage = "noBtn";
						}

						// A null title or content becomes an empty string, unlike
						// AlertSurePopupWindow, which keeps the layout's text.
						_mainNode.contentNode.background.text = _title == null ? string.Empty : _title;
						_mainNode.contentNode.contentLabel.text = _content == null ? string.Empty : _content;
						if (_okBtnTitle != null) {
								_mainNode.contentNode.confirmButton.title = _okBtnTitle;
						}

				}

				/// <summary>
				/// Writes to _mainNode directly, so it needs the node built in OnInit. Null content
				/// updates the field but leaves the label as it is.
				/// </summary>
				public void SetViewContent (string content)
				{
						_content = content;
						if (_content != null) {
								_mainNode.contentNode.contentLabel.text = _content;
						}
				}

				void OkEvent ()
				{
						if (!stayAfterConfirmEvent) {
								CloseBtnEvent ();
						}
						//do something after close btn 
						if (_okEvent != null) {
								_okEvent ();
								_okEvent = null;
						}
				}

				void CancelEvent ()
				{
						if (!stayAfterCancelEvent) {
								CloseBtnEvent ();
						}
						DoCancelEvent ();
				}

				void DoCancelEvent ()
				{
						if (_cancelEvent != null) {
								_cancelEvent ();
								_cancelEvent = null;
						}
				}
		}
}
