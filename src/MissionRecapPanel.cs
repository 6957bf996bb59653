/*
 * Shows the end-of-mission recap and then returns the player to the mission map. On enable it
 * takes the tracker's selected mission, and the Mission setter fills the location header and one
 * row per objective. Each row shows the objective's experience reward, and the rows add up to a
 * total. SetComplete records the mission as complete for the current hero a moment later. Back
 * returns to the map straight away, except for danger-zone hotspots: there the results widget is
 * first swapped for a skill-unlocked widget, and its Next button then returns to the map.
 */
using UnityEngine;
using System;

/*
 * Displayed after the player completes a mission
 */
public class MissionRecapPanel : MonoBehaviour
{
    [SerializeField]
    private UILabel m_header = null;
    [SerializeField]
    private UILabel m_subHeader = null;
    [SerializeField]
    private UILabel[] m_objectives = null;
    [SerializeField]
    private UILabel[] m_rewards = null;
    [SerializeField]
    private UILabel m_totalExperience = null;
    [SerializeField]
    private UIButton m_backButton = null;
    [SerializeField]
    private UIButton m_skillUnlockedNextButton = null;
    [SerializeField]
    private UILabel m_skillUnlockedName = null;
    [SerializeField]
    private UILabel m_skillUnlockedDescription = null;
    [SerializeField]
    private UISprite m_skillUnlockedSprite = null;
    [SerializeField]
    private UIWidget m_resultsWidget = null;
    [SerializeField]
    private UIWidget m_skillUnlockedWidget = null;
    private AvailableMission m_mission = null;
    public AvailableMission Mission
    {
        get
        {
            return m_mission;
        }
        set
        {
            // Every assignment refreshes all labels at once, so the mission and MissionManager's
            // objective data must already be ready when this is set.
            m_mission = value;
            UpdateDisplay();
        }
    }
    void Awake()
    {
        EventDelegate.Add(m_backButton.onClick, OnBackButtonPressed);
        EventDelegate.Add(m_skillUnlockedNextButton.onClick, OnSkillUnlockedNextButtonPressed);
    }
    void OnEnable()
    {
        // SetComplete runs 0.1 seconds later, so the assignment below fills the display before the
        // tracker records completion.
        Invoke("SetComplete", 0.1f);
        Mission = MissionTracker.Instance.SelectedMission;

        // Each enable starts on the results view, hiding any skill-unlocked view left over from an
        // earlier recap.
        m_resultsWidget.gameObject.SetActive(true);
        m_skillUnlockedWidget.gameObject.SetActive(false);
    }
    private void SetComplete()
    {
        MissionTracker.Instance.SetMissionComplete(GameState.CurrentHero, MissionTracker.Instance.SelectedMission);
    }

    void OnBackButtonPressed()
    {
        if (Mission.HotspotType == HotspotType.DangerZoneHotspot)
        {

            m_resultsWidget.gameObject.SetActive(false);
            m_skillUnlockedWidget.gameObject.SetActive(true);

            // This cast throws InvalidCastException if a danger-zone mission's primary objective
            // is not a ClearTheAreaWithSkill.
            ClearTheAreaWithSkill primaryObjective = (ClearTheAreaWithSkill)MissionManager.Instance.Mission.PrimaryObjective;
            string skillId = primaryObjective.RequiredSkillName;
            UpgradeableDefinition unlockedDefinition = GameState.CurrentCharacterDefinition.SkillDefinitions[skillId];
            m_skillUnlockedName.text = unlockedDefinition.Name;
            m_skillUnlockedDescription.text = unlockedDefinition.Description;
            m_skillUnlockedSprite.spriteName = IconHelper.GetSpriteNameForSkillId(unlockedDefinition.UpgradeType);
            // Resizes the sprite to the native size of the icon just assigned, since icons can
            // differ in size.
            m_skillUnlockedSprite.MakePixelPerfect();
            SfxLibrary.Instance.OnUiUnlockSkill();
        }
        else
        {
            GoBackToMenu();
        }
    }
    void OnSkillUnlockedNextButtonPressed()
    {
        GoBackToMenu();
    }
    private void GoBackToMenu()
    {
        // Pools are emptied and the level is replaced by an empty scene before unused assets are
        // unloaded and a collection is forced, so pooled objects no longer hold the mission's
        // assets.
        ResourceFactory.ClearPools();
        LoadManager.Instance.LoadLevel("EmptyScene");

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        PanelManager.Instance.SwitchPanel(gameObject, "MissionMapPanel");
        SfxLibrary.Instance.OnUiConfirm();
        SfxLibrary.Instance.PlayTitleMusic();
        SfxLibrary.Instance.CleanupEndMission();
    }
    void UpdateDisplay()
    {
        m_header.text = m_mission.LocationName;
        m_subHeader.text = MissionManager.Instance.CurrentObjectiveData.Description;

        int totalXP = 0;
        // The row count is fixed by m_objectives, and m_rewards must be at least as long. With 3
        // rows and 2 objectives, rows 0 and 1 are shown and row 2's parent is hidden; objectives
        // beyond the row count are not shown.
        for (int i = 0, n = m_objectives.Length; i < n; i++)
        {
            bool hasObjective = MissionManager.Instance.Objectives.Count > i;
            m_objectives[i].gameObject.transform.parent.gameObject.SetActive(hasObjective);

            if (hasObjective)
            {
                Objective objective = MissionManager.Instance.Objectives[i];

                m_objectives[i].text = MissionManager.Instance.CurrentObjectiveData.Description;

                int experience = 0;
                // Only completed objectives earn experience. Every completed objective in a
                // mission earns the same value from PreviousStatRequirementIndex; if that value is
                // 50, results Complete, Complete and failed give 50, 50 and 0, for a total of 100.
                if (objective.ObjectiveResult == ObjectiveResult.Complete)
                {
                    experience = ObjectiveData.GetExperienceValueForStatIndex(m_mission.PreviousStatRequirementIndex);
                }

                m_rewards[i].text = experience.ToString();

                totalXP += experience;
            }
        }

        // "n0" adds group separators and no decimals, so 1500 shows as "1,500" under a culture
        // that groups with commas.
        m_totalExperience.text = totalXP.ToString("n0");
    }
}
