/*
 * Name-entry dialogue step: sets a localized prompt and tracks the start, then on end plays the
 * user-info entrance animation and tracks the end.
 */
using UnityEngine;

public class Guide1GuideStep9: NPCDialogueInputStep
{
    public override void Start()
    {
        base.Start();

        // The [color] UBB tags render the localized prompt text in colour #C2C1CF.
        promptTextString = "[color=#C2C1CF]" + Common.LocalizedStringForKey("you restaurant name", true) + "[/color]";

        string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        GameSDK.ChannelManager.Instance.TrackingScene(userId, "guide1_enter_name_begin");
    }

    public override void StepEnd()
    {
        EducationUI.EducationNode educationNode = EducationUI.EducationNode.Instance;
        educationNode.playUserInfoEnterAnimation();

        string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        GameSDK.ChannelManager.Instance.TrackingScene(userId, "guide1_enter_name_end");

        // The base StepEnd is called only after the animation and tracking have run.
        base.StepEnd();
    }
}
