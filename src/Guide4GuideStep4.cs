/*
 * Points at the gem button of the chef cell in the open shop window, anchored on that cell's buy
 * guide node.
 */
using UnityEngine;
using FairyGUI;
using GameLib.NotificationCenter;
using GameSDK;
using ShopUI;

public class Guide4GuideStep4: NPCGuideStep
{
    public Guide4GuideStep4()
    {
        // A failed chef purchase calls StepEnd, which stops the step and ends its guide data. The
        // listener is registered in the constructor, so it is in place before Start.
        NotificationCenter.Default.Register("ShopWindowBuyChefFailNotification", this, (NotificationMessage msg) => {
            StepEnd();
        });
    }

    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("ShopMainNode");

        ShopMainNode shopMainNode = (ShopMainNode)burgerMenuUIWindow.MainNode;

        ChefCellNode chefCell = shopMainNode.mainNode.getChefCellNode();
        SetGestures(chefCell.gemBtn, chefCell.gemBtn, chefCell.buyGuideNode);

    }

}
