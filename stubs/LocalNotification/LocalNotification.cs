// Stand-in for the Android local-notifications plugin (headless vendor stand-in; see README): keeps
// the scheduled notifications by id instead of handing them to the system.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public enum NotificationExecuteMode
    {
        Inexact,
        Exact
    }

    // Stand-in-only: a scheduled notification.
    public class Notification
    {
        public DateTime FireTimeUtc;
        public string Message;
    }

    // Stand-in-only: the scheduled notifications by id; scheduling an id again replaces it.
    public static readonly Dictionary<int, Notification> Scheduled = new Dictionary<int, Notification>();

    // delay is in seconds from now.
    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor,
        bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
        Scheduled[id] = new Notification
        {
            FireTimeUtc = DateTime.UtcNow.AddSeconds(delay),
            Message = message
        };
    }

    public static void CancelNotification(int id)
    {
        Scheduled.Remove(id);
    }
}
