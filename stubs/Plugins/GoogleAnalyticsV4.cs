// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4): prints each hit and keeps it in Hits.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    // Every hit sent, oldest first.
    public List<string> Hits = new List<string>();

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
        Hits.Add(hit);
        Debug.Log("[GA] " + hit);
    }
}
