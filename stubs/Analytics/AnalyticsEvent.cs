// Stand-in for the publisher's analytics front (AnalyticsEvent): each event writes a log line.
using UnityEngine;

public static class AnalyticsEvent
{
    public static void LogEvent(string eventName, params object[] values)
    {
        Debug.Log("AnalyticsEvent: " + eventName + (values.Length > 0 ? " " + string.Join(" ", values) : ""));
    }

    public static void LogUnlockItemSuccessEvent(string item, string way)
    {
        LogEvent("UnlockItemSuccess", item, way);
    }
}
