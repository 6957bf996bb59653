/*
 * Runs a timed objective. The timer counts down from the time limit once the objectives panel has
 * been removed, and the objective fails when it reaches zero. The objective completes when the
 * player touches the trigger object, which may require the area to be cleared first. With no
 * trigger, it completes once the enemies counted from the spawn points have died. Checkpoints add
 * time through a static event, and a continue restores the full limit.
 */
using UnityEngine;

[AddComponentMenu("Hero Command/Maps/Objectives/Race the Clock")]
public class RaceTheClock : Objective 
{
	#region Properties
	public override float TimeLeft 
	{
		get{ return m_timeLeft; }
	}
	
	public float TimeLimit
	{
		get{ return m_timeLimit; } 
	}
	
	public GameObject TriggerToReach
	{
		get{ return m_triggerToReach; }
	}
	
	public int TotalEnemies
	{
		get{ return m_totalEnemies; }	
	}
	
	public bool AllEnemiesDefeated
	{
		get{ return m_allEnemiesDefeated; }	
	}

	public bool RequireAreaClearedBeforeTrigger
	{
		get{ return m_requireAreaClearedBeforeTrigger; }	
	}
	
	public override ObjectiveType Type
	{
		get{ return ObjectiveType.RaceTheClock; }
	}
	#endregion
	
	#region Fields
	/// <summary>
	/// Awake uses this directly, so it must be assigned in the inspector.
	/// </summary>
	[SerializeField] private GameplayManager m_gameplayManager;
	
	[SerializeField] private GameObject m_triggerToReach;
	[SerializeField] private bool m_requireAreaClearedBeforeTrigger = false;
	[SerializeField] private float m_timeLimit = 120.0f;
	
	private Character m_character;
	private float m_timeLeft;
	private int m_numEnemiesToDefeat;
	private int m_totalEnemies;
	/// <summary>
	/// Stays true until a minion or boss spawns, so with no enemies the trigger works at once.
	/// </summary>
	private bool m_allEnemiesDefeated = true;
	private bool m_triggerReached;

	/// <summary>
	/// Holds the clock still until the objectives panel is removed.
	/// </summary>
	private bool m_allowTimeCountdown = false;
	#endregion
	
	#region Methods
	
