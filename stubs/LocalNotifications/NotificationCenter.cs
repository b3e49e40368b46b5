// Stand-in for the device's local notifications: nothing is shown; a scheduled notification is written to the
// console and kept.
using System;
using System.Collections.Generic;

namespace LocalNotifications
{
    public static class NotificationCenter
    {
        public class Notification { public int id, badge; public string title, message; public DateTime date; }

        public static readonly List<Notification> scheduled = new List<Notification>();

        static NotificationCenter() { UnityEngine.Host.cleared += scheduled.Clear; }

        public static void Schedule(int id, string title, string message, DateTime date, int badge)
        {
            Console.WriteLine("Notification " + id + " at " + date + ": " + title);
            scheduled.Add(new Notification { id = id, title = title, message = message, date = date, badge = badge });
        }
    }
}
