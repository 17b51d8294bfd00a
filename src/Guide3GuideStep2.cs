/*
 * Points at the gem button inside the open prop window, anchored on its buy guide node; the window
 * is fetched by the name PropMainNode.
 */
using UnityEngine;
using FairyGUI;
using PropUI;
public class Guide3GuideStep2: NPCGuideStep
{
    public Guide3GuideStep2()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("PropMainNode");

        PropMainNode propMainNode = (PropMainNode)burgerMenuUIWindow.MainNode;

        SetGestures(propMainNode.mainNode.gemBtn, propMainNode.mainNode.gemBtn, propMainNode.buyGuideNode);
    }
}
