/*
 * Tracks one mission offer at a hotspot: when it appeared, how long it lasts, a random seed, and
 * optional auto-completion by an assigned hero over a fixed duration. Most mission details
 * (objectives, rewards, stat and skill requirements, scene) are not stored. They are looked up on
 * each read from hotspot data through MissionTracker or MissionReader, using the current hero's
 * progress unless a forced mission index is set. Time checks compare stored start times against
 * GameState.NowTimeSeconds. Encode and Decode convert the stored state to and from a Hashtable for
 * saving, and ToString renders that table as JSON.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class AvailableMission
{
    /// <summary>
    /// Multiplier applied to experience when Result is Failed; the int cast truncates, so a base of
    /// 600 becomes 90.
    /// </summary>
    private const float MissionFailExperienceModifier = 0.15f;
    private const float ChanceToAutoCompleteNormal = 0.50f;
    private const float ChanceToAutoCompleteHard = 0.35f;
    private const float ChanceToAutoCompleteEasy = 0.85f;
    private const float AutoCompleteDurationEasy = 60f;
    private const float AutoCompleteDurationNormal = 120f;
    private const float AutoCompleteDurationHard = 180f;
    /// <summary>
    /// -1 means no override; any value of 0 or above replaces the hero's current mission index in
    /// MissionDataForCharacter, MapId and PreviousMissionIndex.
    /// </summary>
    private int m_forcedMissionIndex = -1;
    private string m_hotspotId;
    private double m_startTime;
    private double m_lifetime;
    private Location m_location;
    private int m_seed;
    private HotspotType m_hotspotType;
    private int m_baseExperienceValue = 500;
    private bool m_isAssignedForAutoComplete = false;

    private CharacterManager.Characters m_assignedCharacter;
    private double m_autoCompleteStartTime;
    private double m_autoCompleteDuration;
    private MissionResult m_result = MissionResult.NONE;

    public AvailableMission(string hotspotId, Location location, double lifetime)
    {
        m_hotspotId = hotspotId;
        m_location = location;
        // Start time is taken at construction; Decode replaces it afterward through its object
        // initializer.
        m_startTime = GameState.NowTimeSeconds;
        m_lifetime = lifetime;
        // Random.Range with int arguments excludes the upper bound, so the seed lies in 0 to
        // int.MaxValue - 1.
        m_seed = UnityEngine.Random.Range(0, int.MaxValue);
    }

    public MissionStatRequirements StatRequirements
    {
        get
        {
            // Requirements depend on the current character's class as well as the index, so the
            // same mission can demand different stats from different heroes.
            return MissionTracker.Instance.GetMissionStatRequirementsByIndex(GameState.CurrentCharacterDefinition.CharacterClass, StatRequirementIndex);
        }
    }

    public int ForcedMissionIndex
    {
        get { return m_forcedMissionIndex; }
        set { m_forcedMissionIndex = value; }
    }

    public HotspotData HotspotData
    {
        get
        {
            return MissionTracker.Instance.GetHotspotDataById(HotspotId);
        }
    }

    public string HotspotId
    {
        get { return m_hotspotId; }
        set { m_hotspotId = value; }
    }

    public HotspotType HotspotType
    {
        get { return m_hotspotType; }
        set { m_hotspotType = value; }
    }

    public double AutoCompleteStartTime
    {
        get { return m_autoCompleteStartTime; }
        set { m_autoCompleteStartTime = value; }
    }

    public bool IsAssignedForAutoComplete
    {
        get { return m_isAssignedForAutoComplete; }
        set { m_isAssignedForAutoComplete = value; }
    }

    public bool IsAutoCompleteTimeElapsed
    {
        // Strictly greater: with the 120-second duration and a start at 1000, the mission counts
        // as finished at 1120.5 but not at exactly 1120.
        get { return AutoCompleteTimeElapsed > AutoCompleteDuration; }
    }

    public double AutoCompleteTimeLeft
    {
        get
        {
            // Goes negative once the duration has passed, e.g. start 1000 and now 1130 gives -10.
            return AutoCompleteDuration - AutoCompleteTimeElapsed;
        }
    }

    public double AutoCompleteTimeElapsed
    {
        get { return GameState.NowTimeSeconds - AutoCompleteStartTime; }
    }

    public float ChanceToAutoComplete
    {
        get
        {
            // Fixed at the normal chance of 0.5 for every mission.
            return ChanceToAutoCompleteNormal;
        }
    }

	public bool Replayable
    {
        get
        {

            // Judged by the hero's current mission, ignoring any forced index; a story mission is
            // never replayable, and otherwise only danger zone hotspots are excluded.
            if (HotspotData.GetCurrentMissionDataForCharacter(GameState.CurrentHero).IsStoryMission)
            {
                return false;
            }
            else
            {
                switch (HotspotType)
                {
                    case HotspotType.DangerZoneHotspot:
                        return false;
                    default:
                        break;
                }
            }
            return true;
        }
    }

    public MissionData MissionDataForCharacter
    {
        get
        {
            // A forced index bypasses the hero's progress entirely.
            if(m_forcedMissionIndex >= 0)
            {
                return MissionReader.Instance.GetHotspotDataById(HotspotId).GetMissionDataForIndex(m_forcedMissionIndex);
            }
            return MissionReader.Instance.GetHotspotDataById(HotspotId).GetCurrentMissionDataForCharacter(GameState.CurrentHero);
        }
    }

    public MissionData PreviousMissionDataForCharacter
    {
        get
        {
            return MissionReader.Instance.GetHotspotDataById(HotspotId).GetMissionDataForIndex(PreviousMissionIndex);
        }
    }

    public int StatRequirementIndex
    {
        get
        {
            // When the hero's missions loop, requirements stay at the last mission's level, e.g.
            // with 5 missions the StatRequirementIndex of index 4 is used.
            if(HotspotData.IsMissionLooping(GameState.CurrentHero))
            {
                return HotspotData.MissionData[HotspotData.NumMissions - 1].StatRequirementIndex;
            }
            return MissionDataForCharacter.StatRequirementIndex;
        }
    }

    public int PreviousStatRequirementIndex
    {
        get
        {
            return PreviousMissionDataForCharacter.StatRequirementIndex;
        }
    }

    public String SkillRequirement
    {
        get { return MissionDataForCharacter.SkillRequirement; }
    }

    public MissionReward Reward
    {
        get { return MissionDataForCharacter.Reward; }
    }

    public CharacterManager.Characters AssignedCharacter
    {
        get { return m_assignedCharacter; }
        set { m_assignedCharacter = value; }
    }

    public bool IsAutoCompleteFinished
    {
        get { return IsAssignedForAutoComplete && IsAutoCompleteTimeElapsed; }
    }

    public int BaseExperienceValue
    {
        get
        {
            int exp = 0;
            for (int i = 0; i < Objectives.Count; i++)
            {
                ObjectiveData data = Objectives[i];
                // Each objective adds the experience value for the mission's stat requirement
                // index, so three objectives at 200 each give 600; a mission with no objectives
                // gives 0.
                exp += ObjectiveData.GetExperienceValueForStatIndex(StatRequirementIndex);
            }
            return exp;
        }
    }

    public int ExperienceValue
    {
        get
        {
            int exp = BaseExperienceValue;
            // Only Failed is reduced; NONE, Pending and any other result keep the full value.
            if (Result == MissionResult.Failed)
            {
                exp = (int) (exp * MissionFailExperienceModifier);
            }
            return exp;
        }
    }

    public float AutoCompleteDuration
    {
        get
        {
            // Fixed at 120 seconds for every mission; IsAutoCompleteTimeElapsed and
            // AutoCompleteTimeLeft both measure against this.
            return AutoCompleteDurationNormal;
        }
    }

    public MissionResult Result
    {
        get { return m_result; }
        set { m_result = value; }
    }

    public List<ObjectiveData> Objectives
    {
        get
        {
            // Read from the hero's current mission, not the forced index, so objectives, and with
            // them BaseExperienceValue, follow progress even when ForcedMissionIndex is set.
            var hotspotData = MissionTracker.Instance.GetHotspotDataById(HotspotId);
            MissionData data = hotspotData.GetCurrentMissionDataForCharacter(GameState.CurrentHero);
            return data.ObjectiveData; 
        }
    }

    int PreviousMissionIndex
    {
        get
        {
            // A forced index is treated as its own previous mission.
            if (m_forcedMissionIndex >= 0)
            {
                return m_forcedMissionIndex;
            }

            var hotspotData = MissionTracker.Instance.GetHotspotDataById(HotspotId);
            int index = hotspotData.GetCurrentMissionIndex(GameState.CurrentHero);
            index--;
            // Only reached when the current index is 0. With 4 missions the previous index becomes
            // 2 (NumMissions - 2); with a single mission, -1 is clamped to 0.
            if (index == -1)
            {
                //Missions are looping
                index = Mathf.Clamp(hotspotData.NumMissions - 2, 0, hotspotData.NumMissions);
            }
            return index;
        }
    }

    public bool CurrentCharacterMeetsRequirements
    {
        get
        {
            MissionStatRequirements rq = StatRequirements;
            CharacterDefinition character = GameState.CurrentCharacterDefinition;
            // Every check runs even after a failure, so each unmet requirement gets its own log
            // line; the result is true only if none fail.
            bool successFlag = true;

            int playerHealth = character.getStatByName(CharacterDefinition.StatId.Health).Level;
            int playerArmor = character.getStatByName(CharacterDefinition.StatId.Defense).Level;
            int playerDamage = character.getStatByName(CharacterDefinition.StatId.Attack).Level;
            // The Speed stat level is what gets compared with the CriticalChance requirement
            // below.
            int playerCriticalChance = character.getStatByName(CharacterDefinition.StatId.Speed).Level;

            if (playerHealth < rq.Health)
            {
                successFlag = false;
                Debug.Log("Health fail");
            }
            if(playerArmor < rq.Defense)
            {
                successFlag = false;
                Debug.Log("Defense fail");
            }
            if (playerDamage < rq.Attack)
            {
                successFlag = false;
                Debug.Log("Attack fail");
            }
            if (playerCriticalChance < rq.CriticalChance)
            {
                successFlag = false;
                Debug.Log("CriticalChance fail");
            }

            // A null or empty skill requirement skips the skill check; otherwise the skill must
            // exist on the character and have a nonzero level.
            if (!string.IsNullOrEmpty(SkillRequirement))
            {
                UpgradeableDefinition skill = character.getSkillByName(SkillRequirement);
                if(skill == null)
                {
                    successFlag = false;
                    Debug.Log("Skill not found. Auto fail");
                }
                else
                {
                    int skillLevel = skill.Level;
                    if (skillLevel == 0)
                    {
                        successFlag = false;
                        Debug.Log("Skill fail");
                    }
                }

                
            }
         
            return successFlag;
        }
    }

    public double StartTime
    {
        get { return m_startTime; }
        set { m_startTime = value; }
    }

    public int RandomSeed
    {
        get { return m_seed; }
        set { m_seed = value; }
    }

    public double Lifetime
    {
        get { return m_lifetime; }
        set { m_lifetime = value; }
    }

    public double TimeLeft
    {
        // Lifetime minus time since StartTime: lifetime 300, start 1000 and now 1250 leave 50, and
        // the value goes negative after that.
        get { return Lifetime - (GameState.NowTimeSeconds - StartTime); }
    }

    public bool IsExpired
    {
        get
        {
            // A mission that has any result, or is being auto-completed, never counts as expired,
            // even with no time left.
            return TimeLeft <= 0.0 && Result == MissionResult.NONE && !IsAssignedForAutoComplete;
        }
    }

    public Location Location
    {
        get { return m_location; }
        set { m_location = value; }
    }

    public string LocationName
    {
        get
        {
            // The localization key is the Location enum name upper-cased after "LOCATION_", so a
            // value Foo looks up LOCATION_FOO.
            string locationStringId = "LOCATION_" + m_location.ToString().ToUpper();
            return Localization.Get(locationStringId);
        }
    }

    public string MapId
    {
        get
        {
            // A global forced mission overrides both this mission's hotspot and its forced index.
            if(GameState.ForcedMission != null)
                return GameState.ForcedMission.SceneId;

            HotspotData hotspotData = MissionReader.Instance.GetHotspotDataById(m_hotspotId);
            // Same index choice as MissionDataForCharacter: the forced index if set, else the
            // hero's current index.
            int missionIndex = m_forcedMissionIndex >= 0 ? m_forcedMissionIndex : hotspotData.GetCurrentMissionIndex(GameState.CurrentHero);
            List<MissionData> missions = hotspotData.MissionData;
            return missions[missionIndex].SceneId;
        }
    }

    public ObjectiveData PrimaryObjective
    {
        get {
            var hotspotData = MissionTracker.Instance.GetHotspotDataById(HotspotId);
            MissionData data = hotspotData.GetCurrentMissionDataForCharacter(GameState.CurrentHero);
            return data.PrimaryObjective;
        }
    }

    public ObjectiveData PreviousPrimaryObjective
    {
        get {
            var hotspotData = MissionTracker.Instance.GetHotspotDataById(HotspotId);
            MissionData data = hotspotData.GetMissionDataForIndex(PreviousMissionIndex);
            return data.PrimaryObjective;
        }
    }

    public int InstantFinishGemCost
    {
        get
        {
            // Flat cost regardless of the mission or the time left.
            return 10; 
        }
    }

    /// <summary>
    /// The timer starts from now; Result is Pending until the finished mission is rolled.
    /// </summary>
    public void StartAutoCompleting(CharacterManager.Characters hero)
    {
        m_isAssignedForAutoComplete = true;
        m_result = MissionResult.Pending;
        m_assignedCharacter = hero;
        m_autoCompleteStartTime = GameState.NowTimeSeconds;
        UnityEngine.Debug.Log("Duration: " + AutoCompleteDuration);
    }

    #region SaveData

    public Hashtable Encode()
    {
        Hashtable hashtable = new Hashtable();
        hashtable["hotspotId"] = HotspotId;
        // Times and the seed are stored as numbers and enums as their names; Decode calls ToString
        // on every value before parsing, so either a number or its string form reads back.
        hashtable["startTime"] = m_startTime;
        hashtable["lifetime"] = m_lifetime;
        hashtable["location"] = Location.ToString();
        hashtable["seed"] = m_seed;
        hashtable["isAssignedForAutoComplete"] = IsAssignedForAutoComplete;
        hashtable["autoCompleteStartTime"] = AutoCompleteStartTime;
        hashtable["assignedCharacter"] = AssignedCharacter.ToString();
        hashtable["result"] = Result.ToString();
        // Written for the save data only; Decode does not read it, since BaseExperienceValue is
        // computed from the objectives on every read.
        hashtable["baseExperienceValue"] = BaseExperienceValue;
        hashtable["hotspotType"] = HotspotType.ToString();

        return hashtable;
    }

    public static AvailableMission Decode(Hashtable hashtable)
    {
        // Every key is required: a missing key makes ToString fail on null, and Enum.Parse throws
        // on a name the enum lacks.
        double startTime = double.Parse(hashtable["startTime"].ToString());
        double lifetime = double.Parse(hashtable["lifetime"].ToString());
        Location location = (Location)Enum.Parse(typeof(Location), hashtable["location"].ToString());
        string hotspotId = hashtable["hotspotId"].ToString();
        HotspotType hotspotType = (HotspotType)Enum.Parse(typeof(HotspotType), hashtable["hotspotType"].ToString());
        int seed = int.Parse(hashtable["seed"].ToString());
        // The constructor sets a fresh start time and random seed, and the initializer then
        // overwrites them with the saved values. ForcedMissionIndex is not part of the save, so a
        // decoded mission starts at -1.
        AvailableMission mission = new AvailableMission(hotspotId, location, lifetime)
        {
            StartTime = startTime,
            RandomSeed = seed,
            HotspotType = hotspotType,
            IsAssignedForAutoComplete = bool.Parse(hashtable["isAssignedForAutoComplete"].ToString()),
            AutoCompleteStartTime = double.Parse(hashtable["autoCompleteStartTime"].ToString()),
            AssignedCharacter = (CharacterManager.Characters)Enum.Parse(typeof(CharacterManager.Characters), hashtable["assignedCharacter"].ToString()),
            Result = (MissionResult)Enum.Parse(typeof(MissionResult), hashtable["result"].ToString()),
        };
        return mission;
    }

    public override string ToString()
    {
        // JSON text of the save table, so logging a mission shows exactly what Encode would store.
        return MiniJSON.jsonEncode(Encode());
    }

    #endregion
}
