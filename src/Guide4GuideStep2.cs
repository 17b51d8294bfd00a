/*
 * Points at the epocureTapBtn button of the open shop window, anchored on its tap guide node; the
 * window is fetched by the name ShopMainNode.
 */
using UnityEngine;
using FairyGUI;
using ShopUI;

public class Guide4GuideStep2: NPCGuideStep
{
    public Guide4GuideStep2()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("ShopMainNode");

        ShopMainNode shopMainNode = (ShopMainNode)burgerMenuUIWindow.MainNode;
        SetGestures(shopMainNode.mainNode.epocureTapBtn, shopMainNode.mainNode.epocureTapBtn, shopMainNode.tapGuideNode);
    }
}
