// Stand-in for Area730 Android local notifications (Area730.Notifications): prints the
// scheduled notifications instead of handing them to the OS.
using System;

namespace Area730.Notifications
{
    public class Notification
    {
        public readonly int id;
        public readonly string title;
        public readonly string message;
        public readonly TimeSpan delay;

        public Notification(int id, string title, string message, TimeSpan delay)
        {
            this.id = id;
            this.title = title;
            this.message = message;
            this.delay = delay;
        }

        public override string ToString()
        {
            return "#" + id + " \"" + title + "\" \"" + message + "\" in " + delay;
        }
    }

    public class NotificationBuilder
    {
        private readonly int id;
        private readonly string title;
        private readonly string body;
        private TimeSpan delay;

        public NotificationBuilder(int id, string title, string body)
        {
            this.id = id;
            this.title = title;
            this.body = body;
        }

        public NotificationBuilder setDelay(TimeSpan delay)
        {
            this.delay = delay;
            return this;
        }

        public Notification build()
        {
            return new Notification(id, title, body, delay);
        }
    }

    public static class AndroidNotifications
    {
        public static void scheduleNotification(Notification notification)
        {
            UnityEngine.Debug.Log("[Notifications] scheduled " + notification);
        }

        /// <summary>
        /// Only prints; this stub hands nothing to the OS, so nothing is cancelled.
        /// </summary>
        public static void cancelAll()
        {
            UnityEngine.Debug.Log("[Notifications] cancelled all");
        }
    }
}
