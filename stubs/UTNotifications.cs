// Stand-in for UTNotifications: local notifications kept in a list (scheduled, cancelled, badge);
// the phone shows none.
using System;
using System.Collections.Generic;

namespace UTNotifications
{
    public sealed class ScheduledNotification
    {
        public DateTime triggerDateTime;
        public int intervalSeconds, id;
        public string title, text;
    }

    public sealed class Manager
    {
        public static Manager Instance { get; private set; } = new Manager();

        public List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
        public int badge;

        public bool Initialize() { return true; }

        /// <summary>
        /// userData is dropped here; UTNotifications attaches it to the notification.
        /// </summary>
        public void ScheduleNotificationRepeating(DateTime triggerDateTime, int intervalSeconds, string title, string text, int id, IDictionary<string, string> userData)
        {
            scheduled.Add(new ScheduledNotification { triggerDateTime = triggerDateTime, intervalSeconds = intervalSeconds, title = title, text = text, id = id });
        }

        public void CancelAllNotifications() { scheduled.Clear(); }

        public void SetBadge(int value) { badge = value; }
    }
}
