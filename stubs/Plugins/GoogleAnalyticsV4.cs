// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4): prints each hit.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title)
    {
        Send("screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Send("event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    private void Send(string hit)
    {
        Debug.Log("[GA] " + hit);
    }
}
