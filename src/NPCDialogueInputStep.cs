/*
 * A dialogue step whose text lines can ask the player to type a restaurant name. When a line with
 * input finishes showing, it sets the prompt text and hooks submit and focus-out on the input
 * field. Either event runs ModifiedName, which rejects bad words and lengths outside 1 to 20,
 * saves the name and marks input finished. Until then, touching the guide layer mask re-focuses
 * the field, and CanTouchEvent blocks leaving an input line. RemoveEvent detaches every handler
 * when the step completes or ends.
 */
using System.Collections.Generic;
using GameLib.NotificationCenter;
using FairyGUI;
using EducationUI;
using GuideUI;
using Crosstales.BWF.Manager;

public class NPCDialogueInputStep : NPCDialogueStep {

    /// <summary>
    /// Set once a name is accepted and never cleared in this class, so later submits and focus-outs
    /// are ignored.
    /// </summary>
    private bool _inputEnd;

    /// <summary>
    /// Turned on when an input line finishes showing and off once a name is accepted; RequestFocus
    /// does nothing while it is false.
    /// </summary>
    private bool _canFocus;

    /// <summary>
    /// Set by submit and cleared by focus-out, so a mask touch right after a submit does not pull
    /// focus back.
    /// </summary>
    private bool _onFocusIn;

    public string promptTextString;
    
    public override void Start() {
        base.Start();

        NotificationCenter.Default.Register("TouchGuideLayerMaskNotification", this, RequestFocus);
        Global.Instance.GuideLayer.npcDialogNode.touchable = false;
    }

    void RequestFocus(NotificationMessage msg) {
        GuideTextConfig guideTextData = this.GetTextData(_playTextIndex);
        // Ignores mask touches unless the current line takes input, its text has finished showing,
        // and no submit has just set _onFocusIn.
        if (guideTextData == null || !guideTextData.HasInput || _onFocusIn || !_canFocus) {
            return;
        }
        GuideNodeLayer guideNodeLayer = Global.Instance.GuideLayer;
        if (guideNodeLayer != null) {
            NpcDialogNode dialogNode = guideNodeLayer.npcDialogNode;
            GTextInput inputLabel = dialogNode.npcTextNode.inputLabel;
            // Returns early when the field already has focus, which would otherwise reset the
            // caret to 0.
            if (inputLabel.root.focus == inputLabel) {
                return;
            }
            inputLabel.caretPosition = 0;
            inputLabel.RequestFocus();
        }
        
    }

    public override void UpdateNpcDialogText(GuideTextConfig textDict) {
        base.UpdateNpcDialogText(textDict);
    }

    public override void ShowTextEndEvent() {
        GuideTextConfig guideTextData = this.GetTextData(_playTextIndex);
        if (guideTextData != null && guideTextData.HasInput) {
            GuideNodeLayer guideNodeLayer = Global.Instance.GuideLayer;
            NpcDialogNode dialogNode = guideNodeLayer.npcDialogNode;

            _onFocusIn = false;
            _canFocus = true;

            dialogNode.npcTextNode.inputLabel.promptText = promptTextString;
            // These handlers are removed again in RemoveEvent, which runs from both StepComplete
            // and StepEnd.
            dialogNode.npcTextNode.inputLabel.inputTextField.onSubmit.Add(onSubmitEvent);
            dialogNode.npcTextNode.inputLabel.onFocusOut.Add(onFocusOutEvent);
        }

        base.ShowTextEndEvent();
    }

    /// <summary>
    /// Steps the process.
    /// </summary>
    public override void StepProcess() {
        base.StepProcess();
    }


	void RemoveEvent() {
        GuideNodeLayer guideNodeLayer = Global.Instance.GuideLayer;
        if (guideNodeLayer != null) {
            NpcDialogNode dialogNode = guideNodeLayer.npcDialogNode;
            dialogNode.touchable = false;
            dialogNode.npcTextNode.inputLabel.inputTextField.onSubmit.Remove(onSubmitEvent);
            dialogNode.npcTextNode.inputLabel.onFocusOut.Remove(onFocusOutEvent);
        }
        NotificationCenter.Default.RemoveRegister("TouchGuideLayerMaskNotification", this);
    }

    public override void StepComplete() {
        RemoveEvent();
        base.StepComplete();
    }

    public override void StepEnd() {
        RemoveEvent();
        base.StepEnd();
    }

    void onSubmitEvent(EventContext context) {
        _onFocusIn = true;
        ModifiedName();
    }

    void onFocusOutEvent(EventContext context) {
        _onFocusIn = false;
        ModifiedName();
    }

    void ModifiedName() {
        if (_inputEnd) {
            return;
        }

        GuideNodeLayer guideNodeLayer = Global.Instance.GuideLayer;
        if (guideNodeLayer == null) {
            return;
        }

        NpcDialogNode dialogNode = guideNodeLayer.npcDialogNode;
        if (dialogNode == null) {
            return;
        }

        string userName = dialogNode.npcTextNode.inputLabel.text;
        if (userName == null || userName == string.Empty) {
            return;
        }

        // Any name the bad-word manager flags shows the illegal-name notice and leaves input open
        // for another try.
        bool hasName = BadWordManager.Contains(userName);
        if (hasName) {
            EducationNode.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ILLEGAL_NAME, false);
            return;
        }

        // The limit of 1 to 20 applies to the GetUTF8Length value, so with 3 bytes per character
        // seven such characters give 21 and are rejected.
        int maxLength = StringConvert.GetUTF8Length(userName);

        if ( maxLength > 20 || maxLength <= 0) {
            EducationNode.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ILLEGAL_NAME, false);
            return;
        }

        // The name is saved first and the UI refreshed before the step closes input.
        DataHandler<UserBaseDataHandler>.Instance.UpdateRestaurantName(userName);
        EducationNode.Instance.updateUserNameUI();

        dialogNode.touchable = false;
        _inputEnd = true;
        _canFocus = false;

        // Calls the inherited mask-touch handler only after _inputEnd is set, so that call sees
        // CanTouchEvent return true.
        TouchGuideLayerMaskEvent();
    }

    void UpdateNameEvent(NotificationMessage msg) {
        if (_inputEnd) {
            return;
        }
        GuideTextConfig guideTextData = this.GetTextData(_playTextIndex);
        if (guideTextData != null && !guideTextData.HasInput) {
            return;
        }
        GuideNodeLayer guideNodeLayer = Global.Instance.GuideLayer;
        if (guideNodeLayer == null) {
            return;
        }
        NpcDialogNode dialogNode = guideNodeLayer.npcDialogNode;
        if (dialogNode == null) {
            return;
        }

        dialogNode.npcTextNode.inputLabel.caretPosition = 0;
        dialogNode.npcTextNode.inputLabel.RequestFocus();
    }

    /// <summary>
    /// A missing line or a line without input always allows touch; an input line allows it only
    /// after a name has been accepted.
    /// </summary>
    public override bool CanTouchEvent() {
        GuideTextConfig guideTextData = this.GetTextData(_playTextIndex);
        if (guideTextData != null && guideTextData.HasInput) {
            return _inputEnd;
        }
        return true;
    }
}
