/// <summary>
/// Dialogue step that, once processed, reports the guide1_begin tracking scene for the current user
/// id.
/// </summary>
public class Guide1GuideStep1: NPCDialogueStep
{
    public override void Start()
    {
        base.Start();
    }

    public override void StepProcess()
    {
        base.StepProcess();

        string userId = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId;
        GameSDK.ChannelManager.Instance.TrackingScene(userId, "guide1_begin");
    }
}
