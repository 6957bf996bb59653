/*
 * Counts down the enemies that a set of child spawn points will produce and completes when all of
 * them have died. Awake totals the group sizes of the minion and villain spawn points.
 * GameplayManager's spawn events hook each non-summoned minion and each boss to the death handler.
 * Each counted death lowers the remaining total and reports progress.
 */
using UnityEngine;

/// <summary>
/// Clear the Area Objective.
/// </summary>
[AddComponentMenu("Hero Command/Maps/Objectives/Clear the Area")]
public class ClearTheArea : Objective
{
    [SerializeField]
    GameplayManager m_gameplayManager;

    /// <summary>
    /// Enemies still to defeat; m_totalEnemies keeps the starting count taken in Awake.
    /// </summary>
    protected int m_numEnemiesToDefeat = 0;
    protected int m_totalEnemies;

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <value>The type.</value>
    public override ObjectiveType Type
    {
        get
        {
            return ObjectiveType.ClearTheArea;
        }
    }

    /// <summary>
    /// Progress based on the number of enemies destroyed.
    /// </summary>
    /// <value>The progress.</value>
    public override float Progress
    {
        get
        {
            // Fraction defeated: with 5 total and 2 left, (5 - 2) / 5 = 0.6.
            return (float)(m_totalEnemies - m_numEnemiesToDefeat) / (float)m_totalEnemies;
        }
    }

    /// <summary>
    /// Returns the progress description of description-var enemies destroyed / total enemies.
    /// </summary>
    /// <value>The localized description.</value>
    public override string ProgressDescription
    {
        get
        {
            return base.ProgressDescription + " (" + (m_totalEnemies - m_numEnemiesToDefeat) + " / " + m_totalEnemies + ")";
        }
    }

    protected virtual void Awake()
    {
        if (m_gameplayManager == null)
        {
            m_gameplayManager = FindObjectOfType<GameplayManager>();
        }

        SpawnPoint[] spawnPoints = gameObject.GetComponentsInChildren<SpawnPoint>();

        int length = spawnPoints.Length;
        for (int i = 0; i < length; i++)
        {
            SpawnPoint spawnPoint = spawnPoints[i];
            if (spawnPoint.CharacterType == CharacterManager.CharacterType.Minion || spawnPoint.CharacterType == CharacterManager.CharacterType.Villain)
            {
                // Group sizes are summed, so spawn points of 3 and 2 enemies give a target of 5.
                m_numEnemiesToDefeat += spawnPoint.m_groupSize;
            }
        }
		
        m_totalEnemies = m_numEnemiesToDefeat;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_gameplayManager.OnMinionSpawn += OnMinionSpawn;
        m_gameplayManager.OnBossSpawn += OnBossSpawn;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        m_gameplayManager.OnMinionSpawn -= OnMinionSpawn;
        m_gameplayManager.OnBossSpawn -= OnBossSpawn;
    }

    void OnMinionSpawn(Character character)
    {
        // Summoned minions never get the death handler, so they do not count toward the total.
        if (character.IsSummoned)
        {
            return;
        }

        character.OnCharacterDeath += OnEnemyDeath;
    }

    void OnBossSpawn(Character character)
    {
        character.OnCharacterDeath += OnEnemyDeath;
    }

    /// <summary>
    /// Fires when any enemy dies.
    /// </summary>
    /// <param name="character">Character.</param>
    protected virtual void OnEnemyDeath(Character character)
    {
        // Unsubscribing first counts a death at most once per subscription. The summoned check
        // covers bosses, which subscribe without that check.
        character.OnCharacterDeath -= OnEnemyDeath;
        if (character.IsSummoned)
        {
            return;
        }

        m_numEnemiesToDefeat--;

        if (m_numEnemiesToDefeat <= 0)
        {
            // Completion fires before the progress update for the same death.
            FireCompleteEvent();
        }

        FireProgressUpdateEvent();
    }

    /// <summary>
    /// Called when returning from the skill practice screen
    /// </summary>
    /// <param name="gameplayManager">Gameplay manager.</param>
    protected override void OnGameplayContinue(GameplayManager gameplayManager)
    {
        base.OnGameplayContinue(gameplayManager);

        // Fires completion again after gameplay resumes if the area was already cleared.
        if (m_numEnemiesToDefeat <= 0)
        {
            FireCompleteEvent();
        }
    }
}
