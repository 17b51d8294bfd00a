/*
 * Points at the close button of the open shop window, anchored on its close guide node; the window
 * is fetched by the name ShopMainNode.
 */
using UnityEngine;
using FairyGUI;
using ShopUI;

public class Guide4GuideStep5: NPCGuideStep
{
    public Guide4GuideStep5()
    {
    }

    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("ShopMainNode");

        ShopMainNode shopMainNode = (ShopMainNode)burgerMenuUIWindow.MainNode;

        SetGestures(shopMainNode.closeButton, shopMainNode.closeButton, shopMainNode.closeGuideNode);
    }
}
