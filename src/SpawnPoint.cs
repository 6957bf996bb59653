/*
 * Scene marker that spawns a hero, villain, civilian or a ring of minions at its position. A spawn
 * can be called directly, set off by a Player-tagged collider entering its trigger, or deferred:
 * minion and villain points stay blocked until GameplayManager's start-ready event or Reset, so an
 * early Spawn only sets m_spawnOnReady. Minion spawns are queued as MinionSpawnData and released
 * over time in Update. Registered characters are tracked until death, and completing the primary
 * objective blocks spawning and drops queued minions.
 */
using System;
using UnityEngine;
using AiStates;
using System.Collections.Generic;

public class SpawnPoint : MonoBehaviour
{
	/// <summary>
	/// Number of minions placed evenly around a circle of SpawnRadius in one minion spawn.
	/// </summary>
	public int m_groupSize = 1;
	
	private bool m_autoSpawn = true;
	
	[SerializeField]
	private string m_spawnGroupId = "default";
	
	/// <summary>
	/// Fraction of a minion group, counted from the first slot, that uses the spawn group's melee
	/// prefab; the rest use the ranged prefab when one exists.
	/// </summary>
	[Range(0.0f, 1.0f)]
	public float m_meleeRatio = 0.5f;
	
	[SerializeField] private PointPath m_pointPath;
	[SerializeField] private PathFollowType m_pointPathFollowType;
	public CharacterManager.CharacterType m_characterType;
	public CharacterManager.Characters m_character;
	
	[SerializeField]
	private float m_spawnDelayPerCharacter = 0.15f;
	
	[SerializeField]
	private bool m_isPlayerControlled = true; 
	
	public delegate void SpawnCharacterHandler(SpawnPoint spawnPoint, Character character);
	public event SpawnCharacterHandler OnSpawnCharacter;
	
	public delegate void AllSpawnedCharactersKilledHandler(SpawnPoint spawnPoint);
	public event AllSpawnedCharactersKilledHandler OnAllSpawnedCharactersKilled;
	
	private const float SpawnRadius = 2.0f;
	
	private const float HardQuantityModifier = 1.75f;
	private const float EasyQuantityModifier = 0.45f;
	
	/// <summary>
	/// Registered characters still alive; entries leave the list on death, so its count drives
	/// AllCharactersKilled.
	/// </summary>
	private List<Character> m_spawnedCharacters;
	
	private Map m_map;
	private bool m_spawnOnReady;
	private bool m_canSpawn;
	
	private bool m_allCharactersKilled;
	
	private List<MinionSpawnData> m_minionSpawnData;
	
	/// <summary>
	/// Child object placed 0.1 above the ground found by the raycast in Awake, or at this point's
	/// own position if nothing was hit.
	/// </summary>
	private GameObject m_groundPoint;
	
	// used to raycast down to the correct height for the editor axis.
	// this is meant to be used by either editor or in-game;
	
	public bool AllCharactersKilled
	{
		get
		{
			return m_allCharactersKilled;	
		}
	}
	
	public bool IsPlayerControlled
	{
		get { return m_isPlayerControlled; }
	}
	
	public GameObject GroundPoint
	{
		get { return m_groundPoint; }	
	}
	
	public float SpawnDelayPerCharacter
	{
		get{ return m_spawnDelayPerCharacter; }
	}
	
	public string SpawnGroupId
	{
		get { return m_spawnGroupId; }
		set { m_spawnGroupId = value; }
	}
	
	public bool AutoSpawn
	{
		get { return m_autoSpawn; }
		set { m_autoSpawn = value; }
	}
	
	
	public int NumSpawnedCharactersActive
	{
		get { return m_spawnedCharacters.Count; }
	}
	
	public List<Character> SpawnedCharacters
	{
		get { return m_spawnedCharacters; }	
	}
	
	public void FireSpawnCharacterEvent(Character character)
	{
		if (OnSpawnCharacter != null)
		{
			OnSpawnCharacter(this, character);
		}
	}
	
	public CharacterManager.CharacterType CharacterType
	{
		get { return m_characterType; }
	}
	
