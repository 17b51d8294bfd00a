/*
 * Wraps the UTNotifications Manager to schedule and cancel local notifications for login, timed
 * events and the turntable. Awake subscribes to the manager's registration, click and receive
 * events. When notifications are allowed, it also initializes the manager and clears every pending
 * notification and the badge. The login notification is rescheduled on HandleLogin, on
 * registration and whenever a Login notification is received. Each time the old one is cancelled
 * first, so only one repeating login notification stays. Scheduling and single cancels do nothing
 * while the manager reports notifications not allowed.
 */
using System.Collections.Generic;
using UnityEngine;
using UTNotifications;

/// <summary>
/// 通知
/// </summary>
public sealed class NotificationManager : SingletonData<NotificationManager> {
    public const int LocalNotificationLoginTime = 43200;

    private ReceivedNotification _clickedNotification;

    public void HandleLogin() {
        if (!GetNotificationsAllowed()) {
            return;
        }

        // The login notification is scheduled before any click stored earlier is handled.
        this.OnDidRegisterLocalNotification();

        this.HandleClickNotification();
    }

    public void HandleClickNotification() {
        // A stored click is handled once and then cleared, so a repeated call does nothing.
        if (this._clickedNotification == null) {
            return;
        }
        this.ReceiveNotification(this._clickedNotification);
        this._clickedNotification = null;
    }

    /// <summary>
    /// 登入推播
    /// </summary>
    public void ScheduleLogin() {

        // Cancelling first means rescheduling replaces the existing login notification instead of
        // stacking another with the same id.
        CancelNotification(UTNotificationId.Login);

        // The text embeds FoodDataHandler's mainSceneOutput as it stands at scheduling time.
        var text = string.Format(Common.LocalizedStringForKey("LocalNotificationContentLogin{0}", true),
            DataHandler<FoodDataHandler>.Instance.mainSceneOutput);
        // LocalNotificationLoginTime is passed as both the first delay and the repeat interval.
        CreateRepeatingScheduledNotifications(LocalNotificationLoginTime, "", text, UTNotificationId.Login);
    }

    /// <summary>
    /// 事件
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="eventName"></param>
    /// <param name="triggerTime"></param>
    /// <param name="remainTime"></param>
    public void ScheduleEvent(int eventId, string eventName, int triggerTime, int remainTime) {
        CancelEvent(eventId);

        var text = string.Format(Common.LocalizedStringForKey("LocalNotificationContentEvent{0}{1}", true),
            eventName, DateTimeFormatter.Default.GetFormatString(remainTime));

        // Event ids are offset from UTNotificationId.Event, so eventId 5 maps to 1005. CancelEvent
        // uses the same sum.
        CreateScheduledNotifications(triggerTime, "", text, UTNotificationId.Event + eventId);
    }

    /// <summary>
    /// 轉盤
    /// </summary>
    /// <param name="triggerTime"></param>
    public void ScheduleTurntable(int triggerTime) {
        CancelNotification(UTNotificationId.Turntable);

        var text = Common.LocalizedStringForKey("It’s time to try your lucky spin!", true);

        CreateScheduledNotifications(triggerTime, "", text, UTNotificationId.Turntable);
    }

    public void ReceiveNotification(ReceivedNotification notification) {
        Debug.Log("NotificationManager.ReceiveNotification : " + notification.id);

        // Only a Login notification triggers work, which reschedules the login reminder. Every
        // other id is logged and ignored.
        switch (notification.id) {
            case UTNotificationId.Login:
                ScheduleLogin();
                break;
            default:
                break;
        }
    }

    public void OnDidRegisterLocalNotification() {
        ScheduleLogin(); // 獨立的推播
    }

    public void Register() {
    }

    protected override void OnInit() {
    }

    public void Awake() {

        var manager = Manager.Instance;
        manager.OnSendRegistrationId += SendRegistrationId;
        manager.OnNotificationClicked += OnNotificationClicked;
        manager.OnNotificationsReceived += OnNotificationsReceived;

        if (GetNotificationsAllowed()) {
            Initialize();
            // Anything left pending from earlier runs is cleared after initializing.
            this.CancelAllNotifications();
        }
    }

