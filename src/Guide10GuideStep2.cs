/*
 * Points at the gem button of the open turntable window, anchored on its buy guide node; the
 * window is fetched by the name TurntableMainNode.
 */
using UnityEngine;
using TurntableUI;

public class Guide10GuideStep2: NPCGuideStep
{
    public Guide10GuideStep2()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("TurntableMainNode");
        TurntableMainNode turntableMainNode = (TurntableMainNode)burgerMenuUIWindow.MainNode;
        SetGestures(turntableMainNode.mainNode.gemBtn, turntableMainNode.mainNode.gemBtn, turntableMainNode.buyGuideNode, null);
    }
}
