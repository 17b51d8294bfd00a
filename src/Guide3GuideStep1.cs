/*
 * Starts guide 3 by pointing at the speed button, anchored on the table's speed guide node, and
 * reports the guide3_begin tracking scene for the current user.
 */
using UnityEngine;
using FairyGUI;

public class Guide3GuideStep1: NPCGuideStep
{
    public Guide3GuideStep1()
    {
    }
    public override void StepProcess()
    {
        base.StepProcess();

        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;

        SetGestures(educationNode.speedButton, educationNode.speedButton, educationNode.tableNode.speedGuideNode);

        string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        GameSDK.ChannelManager.Instance.TrackingScene(userId, "guide3_begin");
    }
}
