/*
 * Triggers the turntable guide once the unlock-system handler reports the "turntable" system as
 * unlocked. It registers no notification of its own.
 */
using Google.Protobuf.Collections;
using GameLib.NotificationCenter;

/// <summary>
/// 转盘引导触发器
/// </summary>
public class Guide10Trigger : GuideTrigger
{
    public Guide10Trigger()
    {
    }

    protected override void CheckTrigger()
    {
        Triggered = false;
        var unlock = DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked("turntable", null, false);
        if (!unlock)
        {
            return;
        }

        Triggered = true;
    }
}
