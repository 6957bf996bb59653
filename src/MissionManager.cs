/*
 * Scene-level singleton that runs one mission. On enable it builds a Mission, takes hotspot and
 * mission data from the selected AvailableMission, or for a scene opened directly from the loaded
 * scene's name, then activates the Objective objects whose ID matches the primary objective and
 * deactivates the rest. Objective events flow from Objective to Mission to this class, which logs
 * analytics, marks failure on the selected mission, counts achievements and raises its static
 * delegates. The completion timer starts when the objectives panel is removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour 
{
    public static PrimaryObjectiveCompleteHandler OnPrimaryObjectiveComplete;
    public static SecondaryObjectiveComplete OnSecondaryObjectiveComplete;
    public static PrimaryObjectiveFailHandler OnPrimaryObjectiveFail;
    public static SecondaryObjectiveFailHandler OnSecondaryObjectiveFail;

    private Mission m_mission;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    private static MissionManager m_instance;

    private List<Objective> m_objectives;
    /// <summary>
    /// Every Objective active when the scene wakes; m_objectives holds only those matching the
    /// current primary objective.
    /// </summary>
    private List<Objective> m_allObjectives;

    /// <summary>
    /// Set when the objectives panel is removed, so completion time counts from then, not from
    /// scene load.
    /// </summary>
    private DateTime m_missionStartTime;

    private HotspotData m_currentHotspotData;
    private MissionData m_currentMissionData;
    private ObjectiveData m_currentObjectiveData;

    #region Properties

    public static MissionManager Instance
    {
        get { return m_instance; }
    }

    public List<Objective> Objectives
    {
        get { return m_objectives; }
    }

    public Mission Mission
    {
        get { return m_mission; }
        set { m_mission = value; }
    }

    public HotspotData CurrentHotspotData
    {
        get { return m_currentHotspotData; }
    }

    public MissionData CurrentMissionData
    {
        get { return m_currentMissionData; }
    }

    public ObjectiveData CurrentObjectiveData
    {
        get { return m_currentObjectiveData; }
    }

    #endregion

    #region Unity

    void Awake()
    {
        // A second manager destroys its own object and returns before its lists are created.
        if (m_instance != null)
        {
            Debug.LogError("Cannot instantiate more than one instance of MissionManager");
            Destroy(gameObject);
            return;
        }
        else
        {
            m_instance = this;
        }

        m_objectives = new List<Objective>();
        // FindObjectsOfType returns only active objects, so the list is gathered before
        // DisableAllObjectives switches them off; Awake runs before OnEnable, which relies on this
        // list.
        m_allObjectives = new List<Objective>(FindObjectsOfType<Objective>());

        DisableAllObjectives();
    }

    void OnEnable()
    {
        // Each enable builds a fresh Mission with new subscriptions.
        m_mission = new Mission();

        m_mission.OnPrimaryObjectiveComplete += OnPrimaryObjectiveCompleteCallback;
        m_mission.OnPrimaryObjectiveFail += OnPrimaryObjectiveFailCallback;
        m_mission.OnSecondaryObjectiveComplete += OnSecondaryObjectiveCompleteCallback;

        // Removed again in OnDisable, so a disabled manager no longer resets the timer.
        MissionObjectivesPanel.OnObjectivesPanelRemoved += OnObjectivesPanelRemoved;

        int missionIndex = -1;

        CharacterManager.Characters currentHero = GameState.CurrentHero;

        AvailableMission m = MissionTracker.Instance.SelectedMission;
        // With no selected mission and no objectives panel present, the scene was opened directly
        // and a debug session is set up from the loaded scene.
        if(MissionTracker.Instance.SelectedMission == null)
        {
            MissionObjectivesPanel p = FindObjectOfType<MissionObjectivesPanel>();
            if(p == null)
            {
                bool saveExists = GameState.Instance.HasSaveData;
                // Takes the first hotspot whose data references this scene.
                m_currentHotspotData = MissionReader.Instance.GetHotspotDataBySceneName(Application.loadedLevelName)[0];
                
                Application.LoadLevelAdditive("UISceneLite");

                // Called 0.1 s later rather than now, so the panels from the additively loaded UI
                // scene exist when they are searched for.
                Invoke("ForceDebugUi", 0.1f);

                // Registers a selected mission for this hotspot, with a lifetime of 100, so later
                // code and the callbacks find one.
                MissionTracker.Instance.SelectedMission = new AvailableMission(m_currentHotspotData.Id, m_currentHotspotData.Location, 100f);
                m = MissionTracker.Instance.SelectedMission;


                for (int i = 0; i < m_currentHotspotData.MissionData.Count; i++)
                {
                    // If several missions use this scene, the last matching index wins.
                    if (m_currentHotspotData.MissionData[i].SceneId == Application.loadedLevelName)
                        missionIndex = i;
                }

                HotspotDebugScreen.SetMaxStatsAndSkills();
            }
        }
        else
        {
            m_currentHotspotData = MissionTracker.Instance.GetHotspotDataById(m.HotspotId);
            // A forced index from the tracker takes precedence over the hero's progress.
            missionIndex = MissionTracker.Instance.CurrentForcedMissionIndex >= 0 ? MissionTracker.Instance.CurrentForcedMissionIndex : m_currentHotspotData.GetCurrentMissionIndex(currentHero);
        }

        m_currentMissionData = m_currentHotspotData.MissionData[missionIndex];
        
        // A global forced mission replaces the data looked up by index above.
        if(GameState.ForcedMission != null)
            m_currentMissionData = GameState.ForcedMission;

        m_currentObjectiveData = m_currentMissionData.PrimaryObjective;

        foreach (Objective objective in m_allObjectives)
        {
            // Each Objective whose ID matches the primary objective data is activated and set as
            // primary, so with several matches all stay active and the last one becomes
            // Mission.PrimaryObjective; all others are deactivated.
            if (m_currentObjectiveData.ID == objective.ID.ID)
            {
                m_objectives.Add(objective);
                m_mission.SetPrimaryObjective(objective);
                objective.gameObject.SetActive(true);
            }
            else
            {
                objective.gameObject.SetActive(false);
            }
        }

        if(m_mission.PrimaryObjective == null)
        {
            Debug.LogError("No Primary Objective defined on Mission: " + m_currentMissionData.Id + " in " + m_currentMissionData.SceneId);
        }
    }

    /// <summary>
    /// Panels are cleared and the gameplay panel is added first, so HudPanel and ControlsPanel can
    /// be found and initialized before the objectives panel is added.
    /// </summary>
    void ForceDebugUi()
    {
        PanelManager.Instance.RemoveAllPanels();
        PanelManager.Instance.AddPanel("GameplayPanel");									
        HudPanel p = FindObjectOfType<HudPanel>();
        p.InitDisplay();
        ControlsPanel c = FindObjectOfType<ControlsPanel>();
        c.UpdateSkillButtons();
        PanelManager.Instance.AddPanel("MissionObjectivesPanel");											 
    }

    void OnDisable()
    {
        MissionObjectivesPanel.OnObjectivesPanelRemoved -= OnObjectivesPanelRemoved;
    }

    #endregion

    #region Private Methods

    private void DisableAllObjectives()
    {
        for (int i = 0; i < m_allObjectives.Count; i++)
        {
            Objective objective = m_allObjectives[i];
            objective.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Callbacks

    private void OnPrimaryObjectiveCompleteCallback(Objective objective)
    {
        TimeSpan missionDuration = DateTime.Now - m_missionStartTime;
        string digestedTimeString = string.Empty;
        // Under a minute the seconds are not padded, e.g. 7 s gives "0:7"; from one minute on,
        // only whole minutes are kept, e.g. 185 s gives "3:00".
        if(missionDuration.TotalMinutes < 1d)
        {
            digestedTimeString = "0:" + ((int)missionDuration.TotalSeconds).ToString();
        }
        else
        {
            digestedTimeString = ((int)missionDuration.TotalMinutes).ToString() + ":00";
        }

        Dictionary<string, string> eventParams = new Dictionary<string, string>();
        eventParams.Add("Hero", GameState.CurrentHero.ToString());
        eventParams.Add("MissionId", MissionManager.Instance.CurrentMissionData.Id);
        eventParams.Add("MissionRequirementsMet", MissionTracker.Instance.SelectedMission.CurrentCharacterMeetsRequirements.ToString());
        eventParams.Add("MissionCompletionTime", digestedTimeString);

        // The analytics event name embeds the hotspot ID, e.g. hotspot X logs "OnXComplete".
        F84Flurry.LogEventWithParameters("On" + MissionTracker.Instance.SelectedMission.HotspotId + "Complete", eventParams, false);

        if (OnPrimaryObjectiveComplete != null)
        {
            OnPrimaryObjectiveComplete(objective);
        }
        // The achievement counter advances after listeners have run, once per primary completion.
        AchievementManager.Instance.IncrementAchievementValue("COMPLETE_MISSIONS", 1.0f);
    }

    private void OnSecondaryObjectiveCompleteCallback(Objective objective)
    {
        if (OnSecondaryObjectiveComplete != null)
        {
            OnSecondaryObjectiveComplete(objective);
        }
    }

    private void OnPrimaryObjectiveFailCallback(Objective objective)
    {
        Dictionary<string, string> eventParams = new Dictionary<string, string>();
        eventParams.Add("Hero", GameState.CurrentHero.ToString());
        eventParams.Add("MissionId", MissionManager.Instance.CurrentMissionData.Id);
        eventParams.Add("MissionRequirementsMet", MissionTracker.Instance.SelectedMission.CurrentCharacterMeetsRequirements.ToString());
        F84Flurry.LogEventWithParameters("On" + MissionTracker.Instance.SelectedMission.HotspotId + "Failed", eventParams, false);

        // Set before listeners are notified so they see Failed, which cuts the mission's
        // ExperienceValue to 15%.
        MissionTracker.Instance.SelectedMission.Result = MissionResult.Failed;
        
        if (OnPrimaryObjectiveFail != null)
        {
            OnPrimaryObjectiveFail(objective);
        }
    }

    private void OnSecondaryObjectiveFailCallback(Objective objective)
    {
        if (OnSecondaryObjectiveFail != null)
        {
            OnSecondaryObjectiveFail(objective);
        }
    }

    #endregion

    #region Handlers

    public delegate void PrimaryObjectiveCompleteHandler(Objective objective);
    public delegate void SecondaryObjectiveComplete(Objective objective);

    public delegate void PrimaryObjectiveFailHandler(Objective objective);
    public delegate void SecondaryObjectiveFailHandler(Objective objective);

    #endregion

    void OnDestroy()
    {
        // A destroyed duplicate leaves the live instance in place.
        if (m_instance == this)
            m_instance = null;
    }

    void OnObjectivesPanelRemoved()
    {
        // Starts the mission timer; each removal of the panel restarts it.
        m_missionStartTime = DateTime.Now;
    }
}
