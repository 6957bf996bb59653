/*
 * Holds one hero's story state, a count of unlocked pages plus a HotspotProgress entry per
 * hotspot, and converts it to and from a Hashtable for saving, with each entry encoded by
 * HotspotProgress itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroStoryProgress
{
    private CharacterManager.Characters m_hero;
    private int m_numPagesUnlocked;
    private List<HotspotProgress> m_hotspotProgress;

    /// <summary>
    /// progress is the page count; the hotspot list starts empty and is filled by lookups or by
    /// Decode.
    /// </summary>
    public HeroStoryProgress(CharacterManager.Characters hero, int progress)
    {
        m_hero = hero;
        m_numPagesUnlocked = progress;
        m_hotspotProgress = new List<HotspotProgress>();
    }

    public List<HotspotProgress> HotspotProgressList
    {
        get { return m_hotspotProgress; }
    }

    public CharacterManager.Characters HeroType
    {
        get { return m_hero; }
        set { m_hero = value; }
    }

    public int NumPagesUnlocked
    {
        get { return m_numPagesUnlocked; }
        set 
        {
            Debug.Log("Setting number of pages unlocked from " + m_numPagesUnlocked + " to " + value + " for " + m_hero.ToString());
            m_numPagesUnlocked = value; 
        }
    }

    public HotspotProgress GetHotspotProgressById(string hotspotId)
    {
        // Linear search by ID; on a miss a zeroed entry is created and stored, so reading progress
        // for an unknown hotspot adds it to the list and to the next save.
        for (int i = 0; i < m_hotspotProgress.Count; i++)
        {
            HotspotProgress progress = m_hotspotProgress[i];
            if (progress.HotspotId == hotspotId)
                return progress;
        }
        HotspotProgress newProgress = new HotspotProgress(hotspotId, 0, 0);
        m_hotspotProgress.Add(newProgress);
        return newProgress;
    }

        #region SaveData

    public Hashtable Encode()
    {
        Hashtable hashtable = new Hashtable();
        
        hashtable["hero"] = m_hero.ToString();
        // The page count is saved as a string and read back with int.Parse.
        hashtable["progress"] = m_numPagesUnlocked.ToString();

        ArrayList progressTables = new ArrayList();
        for (int i = 0; i < m_hotspotProgress.Count; i++)
        {
            HotspotProgress progress = m_hotspotProgress[i];
            progressTables.Add(progress.Encode());
        }
        hashtable["hotspotProgress"] = progressTables;

        return hashtable;
    }

    public static HeroStoryProgress Decode(Hashtable hashtable)
    {
        CharacterManager.Characters hero = (CharacterManager.Characters)System.Enum.Parse(typeof(CharacterManager.Characters), hashtable["hero"].ToString());
        int progress = int.Parse(hashtable["progress"].ToString());
     
        HeroStoryProgress story = new HeroStoryProgress(hero, progress);
        
        // The hotspotProgress entry must be an ArrayList of Hashtables; each one becomes a
        // HotspotProgress appended in saved order.
        ArrayList progressTables = (ArrayList)hashtable["hotspotProgress"];

        for (int i = 0; i < progressTables.Count; i++)
        {
            HotspotProgress hotspotProgress = HotspotProgress.Decode((Hashtable)progressTables[i]);
            story.HotspotProgressList.Add(hotspotProgress);
        }
        
        return story;
    }

    #endregion
}
