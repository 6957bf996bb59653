/*
 * Requires the player to use a named skill a set number of times while clearing the waves
 * inherited from DefeatTheWaves. Static skill-activation events count down the required uses. Each
 * spawned wave resets the player's cooldowns, and each cleared wave lowers the count of waves
 * left. The objective completes once both counts reach zero, or once the uses run out when no
 * waves are set up.
 */
using UnityEngine;

[AddComponentMenu("Hero Command/Maps/Objectives/Clear the Area with Skill")]
public class ClearTheAreaWithSkill : DefeatTheWaves
{
    [SerializeField]
    int m_numSkillUses = 0;

    [SerializeField]
    string m_requiredSkillName;

    int m_numSkillUsesLeft;

    bool m_hasCompletedAllWaves = false;

    public string RequiredSkillName
    {
        get
        {
            return m_requiredSkillName;
        }
    }
    public override float Progress
    {
        get
        {
            // Progress tracks skill uses only: with 3 required and 1 left, (3 - 1) / 3 is about
            // 0.67.
            return (float)(m_numSkillUses - m_numSkillUsesLeft) / (float)m_numSkillUses;
        }
    }

    public override string ProgressDescription
    {
        get
        {
            if (m_numSkillUsesLeft > 0)
            {
                // The localization key is the skill name in upper case with _NAME appended.
                string skillName =  Localization.Get(RequiredSkillName.ToUpper() + "_NAME");

                return Localization.Get("OBJECTIVE_USE_SKILL_MORE_TIMES_APPEND").Replace("%SKILLNAME", skillName).Replace("%TIMESLEFT", m_numSkillUsesLeft.ToString());
            }
            else if(m_numWavesToDefeat > 0){

                // Shows the wave in progress, one past those cleared and capped at the total: with
                // 3 total and 3 left it reads (1 / 3).
                return Localization.Get("OBJECTIVE_USE_SKILL_MORE_TIMES_COMPLETE") + " (" + 
                    Mathf.Min((m_totalWavesToDefeat - m_numWavesToDefeat) + 1, m_totalWavesToDefeat) + " / " + m_totalWavesToDefeat + ")";
            }

            return Localization.Get("OBJECTIVE_USE_SKILL_MORE_TIMES_COMPLETE");
        }
    }

    public override ObjectiveType Type
    {
        get
        {
            return ObjectiveType.ClearTheAreaWithSkill;
        }
    }

    protected void Start()
    {
        base.Start();


        if (m_numWavesToDefeat == 0)
        {
            //If no waves are set, we'll assume it only has 1.
            m_hasCompletedAllWaves = true;
        }

        Debug.Log ("SKILL USES:" + m_numSkillUsesLeft);
        // The uses left start from the serialized required count.
        m_numSkillUsesLeft = m_numSkillUses;

        FireProgressUpdateEvent();
    }

    protected override void SpawnWave()
    {
        base.SpawnWave();

        // Each new wave resets all of the player's cooldowns, so the required skill is ready
        // again.
        GameplayManager.Instance.PlayerCharacter.ResetAllCooldowns();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Character.OnCharacterKilledBySkill += OnCharacterKilledBySkill;
        Character.OnActivateSkill += OnCharacterActivateSkill;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Character.OnCharacterKilledBySkill -= OnCharacterKilledBySkill;
        Character.OnActivateSkill -= OnCharacterActivateSkill;
    }

    void OnCharacterActivateSkill(Skill skill)
    {
        if (skill.SkillName == m_requiredSkillName)
        {
            // Only the named skill counts, but progress is reported for every activation.
            m_numSkillUsesLeft--;
        }

        FireProgressUpdateEvent();

        // A total of zero waves means none were set up, so running out of uses alone completes the
        // mission.
        if (m_totalWavesToDefeat == 0 && m_numSkillUsesLeft <= 0)
        {
            //No waves specified, but everything has been done, force complete this mission.
            Debug.LogWarning("Completing mission due to lack of waves set up.");
            FireCompleteEvent();
        }
    }

    void OnCharacterKilledBySkill(Character character, Skill skillUsed)
    {
    }

    protected override void OnSpawnPointsClearedThisWave() {

        if (m_numWavesToDefeat > 0)
        {
            //We have spawned waves faster than spawn points have cleared their remaining enemies.
            m_numWavesToDefeat--;
            if (m_numWavesToDefeat <= 0)
            {
                m_hasCompletedAllWaves = true;
            }
        }

        if (IsMissionComplete)
        {
            FireCompleteEvent();
        }
        
        else {
            // Sets the inherited wave timer to 2, so another wave follows while the mission is not
            // yet complete.
            m_timeUntilSpawnWave = 2f;
        }

        FireProgressUpdateEvent();
    }

    bool IsMissionComplete
    {
        get
        {
            // Both the waves and the skill uses must be used up.
            return (m_numWavesToDefeat <= 0 && m_numSkillUsesLeft <= 0);
        }
    }

    void ResetAllSpawnPoints()
    {
        SpawnPoint[] spawnPoints = gameObject.GetComponentsInChildren<SpawnPoint>();

        int length = spawnPoints.Length;
        for (int i = 0; i < length; i++)
        {
            SpawnPoint spawnPoint = spawnPoints[i];
            spawnPoint.Reset();
        }
    }

    protected override void OnGameplayContinue(GameplayManager gameplayManager)
    {
        //Reset to incomplete, since player could have died
        if (m_objectiveResult == ObjectiveResult.Failed)
        {
            // The failed result is cleared before the re-check, so a finished mission can still
            // complete after gameplay resumes.
            m_objectiveResult = ObjectiveResult.Incomplete;
        }

        //Check to make sure mission is complete
        FireProgressUpdateEvent();
        if (IsMissionComplete)
        {
            FireCompleteEvent();
        }
    }
}