    private void Initialize() {
        var manager = Manager.Instance;
        var result = manager.Initialize(true, 0, false);
        Debug.Log("NotificationManager.UTNotifications Initialize: " + result);
        var enabled = manager.NotificationsEnabled();
        Debug.Log("NotificationManager.UTNotifications enabled: " + enabled);
        // The badge is reset only when initialization succeeds.
        if (result) {
            SetBadge(0);
        }
    }

    private void SetBadge(int count) {
        var manager = Manager.Instance;
        manager.SetBadge(count);
    }

    public bool GetNotificationsAllowed() {
        return Manager.Instance.NotificationsAllowed();
    }

    private void SendRegistrationId(string providerName, string registrationId) {
        // The identifier is computed and logged together with the provider data, then the login
        // notification is rescheduled.
        var identifier = ModuleManager.GenerateGlobalUniqueIdentifier();
        Debug.Log("NotificationManager.Identifier " + identifier + " providerName " + providerName + " registrationId " + registrationId);

        this.OnDidRegisterLocalNotification();
    }

    private void OnNotificationClicked(ReceivedNotification notification) {
        // The click is stored and handled at once, and handling clears it again.
        _clickedNotification = notification;
        Debug.Log("NotificationManager.Click Notification id: " + _clickedNotification.id);

        this.HandleClickNotification();
    }

    private void OnNotificationsReceived(IList<ReceivedNotification> receivedNotifications) {
        // Only the first notification of a batch is handled; an empty batch is ignored.
        if (receivedNotifications.Count > 0) {
            var notification = receivedNotifications[0];
            Debug.Log("NotificationManager.OnNotificationsReceived id: " + notification.id);

            this.ReceiveNotification(notification);
        }
    }

    public void UnregistersNotification() {
        Manager.Instance.SetNotificationsEnabled(false);
    }

    public void CancelAllNotifications() {
        // Unlike CancelNotification, this call is not gated on GetNotificationsAllowed.
        Manager.Instance.CancelAllNotifications();
        this.SetBadge(0);//還有一個設備推播紅點通知的表示數字
        Debug.Log("NotificationManager.CancelAllNotifications");
    }

    public void CancelEvent(int eventId) {
        CancelNotification(UTNotificationId.Event + eventId);
    }

    public void CancelNotification(int id) {
        if (!GetNotificationsAllowed()) {
            return;
        }

        Manager.Instance.CancelNotification(id);
        Debug.Log("NotificationManager.CancelNotification:" + id);
    }

    private void RegisterNotifications() {
        this.Initialize();
    }

    public void CreateScheduledNotifications(int time, string title, string text, int id) {
        Debug.Log("NotificationManager.CreateScheduledNotifications in time: " + time);

        if (!GetNotificationsAllowed()) {
            return;
        }

        // The title argument is replaced by the localized app name, so callers pass an empty
        // string.
        title = Common.LocalizedStringForKey("AppName", true);

        Debug.Log("NotificationManager.Manager.Instance.ScheduleNotification in time: " + time);
        Manager.Instance.ScheduleNotification(time, title, Common.LocalizedStringForKey(text, false), id, null);
    }

    public void CreateRepeatingScheduledNotifications(int time, string title, string text, int id) {
        Debug.Log("NotificationManager.CreateRepeatingScheduledNotifications in time: " + time);

        if (!GetNotificationsAllowed()) {
            return;
        }

        title = Common.LocalizedStringForKey("AppName", true);

        Debug.Log("NotificationManager.Manager.Instance.ScheduleNotificationRepeating in time: " + time);
        Manager.Instance.ScheduleNotificationRepeating(time, time, title, Common.LocalizedStringForKey(text, false), id, null);
    }

    public bool HasRegisterNotification() {
        return GetNotificationsAllowed();
    }
}
