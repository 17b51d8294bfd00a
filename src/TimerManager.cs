/*
 * Forwards timer registration and removal to FairyGUI's Timers.inst. Every call, removal included,
 * is a no-op while CommonConfig.DataHandlerCanUseTimer is false.
 */
using FairyGUI;

public sealed class TimerManager : SingletonData<TimerManager> {
    protected override void OnInit() {
    }

    public void Add(float interval, int repeat, TimerCallback callback) {
        if (!CommonConfig.DataHandlerCanUseTimer) {
            return;
        }

        Timers.inst.Add(interval, repeat, callback);
    }

    public void AddUpdate(TimerCallback callback) {
        if (!CommonConfig.DataHandlerCanUseTimer) {
            return;
        }

        Timers.inst.AddUpdate(callback);
    }

    public void Remove(TimerCallback callback) {
        if (!CommonConfig.DataHandlerCanUseTimer) {
            return;
        }
        Timers.inst.Remove(callback);
    }
}
