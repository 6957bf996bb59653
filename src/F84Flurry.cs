/*
 * Analytics calls that only write debug log lines. Init stores the key, and each event becomes one
 * line that says "(not initialized)" until Init has run. An event with parameters is flattened
 * into its name and passed through LogEvent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics events. The analytics service is not here: each event ends in a log line.
/// </summary>
public static class F84Flurry
{
    private static string s_apiKey;

    public static void Init(string apiKey)
    {
        s_apiKey = apiKey;
        Debug.Log("F84Flurry.Init " + apiKey);
    }

    public static void LogEvent(string eventName, bool timed = false)
    {
        Debug.Log("F84Flurry.LogEvent " + eventName + (s_apiKey == null ? " (not initialized)" : string.Empty));
    }

    public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool timed = false)
    {
        List<string> pairs = new List<string>();
        // Builds each pair as "key=value"; a null dictionary throws here, before anything is
        // logged.
        foreach (KeyValuePair<string, string> pair in parameters)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        LogEvent(eventName + " {" + string.Join(", ", pairs.ToArray()) + "}", timed);
    }
}
