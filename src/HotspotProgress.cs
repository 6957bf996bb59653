/*
 * Counts how often one hotspot has been completed, in total and for non-story missions, and saves
 * those counts to a Hashtable and restores them from it.
 */
using UnityEngine;
using System.Collections;

public class HotspotProgress
{
    private string m_hotspotId;
    private int m_numCompletions;
    private int m_numNonStoryCompletions;

    public HotspotProgress(string hotspotId, int numCompletions, int numNonStoryCompletions)
    {
        m_hotspotId = hotspotId;
        m_numCompletions = numCompletions;
        m_numNonStoryCompletions = numNonStoryCompletions;
    }

    public string HotspotId
    {
        get { return m_hotspotId; }
        set { m_hotspotId = value; }
    }

    public int NumNonStoryCompletions
    {
        get { return m_numNonStoryCompletions; }
        set { m_numNonStoryCompletions = value; }
    }

    public int NumCompletions
    {
        get { return m_numCompletions; }
        set 
        {
            // Only the total completion count logs its changes; the non-story setter does not.
            Debug.Log("Setting Number of Completions from " + m_numCompletions + " to " + value + " on hotspot " + m_hotspotId);
            m_numCompletions = value; 
        }
    }

    #region SaveData

    public Hashtable Encode()
    {
        Hashtable hashtable = new Hashtable();
        
        hashtable["hotspotId"] = m_hotspotId;
        // Counts are written as strings and parsed back in Decode.
        hashtable["numCompletions"] = m_numCompletions.ToString();
        hashtable["numNonStoryCompletions"] = m_numNonStoryCompletions.ToString();

        return hashtable;
    }

    public static HotspotProgress Decode(Hashtable hashtable)
    {
        // All three keys are required; int.Parse throws on any value that is not an integer.
        int numCompletions = int.Parse(hashtable["numCompletions"].ToString());
        string hotspotId = hashtable["hotspotId"].ToString();
        int numNonStoryCompletions = int.Parse(hashtable["numNonStoryCompletions"].ToString());
     
        HotspotProgress progress = new HotspotProgress(hotspotId, numCompletions, numNonStoryCompletions);
             
        return progress;
    }

    #endregion
}
