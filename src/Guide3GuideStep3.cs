/*
 * Points at the close button of the open prop window, anchored on its close guide node; the window
 * is fetched by the name PropMainNode.
 */
using UnityEngine;
using FairyGUI;
using PropUI;
public class Guide3GuideStep3: NPCGuideStep
{
    public Guide3GuideStep3()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("PropMainNode");

        PropMainNode propMainNode = (PropMainNode)burgerMenuUIWindow.MainNode;

        SetGestures(propMainNode.closeButton, propMainNode.closeButton, propMainNode.closeGuideNode);
    }

}
