/*
 * Holds one map hotspot's missions and spawn groups, and works out which mission a hero is on from
 * that hero's completion count at the hotspot. GetCurrentMissionIndex turns the NumCompletions
 * recorded by MissionTracker into a list index. Once completions pass the end of the list, it
 * wraps and skips story missions. GetCurrentMissionDataForCharacter, IsMissionLooping and the
 * standard-location EnergyCost all build on that index. ForcedDebugMissionIndex and
 * GameState.ForcedMission can override it. MissionReader.Setup fills the lists returned by
 * MissionData and SpawnGroupData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class HotspotData
{
    /// <summary>
    /// A value of -1 means no override. Any value above -1 is returned as-is by
    /// GetCurrentMissionIndex for every hotspot and hero, with no bounds check against the mission
    /// list.
    /// </summary>
    public static int ForcedDebugMissionIndex = -1;

    /// <summary>
    /// Energy costs returned by EnergyCost for each hotspot type. The standard cost is also the
    /// fallback for any type not listed in the switch.
    /// </summary>
    private const int StandardLocationHotspotCost = 2;
    private const int StoryLocationHotspotCost = 3;
    private const int DangerZoneHotspotCost = 3;
    private const int DeployHotspotCost = 1;
    private const int SocialHotspotCost = 1;

    private string m_id;
    private HotspotType m_type;
    private List<MissionData> m_missionData;
    private List<SpawnGroupData> m_spawnGroupData;
    private Location m_location;

    public HotspotData(string id, HotspotType type, Location location)
    {
        m_id = id;
        m_type = type;
        m_missionData = new List<MissionData>();
        m_spawnGroupData = new List<SpawnGroupData>();
        m_location = location;
    }

	public string Id
	{
		get { return m_id; }
	}

    /// <summary>
    /// Counts only non-story missions. For example, five missions of which two are story missions
    /// gives 3.
    /// </summary>
    public int NumMissions
    {
        get
        {
            int numStoryMissions = 0;
            for (int i = 0; i < m_missionData.Count; i++)
            {
                if (m_missionData[i].IsStoryMission)
                {
                    numStoryMissions++;
                }
            }
            return m_missionData.Count - numStoryMissions;
        }
    }

    public HotspotType Type
    {
        get { return m_type; }
    }

    /// <summary>
    /// Returns the live internal list, which MissionReader.Setup appends to directly. Its order is
    /// the order the completion index walks through.
    /// </summary>
    public List<MissionData> MissionData
    {
        get { return m_missionData; }
    }

    public List<SpawnGroupData> SpawnGroupData
    {
        get { return m_spawnGroupData; }
    }

    public Location Location
    {
        get { return m_location; }
    }

    public int EnergyCost
    {
        get
        {
            switch (Type)
            {
                case HotspotType.DeployHotspot:
                    return DeployHotspotCost;
                case HotspotType.SocialHotspot:
                    return SocialHotspotCost;
                case HotspotType.StandardLocationHotspot:
                    {
                        // The cost for a standard location depends on the hero's current mission,
                        // so it can change from 2 to 3 as completions advance.
                        MissionData data = GetCurrentMissionDataForCharacter(GameState.CurrentHero);

                        if (data.IsStoryMission)
                        {
                            // return 3 on story missions, 2 on non-story missions
                            return StoryLocationHotspotCost;
                        }
                        else
                        {
                            return StandardLocationHotspotCost;
                        }
                    }
                case HotspotType.DangerZoneHotspot:
                    return DangerZoneHotspotCost;
                default:
                    return StandardLocationHotspotCost;
            }
        }
    }

    /// <summary>
    /// Without a debug override, this is true only once completions reach the mission count. Below
    /// that, the index equals the completion count, so the second test fails. For example, 3
    /// missions and 4 completions wraps to index 1 and gives true. The bounds test only matters
    /// when a forced debug index is at or past the count.
    /// </summary>
    public bool IsMissionLooping(CharacterManager.Characters hero)
    {
        HeroStoryProgress heroStoryProgress = MissionTracker.Instance.GetHeroStoryProgress(hero);
        int currentIndex = GetCurrentMissionIndex(hero);
        return currentIndex < m_missionData.Count && !(heroStoryProgress.GetHotspotProgressById(Id).NumCompletions < m_missionData.Count);
    }

    // Determine the index of the current mission by # the NumCompletions
    public int GetCurrentMissionIndex(CharacterManager.Characters hero)
    {
        if (ForcedDebugMissionIndex > -1)
        {
            return ForcedDebugMissionIndex;
        }
        else
        {
            HeroStoryProgress heroStoryProgress = MissionTracker.Instance.GetHeroStoryProgress(hero);
            int index = heroStoryProgress.GetHotspotProgressById(Id).NumCompletions;

            // Completion counts inside the list are returned unchanged, story missions included.
            // For example, with missions [story, normal, story, normal] and 6 completions, 6 % 4 =
            // 2 is a story mission, so the loop moves on and returns 3.
            if (index > m_missionData.Count - 1)
            {
                // With no missions this is a modulo by zero and throws; if every mission is a
                // story mission the loop below stops back at the index it started from.
                index %= m_missionData.Count;
                int startIndex = index;
                MissionData data = m_missionData[index];
                while (data.IsStoryMission)
                {
                    index = (index + 1) % m_missionData.Count;
                    data = m_missionData[index];
                    // The check runs after stepping forward, so a full lap with no non-story
                    // mission ends on the start index.
                    if (index == startIndex)
                    {
                        break;
                    }
                }
            }
            return index;
        }

    }

    /// <summary>
    /// A GameState.ForcedMission replaces the result for every hotspot and hero, without consulting
    /// completions.
    /// </summary>
    public MissionData GetCurrentMissionDataForCharacter(CharacterManager.Characters hero)
    {
        if (GameState.ForcedMission != null)
        {
            return GameState.ForcedMission;
        }

        return MissionData[GetCurrentMissionIndex(hero)];
    }

    /// <summary>
    /// Reads the list directly, so an index outside 0..Count-1 throws from List.
    /// </summary>
    public MissionData GetMissionDataForIndex(int index)
    {
        return MissionData[index];
    }
}