	protected void Awake()
	{
		m_spawnedCharacters = new List<Character>();
		
		m_map = FindObjectOfType(typeof(Map)) as Map;
		
		m_minionSpawnData = new List<MinionSpawnData>();
		
		AutoSpawn = m_characterType == CharacterManager.CharacterType.Hero || m_characterType == CharacterManager.CharacterType.Civilian;
		
		renderer.enabled = false;
		
		// Minions and villains wait for the start-ready event before spawning; other types may
		// spawn at once.
		if (m_characterType == CharacterManager.CharacterType.Minion || m_characterType == CharacterManager.CharacterType.Villain)
		{
			m_canSpawn = false;
		}
		else
		{
			m_canSpawn = true;
		}
		
		if (collider)
		{
			gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");	
		}
		
		// Casts straight down from 1.25 above the point for up to 30 units, hitting only the
		// Default and IgnoreCameraCuller layers. A point at y=5 over ground at y=2 gives a ground
		// point at y=2.1.
		LayerMask mask= 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("IgnoreCameraCuller");
	    RaycastHit hit;
		Physics.Raycast(new Ray(transform.position + Vector3.up * 1.25f, Vector3.down), out hit, 30.0f, mask);
		
		m_groundPoint = new GameObject();
		m_groundPoint.name = "GroundPoint";
		m_groundPoint.transform.parent = transform;
		
		if (hit.collider != null)
		{
			m_groundPoint.transform.position = hit.point + new Vector3(0.0f, 0.1f, 0.0f);
		}
		else
		{
			m_groundPoint.transform.position = transform.position;
		}
	}
	
	protected void Start()
	{
	}
	
	
	protected void OnEnable()
	{
		if (GameplayManager.Instance != null)
		{
			GameplayManager.Instance.OnGameplayStartReady += OnGameStartReady;
		}
		
		MissionManager.OnPrimaryObjectiveComplete += OnMissionComplete;
	}
	
	protected void OnDisable()
	{
		if (GameplayManager.Instance != null)
		{
			GameplayManager.Instance.OnGameplayStartReady -= OnGameStartReady;
		}
		
		MissionManager.OnPrimaryObjectiveComplete -= OnMissionComplete;
	}
	
	/// <summary>
	/// Unblocks spawning and runs any Spawn call that arrived before gameplay was ready.
	/// </summary>
	private void OnGameStartReady(GameplayManager gameplayManager)
	{
		m_canSpawn = true;
		
		if (m_spawnOnReady)
		{
			Spawn();
		}
	}
	
	public void Update()
	{
		int dataCount = m_minionSpawnData.Count;
		// Iterates backwards, so removing a due entry does not shift the entries still to be
		// visited.
		for (int i = dataCount - 1; i >= 0; --i)
		{
			MinionSpawnData data = m_minionSpawnData[i];
			
			// With the default 0.15 delay per character, the minion at index 3 is queued at 0.45
			// and spawns on the first frame its countdown reaches zero or below.
			data.TimeUntilSpawn -= Time.deltaTime;
			
			if (data.TimeUntilSpawn <= 0.0f)
			{
				SpawnMinion(data);
				m_minionSpawnData.Remove(data);
			}
		}
	}

