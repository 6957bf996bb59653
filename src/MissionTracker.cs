using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps track of available missions
/// </summary>
public class MissionTracker
{
    public const bool MissionsCostEnergy = true;

	//
    // Private statics
    //
    static MissionTracker m_instance = null;

    //
    // Private variables
    //
    List<AvailableMission> m_availableMissions;
    /// <summary>
    /// Story progress is kept per hero; GetHeroStoryProgress creates an entry on first lookup, so
    /// the list holds at most one entry per hero when it is filled only that way.
    /// </summary>
    List<HeroStoryProgress> m_heroStoryProgress;
    private AvailableMission m_selectedMission;
    int m_currentForcedMissionIndex = -1;
    /// <summary>
    /// Entries have the form "Hero_HotspotId_MissionId", built in SetMissionComplete and matched by
    /// HasHeroCompletedMissionBefore; both must keep the same format.
    /// </summary>
    List<string> m_completedMissions;

    //
    // Custom Event Type
    //
    public delegate void SelectedMissionChangeHandler(AvailableMission newMission);
    public event SelectedMissionChangeHandler OnSelectedMissionChange;

    //
    // Property
    //
    public int CurrentForcedMissionIndex
    {
        get
        {
            return m_currentForcedMissionIndex;
        }
        set
        {
            m_currentForcedMissionIndex = value;
        }
    }

