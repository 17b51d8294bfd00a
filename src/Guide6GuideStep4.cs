/*
 * Points at the OK button of the open event alert window, anchored on its guide node; the window
 * is fetched by the name EventAlertMainNode.
 */
using UnityEngine;
using FairyGUI;
using CommonUI;

public class Guide6GuideStep4: NPCGuideStep
{
    public Guide6GuideStep4()
    {
    }

    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("EventAlertMainNode");

        EventAlertMainNode eventAlertManiNode = (EventAlertMainNode)burgerMenuUIWindow.MainNode;
        SetGestures(eventAlertManiNode.mainNode.okButton, eventAlertManiNode.mainNode.okButton, eventAlertManiNode.mainNode.guideNode);
    }
}
