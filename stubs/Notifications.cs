// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications).
// Nothing is shown: SendWithAppIcon records the notice in NotificationManager.scheduled and
// returns its id (1, 2, 3... in order, never reused in a run); Cancel(id) and CancelAll()
// remove notices from that list. A test can read (and clear) NotificationManager.scheduled.
// Only the members the game calls are here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Message
    }

    // One notice scheduled, by its id.
    public class ScheduledNotice
    {
        public int id;
    }

    public static class NotificationManager
    {
        // Notices scheduled and not cancelled, in the order they were sent.
        public static List<ScheduledNotice> scheduled = new List<ScheduledNotice>();

        private static int lastId;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            lastId++;
            ScheduledNotice notice = new ScheduledNotice();
            notice.id = lastId;
            scheduled.Add(notice);
            return notice.id;
        }

        public static void Cancel(int id)
        {
            scheduled.RemoveAll(notice => notice.id == id);
        }

        public static void CancelAll()
        {
            scheduled.Clear();
        }
    }
}