    /// <summary>
    /// Lazily creates the single tracker on first access. The constructor also registers itself, so
    /// calling "new" directly before this getter makes that object the instance.
    /// </summary>
    public static MissionTracker Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new MissionTracker();
            }

            return m_instance;
        }
    }

    public AvailableMission SelectedMission
    {
        get
        {
            return m_selectedMission;
        }
        set
        {
            // The change event fires only when a different mission is assigned; setting the same
            // mission again is silent.
            if (m_selectedMission != value)
            {
                m_selectedMission = value;
 
                if (OnSelectedMissionChange != null)
                    OnSelectedMissionChange(m_selectedMission);
            }
        }
    }

    public List<AvailableMission> AvailableMissions
    {
        get
        {
            return m_availableMissions;
        }
    }

    public List<HeroStoryProgress> HeroStoryProgressList
    {
        get
        {
            return m_heroStoryProgress;
        }
    }

    //
    // Constructor
    //
    public MissionTracker()
    {
        // A second construction logs an error and returns early, leaving that object's lists null,
        // so any use of it throws.
        if (m_instance != null)
        {
            Debug.LogError("Cannot instantiate more than one instance of MissionTracker");
            return;
        }

        m_instance = this;

        //Initialize all the lists
        m_availableMissions = new List<AvailableMission>();

        m_heroStoryProgress = new List<HeroStoryProgress>();
        

        //Initialize the completed missions lists
        m_completedMissions = new List<string>();
    }

    //
    // Single Instance Getter
    //
    public HeroStoryProgress GetHeroStoryProgress(CharacterManager.Characters hero)
    {
        int heroStoryProgressListLength = m_heroStoryProgress.Count;

        for (int i = 0; i < heroStoryProgressListLength; i++)
        {
            HeroStoryProgress heroStoryProgress = m_heroStoryProgress[i];
            if (heroStoryProgress.HeroType == hero)
            {
                return heroStoryProgress;
            }
        }

        // Never returns null: an unknown hero gets a fresh entry with zero pages, which is added
        // to the list as a side effect of the lookup.
        HeroStoryProgress newHeroStoryProgress = new HeroStoryProgress(hero, 0);
        m_heroStoryProgress.Add(newHeroStoryProgress);
        return newHeroStoryProgress;
    }

    //
    // Instance Methods
    //
    /// <summary>
    /// Sets the hero story progress.
    /// </summary>
    /// <param name="hero">Hero.</param>
    /// <param name="progress">Number of story pages unlocked.</param>
    public void SetHeroStoryProgress(CharacterManager.Characters hero, int progress)
    {
        HeroStoryProgress heroStoryProgress = GetHeroStoryProgress(hero);
        // GetHeroStoryProgress never returns null, so this branch does not run; the progress is
        // applied on the existing or newly created entry below.
        if (heroStoryProgress == null)
        {
            heroStoryProgress = new HeroStoryProgress(hero, progress);
            m_heroStoryProgress.Add(heroStoryProgress);
        }

        heroStoryProgress.NumPagesUnlocked = progress;
    }

    /// <summary>
    /// Increments the number of hero story pages unlocked to a hero.
    /// </summary>
    /// <param name="hero">Hero.</param>
    public void IncrementNumHeroStoryPagesUnlocked(CharacterManager.Characters hero)
    {
        HeroStoryProgress heroStoryProgress = GetHeroStoryProgress(hero);
        heroStoryProgress.NumPagesUnlocked++;
    }

    /// <summary>
    /// Gets the hotspot data for the hotspot passed in argument.
    /// </summary>
    /// <returns>The hotspot data by identifier.</returns>
    /// <param name="hotspotId">Hotspot identifier.</param>
    public HotspotData GetHotspotDataById(string hotspotId)
    {
        return MissionReader.Instance.GetHotspotDataById(hotspotId);
    }

    /// <summary>
    /// Adds the missions that are not already represented by an AvailableMission instance.
    /// This should be called from the TitleMenu controller (OnEnable and OnDisable)
    /// If a mission is complete, it will not be added. This is only to be used as a refresh
    /// function during the TitleMenu scene.
    /// </summary>
    public void UpdateAvailableMissions()
    {
        Debug.Log("MissionTracker.UpdateAvailableMissions()");
        
        List<HotspotData> hotspotDataList = MissionReader.Instance.HotspotData;

        //Create AvailableMissions for all missions that do not have one
        int numHotspots = hotspotDataList.Count;
        // Adds an AvailableMission only for hotspots that have none yet, so repeated calls do not
        // create duplicates.
        for (int availableMissionIndex = 0; availableMissionIndex < numHotspots; availableMissionIndex++)
        {
            HotspotData hotspotData = hotspotDataList[availableMissionIndex];

            AvailableMission availableMission = GetAvailableMissionByHotspotId(hotspotData.Id);
            if (availableMission != null)
            {
                continue;
            }

            CharacterManager.Characters currentCharacter = GameState.CurrentCharacterDefinition.CharacterClass;
            MissionData missionData = hotspotData.GetCurrentMissionDataForCharacter(currentCharacter);
            
            // New missions are created with a value of 1 for the third constructor argument;
            // GetMissionByIndex passes 100000 in the same position.
            availableMission = new AvailableMission(
                hotspotData.Id,
                hotspotData.Location,
                1D);

            availableMission.HotspotType = hotspotData.Type;
            
            m_availableMissions.Add(availableMission);
        }

        //Go through finished Auto Complete Missions and assign them a result
        List<AvailableMission> finishedAutoCompleteMissions = GetFinishedAutoCompleteMissions();
        int numFinishedMissions = finishedAutoCompleteMissions.Count;
        for (int index = 0; index < numFinishedMissions; index++)
        {
            AvailableMission availableMission = finishedAutoCompleteMissions[index];
            // Only Pending auto-complete missions are rolled; a mission that already has a result
            // keeps it through later refreshes.
            if (availableMission.Result != MissionResult.Pending)
            {
                continue;
            }

            // Random.Range with float bounds includes both ends, so a ChanceToAutoComplete of 1
            // always completes and a chance of 0 completes only on a roll of exactly 0.
            float resultRoll = Random.Range(0f, 1f);
            if (resultRoll <= availableMission.ChanceToAutoComplete)
            {
                availableMission.Result = MissionResult.Complete;
            }
            else
            {
                availableMission.Result = MissionResult.Failed;
            }
        }
    }

    /// <summary>
    /// Builds a new mission that is not added to the available list, with the mission index forced
    /// so this specific mission is played.
    /// </summary>
    public AvailableMission GetMissionByIndex(string hotspotId, int missionIndex)
    {
        HotspotData hotspotData = GetHotspotDataById(hotspotId);

        AvailableMission availableMission = new AvailableMission(
            hotspotId,
            hotspotData.Location,
            100000D);

        availableMission.ForcedMissionIndex = missionIndex;

        return availableMission;
    }

    public void SetMissionComplete(CharacterManager.Characters hero, AvailableMission mission)
    {
        Debug.Log("MissionTracker::SetMissionComplete()");
        // Marks SelectedMission, not the mission argument, as complete, so callers must set
        // SelectedMission before this call for rewards to be processed.
        SelectedMission.Result = MissionResult.Complete;

        //Process all completed missions to give their rewards
        ProcessFinishedMissions();

        //Increment the number of times the hero has completed this mission.
        GetHeroStoryProgress(hero).GetHotspotProgressById(mission.HotspotId).NumCompletions++;
        if (!mission.MissionDataForCharacter.IsStoryMission)
        {
            GetHeroStoryProgress(hero).GetHotspotProgressById(mission.HotspotId).NumNonStoryCompletions++;
        }

        // The key ends with the mission id of MissionManager's current mission, not one taken from
        // the mission argument.
        string heroMissionCompleteString = hero.ToString() + "_" + mission.HotspotId + "_" + MissionManager.Instance.CurrentMissionData.Id;
        if (!m_completedMissions.Contains (heroMissionCompleteString)) {
            m_completedMissions.Add (heroMissionCompleteString);
        }

        if (MissionManager.Instance.CurrentMissionData.IsFinalStoryMission)
        {
            CharacterDefinition def = CharacterManager.GetCharacterDefinition(hero);
            def.HasCompletedStory = true;
        }

        // Saves only after all counters, completion keys and the story flag have been updated.
        GameState.Save();
    }

    public AvailableMission GetAvailableMissionByHotspotId(string hotspotId)
    {
        int numAvailableMissions = m_availableMissions.Count;
        for (int i = 0; i < numAvailableMissions; i++)
        {
            AvailableMission availableMission = m_availableMissions[i];
            if (availableMission.HotspotId == hotspotId)
            {
                return availableMission;
            }
        }
        return null;
    }

    public AvailableMission GetMissionAssignedToDispatchedHero(CharacterManager.Characters character)
    {
        int numAvailableMissions = m_availableMissions.Count;
        for (int i = 0; i < numAvailableMissions; i++)
        {
            AvailableMission availableMission = m_availableMissions[i];
            if (availableMission.AssignedCharacter == character && availableMission.IsAssignedForAutoComplete)
            {
                return availableMission;
            }
        }
        return null;
    }

    /// <summary>
    /// Processes the finished missions. Calls distribute rewards for missions that are considered complete.
    /// </summary>
    public void ProcessFinishedMissions()
    {
        Debug.Log("MissionTracker::ProcessFinishedMissions()");
        Debug.Log(GameState.CurrentHero);
        UpdateAvailableMissions();

        int numMissions = m_availableMissions.Count;
        // Walks the list backwards; the UpdateAvailableMissions call above may already have added
        // missions.
        for (int i = numMissions - 1; i >= 0; i--)
        {
            AvailableMission availableMission = m_availableMissions[i];
            // A dispatch with a rolled result, complete or failed, is processed once and frees its hero.
            bool dispatched = availableMission.IsAssignedForAutoComplete && availableMission.Result != MissionResult.Pending;
            if (dispatched)
            {
                availableMission.IsAssignedForAutoComplete = false;
            }
            if (availableMission.Result == MissionResult.Complete)
            {
                if (dispatched)
                {
                    CharacterDefinition characterDef = CharacterManager.GetCharacterDefinition(availableMission.AssignedCharacter);
                    // Dispatched missions reward the assigned hero with the mission's fixed
                    // experience value.
                    characterDef.ExperiencePoints += availableMission.ExperienceValue;
                }
                else
                {
                    Debug.Log(availableMission.LocationName);

                    int totalExperience = 0;
                    int objectivesLength = MissionManager.Instance.Objectives.Count;
                    for (int objectiveIndex = 0; objectiveIndex < objectivesLength; objectiveIndex++)
                    {
                        Objective objective = MissionManager.Instance.Objectives[objectiveIndex];
                        // Primary objectives give experience even when not complete. Example: with
                        // 3 objectives where one is complete and one other is primary, the hero
                        // gets 2 times the per-stat value.
                        if (objective.ObjectiveResult == ObjectiveResult.Complete || objective.IsPrimaryObjective)
                        {
                            totalExperience += ObjectiveData.GetExperienceValueForStatIndex(availableMission.StatRequirementIndex);
                        }
                    }

                    CharacterDefinition characterDef = CharacterManager.GetCharacterDefinition((CharacterManager.Characters)GameState.CurrentHero);
                    characterDef.ExperiencePoints += totalExperience;
                }

                if (!availableMission.MissionDataForCharacter.IsStanLeeMission)
                {
                    DistributeMissionRewards(availableMission);
                }

                if (availableMission.MissionDataForCharacter.IsStoryMission)
                {
                    HeroStoryProgress storyProgress = GetHeroStoryProgress(GameState.CurrentHero);
                    // NumCompletions is incremented by SetMissionComplete only after this runs,
                    // hence the +1. The page unlocks when this equals the hotspot's mission count
                    // minus one, e.g. on the 4th completion of a hotspot with 5 missions.
                    int completions = storyProgress.GetHotspotProgressById(availableMission.HotspotId).NumCompletions + 1;
                    HotspotData hotspot = Instance.GetHotspotDataById(availableMission.HotspotId);
                    if (completions == hotspot.MissionData.Count - 1)
                    {
                        IncrementNumHeroStoryPagesUnlocked(GameState.CurrentHero);
                    }
                }
                
                // Resetting the result to Incomplete stops the same mission from being rewarded
                // again on a later call.
                availableMission.Result = MissionResult.Incomplete;

            }
            else if (dispatched && availableMission.Result == MissionResult.Failed)
            {
                // A failed dispatch pays its hero the reduced experience value its report shows.
                CharacterManager.GetCharacterDefinition(availableMission.AssignedCharacter).ExperiencePoints += availableMission.ExperienceValue;
            }
        }

        UpdateAvailableMissions();
    }

    /// <summary>
    /// Distributes the rewards for a single mission.
    /// </summary>
    /// <param name="mission">Mission.</param>
    public void DistributeMissionRewards(AvailableMission mission)
    {
        MissionReward reward = mission.Reward;
        if (reward != null)
        {
            switch (reward.Type)
            {
                case RewardType.Skill:
                    //Grant the current hero the skill that's written in for this reward
                    CharacterDefinition currentCharacterDefinition = GameState.CurrentCharacterDefinition;
                    currentCharacterDefinition.getSkillByName(reward.Value).Level = 1;
                    currentCharacterDefinition.SelectSkillIfOpenSlot(reward.Value);
                    Debug.Log("Acquired Skill: " + reward.Value);
                    break;
                case RewardType.Shields:
                    // Shield rewards store the amount as text; a value that is not an integer
                    // makes int.Parse throw.
                    int gemAmount = int.Parse(reward.Value);
                    GemTracker.Instance.updateGemCount(gemAmount, false, 0);
                    break;
            }
        }
    }

    public List<AvailableMission> GetFinishedAutoCompleteMissions()
    {
        List<AvailableMission> finishedMissions = new List<AvailableMission>();

        int numAvailableMissions = m_availableMissions.Count;
        for (int i = 0; i < numAvailableMissions; i++)
        {
            AvailableMission availableMission = m_availableMissions[i];
            if (availableMission.IsAutoCompleteFinished)
            {
                finishedMissions.Add(availableMission);
            }
        }

        return finishedMissions;
    }

    /// <summary>
    /// Adds the mission stat requirements.
    /// </summary>
    /// <param name="missionStatRequirements">Mission stat requirements.</param>
    public void AddMissionStatRequirements(MissionStatRequirements missionStatRequirements)
    {
        MissionReader.Instance.AddMissionStatRequirements(missionStatRequirements);
    }

    /// <summary>
    /// Gets the mission stat requirements by index.
    /// </summary>
    /// <returns>The mission stat requirements by index.</returns>
    /// <param name="character">Character.</param>
    /// <param name="index">Index.</param>
    public MissionStatRequirements GetMissionStatRequirementsByIndex(CharacterManager.Characters character, int index)
    {
        return MissionReader.Instance.GetMissionStatRequirementsByIndex(character, index);
    }

    /// <summary>
    /// Determines whether the hero has completed the mission specified in hotspotIdAndMissionId.
    /// </summary>
    /// <returns><c>true</c> if this instance has hero completed mission before the specified hotspotIDAndMissionId; otherwise, <c>false</c>.</returns>
    /// <param name="character">Character.</param>
    /// <param name="hotspotIDAndMissionId">Hotspot identifier and mission identifier.</param>
    public bool HasHeroCompletedMissionBefore(CharacterManager.Characters character, string hotspotIDAndMissionId){
        // The argument must be "HotspotId_MissionId" so it matches the keys stored by
        // SetMissionComplete.
        return (m_completedMissions.Contains (character.ToString () + "_" + hotspotIDAndMissionId));
    }

    /// <summary>
    /// Encode this object into a Hashtable.
    /// </summary>
    /// <returns>Hashtable with all the data.</returns>
    public Hashtable Encode()
    {
        Hashtable encodedData = new Hashtable();

        ArrayList availableMissionList = new ArrayList();
        ArrayList heroStoryProgressList = new ArrayList();
        ArrayList missionsCompeletedList = new ArrayList ();

        int length = m_availableMissions.Count;
        for (int i = 0; i < length; i++)
        {
            availableMissionList.Add(m_availableMissions[i].Encode());
        }
        length = m_heroStoryProgress.Count;
        for (int i = 0; i < length; i++)
        {
            heroStoryProgressList.Add(m_heroStoryProgress[i].Encode());
        }

        length = m_completedMissions.Count;
        for (int i = 0; i < length; i++)
        {
            missionsCompeletedList.Add(m_completedMissions[i]);
        }

        encodedData["availableMissions"] = availableMissionList;
        encodedData["heroStoryProgress"] = heroStoryProgressList;
        encodedData["missionsCompleted"] = missionsCompeletedList;

        return encodedData;
    }

    /// <summary>
    /// Populates the mission tracker.
    /// </summary>
    /// <param name="encodedData">Encoded data.</param>
    public void GetFromEncodedData(Hashtable encodedData)
    {
        Debug.Log ("GetFromEncodedData()");
        // All three keys must be present; a missing key yields a null list and a
        // NullReferenceException on Count.
        ArrayList availableMissionList = (ArrayList)encodedData["availableMissions"];
        ArrayList heroStoryProgressList = (ArrayList)encodedData["heroStoryProgress"];
        ArrayList missionsCompeletedList = (ArrayList)encodedData ["missionsCompleted"];

        // Decoded entries are appended to the current lists without clearing them, so loading into
        // a tracker that already holds data leaves duplicates.
        int length = availableMissionList.Count;
        for (int i = 0; i < length; i++)
        {
            Hashtable missionData = (Hashtable)availableMissionList[i];
            AvailableMission availableMission = AvailableMission.Decode(missionData);

            //This is set to Null if it is no longer in the current mission data
            if (availableMission.HotspotData != null)
            {
                m_availableMissions.Add(availableMission);
            }
        }

        length = heroStoryProgressList.Count;
        for (int i = 0; i < length; i++)
        {
            Hashtable storyProgressData = (Hashtable)heroStoryProgressList[i];
            m_heroStoryProgress.Add(HeroStoryProgress.Decode(storyProgressData));
        }

        length = missionsCompeletedList.Count;
        for (int i = 0; i < length; i++)
        {
            string missionsCompleted = (string)missionsCompeletedList[i].ToString();
            m_completedMissions.Add(missionsCompleted);
        }
    }
}
