/*
 * Triggers the ranking guide once the unlock-system handler reports the "rank" system as unlocked;
 * otherwise Triggered stays false.
 */
using Google.Protobuf.Collections;
using GameLib.NotificationCenter;

/// <summary>
/// 排行榜引导触发器
/// </summary>
public class Guide7Trigger : GuideTrigger
{
    public Guide7Trigger()
    {
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        var unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("rank", null, false);
        if (!unlock)
        {
            return;
        }

        Triggered = true;
    }
}
