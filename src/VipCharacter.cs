using UnityEngine;
using AiStates;

//Vip Character plays "tag" with the player mercilessly until he's killed
public class VipCharacter : MonoBehaviour
{
    public delegate void OnHealthChangedHandler(Character charater);
    public static event OnHealthChangedHandler OnHealthChanged;

    /// <summary>
    /// Seconds of non-patrol behaviour before the VIP goes back to patrolling.
    /// </summary>
    private const float RepatrolWaitTime = 1.35f;

    // How far away the player has to be before the VIP starts guarding
    private const float MinDistanceToPlayer = 10f;

    // Components
    AiController m_aiController;

    // Time remaining until we resume patroling
    float m_timeUntilRepatrol;

    // The player
    Character m_playerCharacter;

    /// <summary>
    /// While this is true the AI has no state, so the VIP stands still until the objectives panel
    /// is removed.
    /// </summary>
    bool m_objectivesPanelShowned = true;

    // Use this for initialization
    void Start()
    {
        // Get our components
        m_aiController = GetComponent<AiController>();
        m_aiController.Character.IsImmuneToEnvironmentalAttacks = true;
        m_playerCharacter = GameplayManager.Instance.PlayerCharacter;
    }

    void OnEnable()
    {
        HealthOrb.OnHealthCollected += onPlayerCharacterCollectedHealth;
        MissionObjectivesPanel.OnObjectivesPanelRemoved += OnMissionObjectivesRemoved;
    }

    void OnDisable()
    {
        HealthOrb.OnHealthCollected -= onPlayerCharacterCollectedHealth;
        MissionObjectivesPanel.OnObjectivesPanelRemoved -= OnMissionObjectivesRemoved;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_objectivesPanelShowned)
        {
            m_aiController.State = null;
            return;
        }

        // See how far away the player is
        Vector3 path = m_playerCharacter.gameObject.transform.position - m_aiController.gameObject.transform.position;
        // This is the squared distance, so it is compared against MinDistanceToPlayer squared
        // (100, for 10 units).
        float playerDistance = path.sqrMagnitude;
        m_aiController.PathFollowBehavior.PointPath.ClosestPointOnPath(m_playerCharacter.transform.position);
        PointPath pointPath = m_aiController.PathFollowBehavior.PointPath;
        bool ethanIsAheadOfUs = pointPath.DistanceAlongPath(transform.position) < pointPath.DistanceAlongPath(m_playerCharacter.transform.position);
        // Start guarding once the player is far enough away and not ahead of us
        if (playerDistance > MinDistanceToPlayer * MinDistanceToPlayer && !ethanIsAheadOfUs)
        {
            // Start guarding, this overrides patroling
            m_aiController.State = new GuardState(m_aiController);

            // Cancel our patrol timer
            m_timeUntilRepatrol = 0f;
        }
        else if (m_aiController.State != null && m_aiController.State.GetType() != typeof(PatrolState) && m_timeUntilRepatrol <= 0)
        {
            // Start the time until we repatrol
            m_timeUntilRepatrol = RepatrolWaitTime;
        }

        if (m_timeUntilRepatrol > 0f)
        {
            // Let a bit of time pass
            m_timeUntilRepatrol -= Time.deltaTime;
            if (m_timeUntilRepatrol <= 0f)
            {
                // Back to patrol
                m_aiController.State = new PatrolState(m_aiController);
            }
        }
    }
    /// <summary>
    /// Health the player collects is also applied to the VIP, and listeners are notified.
    /// </summary>
    void onPlayerCharacterCollectedHealth(float percentIncreased)
    {
        m_aiController.Character.IncreaseHealth(percentIncreased);
        if(OnHealthChanged != null)
        {
            OnHealthChanged(m_aiController.Character);
        }
    }

    void OnMissionObjectivesRemoved()
    {
        // The repatrol timer is started so the VIP patrols about 1.35 seconds after the panel
        // closes.
        m_timeUntilRepatrol = RepatrolWaitTime;
        m_objectivesPanelShowned = false;
    }
}
