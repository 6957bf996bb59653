/*
 * Reports progress as the damage dealt to the tracked boss and completes when a character of the
 * set boss class dies. GameplayManager's boss-spawn event supplies the boss used for progress. The
 * static CharacterDeathEvent, matched by character class, sets the defeated flag and completes the
 * objective.
 */
using UnityEngine;

/// <summary>
/// Defeat the Boss Objective.
/// </summary>
[AddComponentMenu("Hero Command/Maps/Objectives/Defeat The Boss")]
public class DefeatTheBoss : Objective
{
    [SerializeField]
    CharacterManager.Characters m_bossCharacterClass;

    /// <summary>
    /// Not serialized, so Awake always looks the manager up in the scene.
    /// </summary>
    GameplayManager m_gameplayManager;
    Character m_boss;
    bool m_bossDefeated = false;

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>The type.</value>
    public override ObjectiveType Type
    {
        get
        {
            return ObjectiveType.DefeatTheBoss;
        }
    }

    /// <summary>
    /// Progress based on the percentage of the boss's health.
    /// </summary>
    /// <value>The progress.</value>
    public override float Progress
    {
        get
        {
            if (m_bossDefeated)
            {
                return 1f;
            }

            if (m_boss == null)
            {
                return 0f;
            }

            float bossHealth = m_boss.Health / m_boss.MaxHealth;

            float maxDamage = 1f;
            // Progress is the damage taken as a fraction: at a quarter of max health, (1 - 0.25) /
            // 1 = 0.75.
            float progress = (1f - bossHealth) / maxDamage;

            return progress;
        }
    }

    public override string ProgressDescription
    {
        get
        {
            return base.ProgressDescription;
        }
    }

    void Awake()
    {
        if (m_gameplayManager == null)
        {
            m_gameplayManager = FindObjectOfType<GameplayManager>();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_gameplayManager.OnBossSpawn += OnBossSpawn;
        Character.CharacterDeathEvent += OnCharacterDeath;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        m_gameplayManager.OnBossSpawn -= OnBossSpawn;
        Character.CharacterDeathEvent -= OnCharacterDeath;
    }

    void OnBossSpawn(Character character)
    {
        m_boss = character;
    }

    void OnCharacterDeath(Character character)
    {
        // Any character of the boss class passes this check, not only the one received from
        // OnBossSpawn.
        if (character.CharacterClass != m_bossCharacterClass)
        {
            return;
        }

        m_bossDefeated = true;
        FireCompleteEvent();
    }

    /// <summary>
    /// Fire progress event.
    /// </summary>
    public void Update()
    {
        // Progress is reported every frame, both before and after a boss exists.
        FireProgressUpdateEvent();
    }

    /// <summary>
    /// Called if Player leaves gameplay to go to skill practice.
    /// </summary>
    /// <param name="gameplayManager">Gameplay manager.</param>
    protected override void OnGameplayContinue(GameplayManager gameplayManager)
    {
        base.OnGameplayContinue(gameplayManager);
        
        if (m_bossDefeated)
        {
            // Fires completion again when gameplay continues if the boss already died.
            FireCompleteEvent();
        }
    }
}
