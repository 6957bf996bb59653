using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Asks the player to rate the app, at most once. The app store's review page is not here: the
/// prompt ends in a log line.
/// </summary>
public static class F84RateOurApp
{
    private const string TimesPromptedKey = "TimesPrompted";

    private static int s_timesPrompted;

    public static int TimesPrompted
    {
        get { return s_timesPrompted; }
    }

    public static void Show(string appName, Action onClosed)
    {
        if (s_timesPrompted > 0)
        {
            return;
        }

        s_timesPrompted++;
        Debug.Log("F84RateOurApp.Show: rate " + appName);

        if (onClosed != null)
        {
            onClosed();
        }
    }

    public static void ReadFromHashTable(Hashtable hashtable)
    {
        s_timesPrompted = hashtable.GetInt(TimesPromptedKey, 0);
    }

    public static Hashtable WriteToHashTable()
    {
        Hashtable hashtable = new Hashtable();
        hashtable[TimesPromptedKey] = (double)s_timesPrompted;
        return hashtable;
    }
}
