public class UTNotificationId {
    public const int Login = 1; //登入推播
    public const int Turntable = 2; //幸運輪盤推播

    /// <summary>
    /// Event IDs are added to this base, so event 5 uses notification ID 1005.
    /// </summary>
    public const int Event = 1000; //事件催生

    public const int Test = 100000; //測試
}
