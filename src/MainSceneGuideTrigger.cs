/*
 * Triggers the main-scene guide when the current event data is not an active event and no popup
 * window is on top. It registers no notification itself.
 */
using GameLib.NotificationCenter;

/// <summary>
/// 主场景引导触发器
/// </summary>
public class MainSceneGuideTrigger : GuideTrigger
{
    public MainSceneGuideTrigger()
    {
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        var eventData = EducationUI.EducationNode.Instance.mainData.currentEventData;
        if (eventData.isEvent)
        {
            return;
        }

        var topWindow = SingletonData<PopupManager>.Instance.GetTopWindow();
        if (topWindow != null)
        {
            return;
        }

        Triggered = true;
    }
}
