// Stand-in for the device's local notification plug-in (no device here): a scheduled
// notification's text and time are kept in a list instead of being shown.
using System;
using System.Collections.Generic;

public static class LocalPushNotification
{
    public static List<KeyValuePair<string, DateTime>> scheduled = new List<KeyValuePair<string, DateTime>>();

    public static void LocalNotificationiOSWithText(string text, DateTime fireDate)
    {
        scheduled.Add(new KeyValuePair<string, DateTime>(text, fireDate));
    }
}
