using System;
using UnityEngine;
using LocalNotifications;

/// <summary>
/// Local notifications; the on/off choice is kept in PlayerPrefs (1/0) under the given key.
/// </summary>
public static class PushNotificationSystem
{
    public static void SetNotifications(bool active, string key)
    {
        PlayerPrefs.SetInt(key, active ? 1 : 0);
    }

    public static bool NotificationsActive(string key)
    {
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    public static void SendLocalNotification(int id, string title, string message, DateTime date, int badge)
    {
        NotificationCenter.Schedule(id, title, message, date, badge);
    }
}