	#region Unity
	private void Awake()
	{
		m_gameplayManager.OnMinionSpawn += OnMinionSpawn;
		m_gameplayManager.OnBossSpawn += OnBossSpawn;
		m_gameplayManager.OnPlayerSpawn += OnPlayerSpawn;
		
		m_timeLeft = m_timeLimit;

		SpawnPoint[] allSpawnPoints = gameObject.GetComponentsInChildren<SpawnPoint>();
		for (int i= 0, spawnPointCount = allSpawnPoints.Length; i < spawnPointCount; i++)
		{
			SpawnPoint spawnPoint = allSpawnPoints[i];
			if (spawnPoint.CharacterType == CharacterManager.CharacterType.Minion ||
				spawnPoint.CharacterType == CharacterManager.CharacterType.Villain)
			{
				// The enemy target sums group sizes, e.g. a minion point of 3 and a villain point
				// of 4 give 7.
				m_numEnemiesToDefeat += spawnPoint.m_groupSize;
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		RaceTheClockCheckPoint.OnAddTimeCheckPointEvent += AddTimeFromCheckPoint;
		MissionObjectivesPanel.OnObjectivesPanelRemoved += OnObjectivesPanelRemoved;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();
		RaceTheClockCheckPoint.OnAddTimeCheckPointEvent -= AddTimeFromCheckPoint;
		MissionObjectivesPanel.OnObjectivesPanelRemoved -= OnObjectivesPanelRemoved;
	}
	
	private void AddTimeFromCheckPoint(float timeToAdd)
	{
		m_timeLeft += timeToAdd;
	}
	
	private void Update()
	{
		// The clock stops once the trigger is reached, the time has run out, or countdown is not
		// yet allowed.
		if (m_timeLeft > 0 && !m_triggerReached && m_allowTimeCountdown)
		{
			m_timeLeft -= Time.deltaTime;
			if (m_timeLeft <= 0)
			{
				FireFailEvent();
				// Clamping to zero keeps TimeLeft non-negative and stops further countdown.
				m_timeLeft = 0;
			}
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		if (TriggerToReach == null)
		{
			return;
		}
		
		Gizmos.color = Color.yellow;
		// Three nested cubes, each slightly larger than the trigger's scale.
		Gizmos.DrawWireCube(TriggerToReach.transform.position, TriggerToReach.transform.localScale + new Vector3(0.1f, 0.1f, 0.1f));
		Gizmos.DrawWireCube(TriggerToReach.transform.position, TriggerToReach.transform.localScale + new Vector3(0.2f, 0.2f, 0.2f));
		Gizmos.DrawWireCube(TriggerToReach.transform.position, TriggerToReach.transform.localScale + new Vector3(0.3f, 0.3f, 0.3f));
	}
	#endregion
	
	#region Internal

	private void OnMinionSpawn(Character character)
	{
		// Summoned minions are neither tracked nor counted.
		if (character.IsSummoned)
		{
			return;
		}
		
		m_allEnemiesDefeated = false;
		character.OnCharacterDeath += OnEnemyDeath;
		m_totalEnemies++;
	}
	
	private void OnPlayerSpawn(Character character)
	{
		character.OnCharacterTriggerEnter += OnPlayerTriggerEnter;
		character.OnCharacterTriggerStay += OnPlayerTriggerStay;
		// Kept so the trigger handlers can unsubscribe from this character later.
		m_character = character;
	}
	
	private void OnBossSpawn(Character character)
	{
		// Bosses are counted without checking IsSummoned.
		m_allEnemiesDefeated = false;
		character.OnCharacterDeath += OnEnemyDeath;
		m_totalEnemies++;
	}
	
	private void OnEnemyDeath(Character character)
	{
		if (character.IsSummoned)
		{
			return;
		}

		// Counts down from the spawn-point total set in Awake, not from m_totalEnemies.
		m_numEnemiesToDefeat--;

		if (m_numEnemiesToDefeat <= 0)
		{
			// With a trigger present, clearing enemies only unlocks the trigger instead of
			// completing.
			if (m_triggerToReach == null)
			{
				FireCompleteEvent();
			}
			m_allEnemiesDefeated = true;
		}
	}
	
	private void OnPlayerTriggerEnter(Collider collider)
	{
		if (!m_allEnemiesDefeated && m_requireAreaClearedBeforeTrigger)
		{
			return;
		}
		
		if (collider.gameObject == m_triggerToReach)
		{
			m_character.OnCharacterTriggerEnter -= OnPlayerTriggerEnter;
			m_character.OnCharacterTriggerStay -= OnPlayerTriggerStay;
			m_triggerReached = true;
			// FireCompleteEvent is invoked by name after a one-second delay.
			Invoke("FireCompleteEvent", FireCompleteEventDelay);
		}
	}
	
	/// <summary>
	/// Covers a player already inside the trigger when the area becomes cleared, since the enter
	/// event was ignored at that time.
	/// </summary>
	private void OnPlayerTriggerStay(Collider collider)
	{
		if (!m_allEnemiesDefeated && m_requireAreaClearedBeforeTrigger)
		{
			return;
		}
		
		if (collider.gameObject == m_triggerToReach)
		{
			m_character.OnCharacterTriggerEnter -= OnPlayerTriggerEnter;
			m_character.OnCharacterTriggerStay -= OnPlayerTriggerStay;
			m_triggerReached = true;
			Invoke("FireCompleteEvent", FireCompleteEventDelay);
		}
	}
	
	private void OnObjectivesPanelRemoved()
	{
		m_allowTimeCountdown = true;
	}
	#endregion
	
	protected override void OnGameplayContinue(GameplayManager gameplayManager)
	{
		// Restores the full limit before the base call resets a failed result.
		m_timeLeft = m_timeLimit;
		base.OnGameplayContinue(gameplayManager);
	}
	#endregion
	
	private static float FireCompleteEventDelay = 1.0f;
}
