/*
 * Inspector-set data for one mission: ID, story flag, stat and skill requirements, rewards and
 * prerequisite missions. The arrays default to empty, and only Id is exposed to code.
 */
using UnityEngine;

public class MissionContainer : MonoBehaviour
{
    [SerializeField]
    private string m_id;
    [SerializeField]
    private bool m_isStoryMission;
    [SerializeField]
    private StatRequirementIndex[] m_statRequirementIndex = new StatRequirementIndex[0];
    [SerializeField]
    private MissionSkillRequirements[] m_skillRequirements = new MissionSkillRequirements[0];
    [SerializeField]
    private MissionReward[] m_rewards = new MissionReward[0];
    [Tooltip("Use the naming convention MAPNAME_MISSIONNAME. eg: 'CircusInterior_clearTheArea01'")]
    [SerializeField]
    private string[] m_requiredMissionsToComplete = new string[0];

    public string Id
    {
        get { return m_id; }
    }
	
}
