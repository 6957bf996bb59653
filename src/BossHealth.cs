/*
 * Runs a boss objective that finishes once the boss's health ratio falls to a set threshold and
 * the boss flees. GameplayManager's boss-spawn event supplies the boss. Update watches its health
 * each frame and switches it into StationaryFleeState at the threshold. The static
 * StationaryFleeEvent then completes the objective. Progress scales the remaining health between
 * full and the threshold.
 */
using UnityEngine;
using CharacterStates;

/// <summary>
/// Defeat the boss by shooting it till it flees.
/// </summary>
public class BossHealth : Objective
{
    [SerializeField]
    GameplayManager m_gameplayManager;

    /// <summary>
    /// Fraction of max health at which the boss is forced to flee; Progress reaches 1 at this
    /// point.
    /// </summary>
    [SerializeField]
    [Range(0f, 1f)]
    float m_targetBossHealth = 0.5f;

    Character m_boss;
    bool m_isBossDefeated = false;

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>The type.</value>
    public override ObjectiveType Type
    {
        get
        {
            return ObjectiveType.BossHealth;
        }
    }

    /// <summary>
    /// Progress based on Boss's health.
    /// </summary>
    /// <value>The progress.</value>
    public override float Progress
    {
        get
        {
            if (m_isBossDefeated)
            {
                return 1f;
            }

            if (m_boss == null)
            {
                return 0f;
            }

            float bossHealth = m_boss.Health / m_boss.MaxHealth;

            float distToZero = 1f - m_targetBossHealth;
            // Maps health from full down to the threshold onto the range 0 to 1: with a target of
            // 0.5 and health at 0.75, (0.5 - 0.25) / 0.5 = 0.5.
            float progress = (distToZero - (bossHealth - m_targetBossHealth)) / distToZero;

            return progress;
        }
    }

    /// <summary>
    /// Description with target boss health percent in it.
    /// </summary>
    /// <value>The progress description.</value>
    public override string ProgressDescription
    {
        get
        {
            // Fills the %HEALTHPERCENT token with the threshold as a whole number, so 0.5 shows as
            // 50.
            return base.ProgressDescription.Replace("%HEALTHPERCENT",
                Mathf.Floor(m_targetBossHealth * 100f).ToString());
        }
    }
    
    void Awake()
    {
        if (m_gameplayManager == null)
        {
            // This lookup runs in Awake, before OnEnable subscribes to the manager's boss-spawn
            // event.
            m_gameplayManager = FindObjectOfType<GameplayManager>();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_gameplayManager.OnBossSpawn += OnBossSpawn;
        StationaryFleeState.StationaryFleeEvent += OnBossFlee;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        m_gameplayManager.OnBossSpawn -= OnBossSpawn;
        StationaryFleeState.StationaryFleeEvent -= OnBossFlee;
    }

    void OnBossSpawn(Character character)
    {
        m_boss = character;
    }
    
    public void Update()
    {
        if (m_boss == null)
        {
            return;
        }

        float bossHealth = m_boss.Health / m_boss.MaxHealth;

        if (bossHealth <= m_targetBossHealth)
        {
            m_boss.State = new StationaryFleeState(m_boss);
            m_isBossDefeated = true;
            // Clearing the reference stops further health checks, and the defeated flag keeps
            // Progress at 1.
            m_boss = null;
        }

        FireProgressUpdateEvent();
    }

    void OnBossFlee(Character character)
    {
        FireCompleteEvent();
    }

    protected override void OnGameplayContinue(GameplayManager gameplayManager)
    { 
        base.OnGameplayContinue(gameplayManager);

        if (m_isBossDefeated)
        {
            FireCompleteEvent();
        }
    }
}
