/*
 * Limits rewarded ads to five per rolling 18-hour window. It keeps each reward time in one
 * comma-separated string. Every read parses that string and drops unparsable entries and entries
 * 18 or more hours old. Every write joins the list back together and saves the game state. The raw
 * string is saved under "RewardTimes" through the Hashtable methods.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class F84VungleManager : MonoBehaviour
{
    private const int NUM_REWARDS_PER_DAY = 5;
    private const int HOURS_TIL_TIME_EXPIRES = 18;

    private static string s_rewardTimes = string.Empty;

    public static void SetRewardTime(DateTime date)
    {
        // The list is read first, which drops expired entries, so expired times are pruned
        // whenever a new time is added.
        List<DateTime> rewardTimes = GetVungleRewardTimesFromString();
        rewardTimes.Add(date);
        SetVungleRewardTimes(rewardTimes);
    }

    private static void SetVungleRewardTimes(List<DateTime> dates)
    {
        string timesString = string.Empty;

        for(int i = 0; i < dates.Count; ++i)
        {
            timesString += dates[i].ToString();

            if(i != dates.Count - 1)
            {
                timesString += ",";
            }
        }

        s_rewardTimes = timesString;
        // The game is saved on every change, so a granted reward is written at once.
        GameState.Save();
    }

    public static string GetTimeStringUntilNextAvailableReward()
    {
        TimeSpan timeLeft = GetTimeUntilNextAvailableReward();
        // Uses the Hours component, which suffices because the wait never exceeds 18 hours. An
        // oldest reward from 17 hours ago gives "01:00:00".
        return string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);
    }

    public static TimeSpan GetTimeUntilNextAvailableReward()
    {
        List<DateTime> rewardTimes = GetVungleRewardTimesFromString();
        int count = rewardTimes.Count;

        // With no recent rewards there is no wait. A wait is returned whenever any rewards exist,
        // so callers check HasAvailableRewards for the limit.
        if(count == 0)
        {
            return TimeSpan.Zero;
        }

        DateTime oldestTime = DateTime.MinValue;

        for(int i = 0; i < count; ++i)
        {
            DateTime time = rewardTimes[i];

            // The i == 0 check seeds the minimum so the MinValue start never wins.
            if(i == 0 || time.CompareTo(oldestTime) < 0)
            {
                oldestTime = time;
            }
        }

        // The wait is measured from the oldest reward, whose expiry frees the next slot.
        oldestTime = oldestTime.AddHours(HOURS_TIL_TIME_EXPIRES);
        return oldestTime - DateTime.Now;
    }

    public static List<DateTime> GetVungleRewardTimesFromString()
    {
        List<DateTime> rewardTimes = new List<DateTime>();
        // An empty string splits into one empty element that TryParse rejects, which gives an
        // empty list.
        string[] timeStrings = s_rewardTimes.Split(',');

        foreach(string timeString in timeStrings)
        {
            DateTime time;

            if(DateTime.TryParse(timeString, out time))
            {
                // Only times strictly less than 18 hours old are kept, so an entry expires at
                // exactly 18 hours.
                if((DateTime.Now - time).TotalHours < HOURS_TIL_TIME_EXPIRES)
                {
                    rewardTimes.Add(time);
                }
            }
        }

        return rewardTimes;
    }

    public static bool HasAvailableRewards()
    {
        // Four recent rewards returns true, and five returns false.
        return GetVungleRewardTimesFromString().Count < NUM_REWARDS_PER_DAY;
    }

    public static void ReadFromHashTable(Hashtable hashtable)
    {
        // A save without the "RewardTimes" key throws here.
        s_rewardTimes = hashtable["RewardTimes"].ToString();
    }

    public static Hashtable WriteToHashTable()
    {
        Hashtable hashtable = new Hashtable();
        hashtable["RewardTimes"] = s_rewardTimes;
        return hashtable;
    }
}//ends F84VungleManager
