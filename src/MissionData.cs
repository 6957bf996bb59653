/*
 * Describes one mission as read from a location config by MissionReader: its id, scene, cutscenes,
 * dialogue, reward, story flags, required missions and requirement index. Most properties are
 * plain settable values that MissionReader.Setup fills once per mission entry after construction.
 * The objective is attached through RegisterObjective rather than the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Pairs a character with an integer index in serialized fields. This type exposes no accessors for
/// them.
/// </summary>
[Serializable]
public class StatRequirementIndex
{
    [SerializeField] private CharacterManager.Characters m_character;
    [SerializeField] private int m_index;
}

public class MissionData
{
    private List<ObjectiveData> m_objectiveData;
    private string m_id;
    private string m_sceneId;
    private ObjectiveData m_primaryObjective;
    private string m_missionMapLocationPointName;
    private string m_nameStringKey;
    private string m_descriptionStringKey;
    private string m_missionTitleStringKey;

    /// <summary>
    /// Read from "statrequirementindex", defaulting to 0 when the key is absent.
    /// </summary>
    private int m_statRequirementIndex;
    private string m_skillRequirement;

    private List<MissionSkillRequirements> m_missionSkillRequirements;

    private MissionReward m_reward;
    private bool m_isStoryMission;
    private bool m_isFinalStoryMission;
    private bool m_isStanLeeMission;
    /// <summary>
    /// Ids from the config's "requiredmissionstocomplete" array. The constructor creates an empty
    /// list so Setup can append to it.
    /// </summary>
    private List<string> m_requiredMissionsToComplete;
    private string m_startCutscene;
    private string m_endCutscene;
    /// <summary>
    /// Both dialogue lists stay null until MissionReader assigns them from LoadDialogue.
    /// </summary>
    private List<Dialogue> m_startDialogueList;
    private List<Dialogue> m_endDialogueList;

    /// <summary>
    /// Creates only the objective and required-mission lists. Reward stays null when the config has
    /// no reward, and the dialogue lists stay null until set.
    /// </summary>
    public MissionData(string id, string sceneID, string startCutscene, string endCutscene)
    {
        m_id = id;
        m_sceneId = sceneID;
        m_startCutscene = startCutscene;
        m_endCutscene = endCutscene;
        m_objectiveData = new List<ObjectiveData>();
        m_requiredMissionsToComplete = new List<string>();
    }

    public string Id
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public string SceneId
    {
        get { return m_sceneId; }
    }

    public bool IsStoryMission
    {
        get { return m_isStoryMission; }
        set { m_isStoryMission = value; }
    }

    public bool IsFinalStoryMission
    {
        get { return m_isFinalStoryMission; }
        set { m_isFinalStoryMission = value; }
    }

    public bool IsStanLeeMission
    {
        get { return m_isStanLeeMission; }
        set { m_isStanLeeMission = value; }
    }

    public List<string> RequiredMissionsToComplete
    {
        get { return m_requiredMissionsToComplete; }
        set { m_requiredMissionsToComplete = value; }
    }

    public MissionReward Reward
    {
        get { return m_reward; }
        set { m_reward = value; }
    }

    public int StatRequirementIndex
    {
        get { return m_statRequirementIndex; }
        set { m_statRequirementIndex = value; }
    }

    public string SkillRequirement
    {
        get { return m_skillRequirement; }
        set { m_skillRequirement = value; }
    }

    public List<Dialogue> StartDialogueList
    {
        get { return m_startDialogueList; }
        set { m_startDialogueList = value; }
    }

    public List<Dialogue> EndDialogueList
    {
        get { return m_endDialogueList; }
        set { m_endDialogueList = value; }
    }

    public bool IsHeroEligibleForMission(CharacterManager.Characters character)
    {
        return true;
    }

    public ObjectiveData PrimaryObjective
    {
        get { return m_primaryObjective; }
    }

    public List<ObjectiveData> ObjectiveData
    {
        get { return m_objectiveData; }
    }

    public string StartCutscene
    {
        get { return m_startCutscene; }
    }

	public string EndCutscene
	{
		get { return m_endCutscene; }
	}

    /// <summary>
    /// Each call replaces the primary objective with the newest one, while the list keeps all of
    /// them. Setup registers exactly one per mission, so the two agree.
    /// </summary>
    public void RegisterObjective(ObjectiveData objectiveData)
    {
        m_primaryObjective = objectiveData;
        m_objectiveData.Add(objectiveData);
    }
}
