/*
 * Shows a one-button confirmation popup. The constructor stores the title, the content and the
 * localized button text, and adds the optional callback to _okEvent. OnInit writes these into the
 * node and hooks the confirm button to SureEvent, which closes the window and then runs the
 * callback once.
 */
using FairyGUI;
using UnityEngine;

namespace CommonUI
{
		public delegate void AlertWindowOkEvent ();

		public class AlertSurePopupWindow : PopupWindow<AlertSurePopupNode>
		{
				private string _title;
				private string _content;
				private string _btnText;
				public AlertConfirmButton ConfirmButton;
				private bool _showCloseBtn;

				/// <summary>
				/// Public, so other code may add handlers. If the constructor receives no okEvent,
				/// adding null leaves the event null and SureEvent skips it.
				/// </summary>
				public event AlertWindowOkEvent _okEvent;

				public AlertSurePopupWindow (string title, string content, string btnText = "sure", bool showCloseBtn = true, AlertWindowOkEvent okEvent = null)
				{
						PackageName = "CommonUI";
						ResourceName = "AlertSurePopupNode";
						_title = title;
						_content = content;
						// btnText is a localization key rather than display text; the default key
						// is "sure".
						_btnText = btnText.LocalizedStringForKey ();
						_showCloseBtn = showCloseBtn;
						_okEvent += okEvent;
				}

				public override void Dispose ()
				{
						base.Dispose ();
				}

				protected override void OnInit ()
				{
						base.OnInit ();
						ConfirmButton = _mainNode.confirmButton;
						ConfirmButton.title = _btnText;
						ConfirmButton.status.selectedPage = "sure";
						ConfirmButton.onClick.Add (SureEvent);
			
						// A null title or null content leaves the text set in the node's layout
						// unchanged.
						if (_title != null) {
								_mainNode.background.text = _title;
						}
						//set content
						if (_content != null) {
								_mainNode.contentLabel.text = _content;
						}
				}
		
		
				void SureEvent ()
				{
						CloseBtnEvent ();
						//do something after close btn 
						if (_okEvent != null) {
								_okEvent ();
								// Cleared after the call, so a second click cannot run the
								// handlers again.
								_okEvent = null;
						}
				}
		}
}
