// Stand-in for the UTNotifications plugin's Manager: a device that keeps and prints the local
// notifications scheduled and cancelled (no push service here, so no registration id is sent).
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ReceivedNotification
    {
        public readonly string title, text;
        public readonly int id;
        public readonly IDictionary<string, string> userData;
        public ReceivedNotification(string title, string text, int id, IDictionary<string, string> userData) { this.title = title; this.text = text; this.id = id; this.userData = userData; }
    }

    public class Manager
    {
        public delegate void OnSendRegistrationIdHandler(string providerName, string registrationId);
        public delegate void OnNotificationClickedHandler(ReceivedNotification notification);
        public delegate void OnNotificationsReceivedHandler(IList<ReceivedNotification> receivedNotifications);
        /// <summary>
        /// None of these three events is ever raised in this stub. In the plugin they fire when a
        /// push registration id arrives, when a notification is clicked and when notifications are
        /// received.
        /// </summary>
        public event OnSendRegistrationIdHandler OnSendRegistrationId;
        public event OnNotificationClickedHandler OnNotificationClicked;
        public event OnNotificationsReceivedHandler OnNotificationsReceived;

        public static Manager Instance { get; } = new Manager();

        // What the device holds: id -> when (seconds from scheduling), repeat interval (0 = once), title, text.
        public readonly Dictionary<int, (int trigger, int interval, string title, string text)> Scheduled = new Dictionary<int, (int, int, string, string)>();
        public int Badge { get; private set; }
        bool enabled = true, initialized;

        static void Print(string text) => System.Console.WriteLine("[Notifications] " + text);

        /// <summary>
        /// The arguments are ignored and this always succeeds here, so startId and incrementalId do
        /// not affect the ids.
        /// </summary>
        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            initialized = true;
            return true;
        }

        // The player's permission on the device; a test may refuse it.
        public bool Allowed = true;
        public bool NotificationsAllowed() => Allowed;
        public bool NotificationsEnabled() => enabled;

        public void SetNotificationsEnabled(bool enabled)
        {
            this.enabled = enabled;
            if (!enabled) CancelAllNotifications();
            Print("enabled " + enabled);
        }

        public void SetBadge(int bandgeNumber) { Badge = bandgeNumber; Print("badge " + bandgeNumber); }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id, IDictionary<string, string> userData = null)
            => Schedule(triggerInSeconds, 0, title, text, id);

        public void ScheduleNotificationRepeating(int firstTriggerInSeconds, int intervalSeconds, string title, string text, int id, IDictionary<string, string> userData = null)
            => Schedule(firstTriggerInSeconds, intervalSeconds, title, text, id);

        void Schedule(int trigger, int interval, string title, string text, int id)
        {
            if (!initialized || !enabled) { Print($"not scheduled (initialized {initialized}, enabled {enabled}): #{id}"); return; }
            Scheduled[id] = (trigger, interval, title, text);
            Print($"scheduled #{id} in {trigger} s" + (interval > 0 ? $", every {interval} s" : "") + $": {title} | {text}");
        }

        public void CancelNotification(int id)
        {
            if (Scheduled.Remove(id)) Print("cancelled #" + id);
        }

        public void CancelAllNotifications()
        {
            Scheduled.Clear();
            Print("cancelled all");
        }
    }
}