	public void Spawn(bool isWaveSpawn = false)
	{
		// A blocked spawn is remembered and replayed by OnGameStartReady.
		if (!m_canSpawn)
		{
			m_spawnOnReady = true;
			return;
		}
		
		m_spawnOnReady = false;
		
		Character character = null;
		
		if (m_characterType == CharacterManager.CharacterType.Hero)
		{
			// The player's hero comes from GameState.CurrentHero, or is the guest hero in
			// IsStanLeeMission missions. The point is destroyed after spawning, and only a hero
			// that is not player controlled fires OnSpawnCharacter.
			if (m_isPlayerControlled)
			{
				CharacterManager.Characters hero = GameState.CurrentHero;
				if(MissionManager.Instance.CurrentMissionData.IsStanLeeMission)
				{
					Debug.Log("MELRELIN GUEST HERO!");
					hero = CharacterManager.Characters.StanLeeGuest;
				}

				character = Character.SpawnCharacter(hero, transform.position, transform.rotation, false, false, false, false, true);
				Destroy(gameObject);
				
				RegisterCharacter(character);
			}
			else
			{
				character = Character.SpawnCharacter(m_character, transform.position, transform.rotation, true, false, true);
				Destroy(gameObject);
				
				RegisterCharacter(character);
				FireSpawnCharacterEvent(character);
			}
		}
		else if (m_characterType == CharacterManager.CharacterType.Villain)
		{
			character = Character.SpawnCharacter(m_character, transform.position, transform.rotation, true, false, true);
			
			// A villain is added to this point's own EnemySquad and is not registered; the point
			// remains, with its renderer hidden and its BoxCollider removed.
			EnemySquad enemySquad = gameObject.AddComponent<EnemySquad>();
			enemySquad.addEnemyCharacter(character);
			
			renderer.enabled = false;
			Destroy(gameObject.GetComponent<BoxCollider>());
		}
		else if (m_characterType == CharacterManager.CharacterType.Civilian)
		{
			character = Character.SpawnCharacter(m_character, transform.position, transform.rotation, true, false, true);
			
			Destroy(gameObject);
			
			RegisterCharacter(character);
			FireSpawnCharacterEvent(character);
		}
		else
		{
			// Minion branch: the squad is added now, but its members arrive later through Update
			// and SpawnMinion.
			EnemySquad enemySquad = gameObject.AddComponent<EnemySquad>();
			
			int groupSize = m_groupSize;
			
			if (m_groupSize > 0 && groupSize <= 0)
			{
				groupSize = 1;
			}
			
			// Spreads the group evenly on a circle: for 4 minions the step is 90 degrees, giving
			// x,z offsets (2,0), (0,2), (-2,0) and (0,-2).
			float inc = (360.0f / groupSize) * Mathf.Deg2Rad;
			float circleSegmentPosition = 0.0f;
			
			for (int i = 0; i < groupSize; ++i)
			{
				Vector3 position = transform.position;
				position.x += Mathf.Cos(circleSegmentPosition) * SpawnRadius;
				position.z += Mathf.Sin(circleSegmentPosition) * SpawnRadius;
				circleSegmentPosition += inc;

				GameObject minionPrefab = null;
				
				// With 4 minions and the default 0.5 ratio, slots 0 and 1 (ratios 0 and 0.25) are
				// melee, and slots 2 and 3 (0.5 and 0.75) are ranged.
				float groupRatio = ((float)i / (float)groupSize);
				
				if (groupRatio < m_meleeRatio)
				{
					minionPrefab = GameplayManager.Instance.SpawnGroups[SpawnGroupId].MeleeEnemy;
				}
				else
				{
					if (GameplayManager.Instance.SpawnGroups[SpawnGroupId].RangedEnemy != null)
					{
						minionPrefab = GameplayManager.Instance.SpawnGroups[SpawnGroupId].RangedEnemy;
					}
					else
					{
						minionPrefab = GameplayManager.Instance.SpawnGroups[SpawnGroupId].MeleeEnemy;
					}
				}
				
				if (minionPrefab != null)
				{
					MinionSpawnData spawnData = new MinionSpawnData(minionPrefab, position, enemySquad, m_spawnDelayPerCharacter * i, isWaveSpawn);
					m_minionSpawnData.Add(spawnData);
				}
			}
			
			if (character != null)
			{
				FireSpawnCharacterEvent(character);
			}
			
			Collider coll = gameObject.GetComponent<Collider>();
			if (coll != null)
			{
				// With the collider disabled, OnTriggerEnter cannot spawn this group again until
				// Reset re-enables it.
				coll.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Spawns the minion by the prefab's CharacterClass and adjusts its AI. Wave spawns get a 9999
	/// aggro and chase range, IsStanLeeMission missions use the definition's ranges with zero
	/// attack delays plus a ring effect, and a set point path switches the minion to patrolling.
	/// Finally it joins its squad and is announced and registered.
	/// </summary>
	private void SpawnMinion(MinionSpawnData minionSpawnData)
	{
		CharacterManager.Characters characterClass = minionSpawnData.Prefab.GetComponent<Character>().CharacterClass;
		Character character = Character.SpawnCharacter(characterClass, minionSpawnData.Position, transform.rotation, true, false, true, true);
		
		if (minionSpawnData.IsWaveSpawn)
		{
			AiController aiController = character.GetComponent<AiController>();
			aiController.AggroRadius = 9999.0f;
			aiController.MaximumChaseDistance = 9999.0f;
		}
		if(MissionManager.Instance.CurrentMissionData.IsStanLeeMission)
		{
			AiController aiController = character.GetComponent<AiController>();
			if(aiController != null)
			{
				aiController.AggroRadius = character.CharacterDefinition.StanAggroRadius;
				aiController.MaximumChaseDistance = character.CharacterDefinition.StanMaxChaseDistance;
				aiController.WakeUpRadius = character.CharacterDefinition.StanWakeUpRadius;
				
				//hard overrides to quick stan encounters
				aiController.MinAttackFrequency = 0f;
				aiController.MaxAttackFrequency = 0f;
				aiController.FirstAttackDelayModifier = 0f;

				string path = "Particles/AggroRadius";
				GameObject go = ResourceFactory.InstantiateResource(path);
				go.transform.parent = character.transform;
				go.transform.localPosition = new Vector3(0f,0.15f,0f);

				// The ring is scaled on x and z by twice the aggro radius, so a radius of 3 gives
				// a scale of (6, 1, 6).
				float scaleMod = aiController.AggroRadius*2f;
				go.transform.localScale = new Vector3(scaleMod, 1f, scaleMod);
			}
		}
		if (m_pointPath != null)
		{
			AiController aiController = character.GetComponent<AiController>();
			
			aiController.PathFollowBehavior.PointPath = m_pointPath;
			aiController.PathFollowBehavior.PathFollowType = m_pointPathFollowType;
			aiController.State = new AiStates.PatrolState(aiController);
		}
		
		minionSpawnData.EnemySquad.addEnemyCharacter(character);
		
		FireSpawnCharacterEvent(character);
		RegisterCharacter(character);
	}
	
	/// <summary>
	/// Allows spawning again and re-enables the collider, so the trigger can set off another spawn.
	/// </summary>
	public void Reset()
	{
		m_canSpawn = true;
		
		Collider coll = gameObject.GetComponent<Collider>();
		if (coll != null)
		{
			coll.enabled = true;
		}
	}
	
	private void RegisterCharacter(Character character)
	{
		m_spawnedCharacters.Add(character);
		character.OnCharacterDeath += OnCharacterDeath;
	}
	
	private void OnCharacterDeath(Character character)
	{
		if (m_spawnedCharacters.Contains(character))
		{
			m_spawnedCharacters.Remove(character);
			
			// Only deaths of characters this point registered count; AllCharactersKilled becomes
			// true, and the event fires, when the last one dies.
			m_allCharactersKilled = NumSpawnedCharactersActive <= 0;
			
			if (OnAllSpawnedCharactersKilled != null && NumSpawnedCharactersActive <= 0)
			{
				OnAllSpawnedCharactersKilled(this);
			}
		}
	}

	protected void OnTriggerEnter( Collider collider ) 
	{
		if( collider.CompareTag( "Player" ) ) 
		{
			// Player contact is ignored while the collider is disabled, and disabling it before
			// Spawn stops repeated trigger entries from spawning again.
			if (!gameObject.collider.enabled)
			{
				return;
			}
		
			gameObject.collider.enabled = false;
			Spawn();
		}
	}
	
	/// <summary>
	/// Blocks spawning until Reset or the start-ready event, and discards minions still waiting in
	/// the queue.
	/// </summary>
	private void OnMissionComplete(Objective objective)
	{
		m_canSpawn = false;
		m_minionSpawnData.Clear();
	}
}
