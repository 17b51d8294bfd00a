/*
 * Points at the open merge-food window's close button, which is source, target and anchor, and
 * reports the guide1_compound_food2 tracking scene for the current user.
 */
using UnityEngine;
using FairyGUI;
using MergeFoodUI;
public class Guide1GuideStep4: NPCGuideStep
{
    public Guide1GuideStep4()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        IPopupWindow burgerMenuUIWindow = SingletonData<PopupManager>.Instance.GetWindow("MergeFoodMainNode");
        MergeFoodMainNode mergeFoodMainNode = (MergeFoodMainNode)burgerMenuUIWindow.MainNode;

        SetGestures(mergeFoodMainNode.closeButton, mergeFoodMainNode.closeButton, mergeFoodMainNode.closeButton);

        string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        GameSDK.ChannelManager.Instance.TrackingScene(userId, "guide1_compound_food2");
    }
}
