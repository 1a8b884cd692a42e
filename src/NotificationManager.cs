using System.Collections.Generic;

/// <summary>
/// Stand-in of the device's local notification service: it only keeps what is scheduled, in
/// scheduled, until CleanNotification.
/// </summary>
public static class NotificationManager
{
    public static readonly List<(string text, int hour, bool repeat)> scheduled = new List<(string text, int hour, bool repeat)>();

    public static void CleanNotification()
    {
        scheduled.Clear();
    }

    /// <summary>
    /// Shows text at the given hour of the day, every day when repeat is set.
    /// </summary>
    public static void NotificationMessage(string text, int hour, bool repeat)
    {
        scheduled.Add((text, hour, repeat));
    }
}
