#define OverrideSpawns
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameTutorial;

public class GameplayManager : MonoBehaviour
{
	private const float MinSquadDistanceToPlayer = 10.0f;
	private const float PlayerHeroSpawnAnimationDelay = 1.5f;
	public const string PlayerTeamName = "player";
	public const string EnemyTeamName = "enemy";
	public const string CivilianTeamName = "civilian";
	public const string DestructibleTeamName = "destructibles";
	public const string HazardTeamName = "hazard";
	private const int NumContinuesAllowed = 1;
	
	public delegate void BossSpawnEvent(Character character);
	public delegate void CivilianSpawnEvent(Character character);
	public delegate void GameStartReadyHandler(GameplayManager gameplayManager);
	public delegate void GameplayManagerHandler(GameplayManager gameplayManager);
	public delegate void MinionSpawnEvent(Character character);
	public delegate void PlayerDeathEvent(Character character);
	public delegate void PlayerSpawnEvent(Character character);
		
	public CharacterCamera CharacterCamera
	{
		get
		{
			return m_characterCamera;
		}
	}
	
	[SerializeField] private CharacterCamera m_characterCamera;
	
	private Vector3 m_gravity = new Vector3(0f, -18f, 0f);
	
	public Vector3 Gravity
	{
		get
		{
			return m_gravity;
		}
		set
		{
			m_gravity = value;
		}
	}
		
	public Character PlayerCharacter
	{
		get
		{
			return m_playerCharacter;
		}
	}
	
	public Character SidekickCharacter
	{
		get
		{
			return m_sidekickCharacter;
		}
	}
	
	public Dictionary<string, SpawnGroup> SpawnGroups
	{
		get
		{
			return m_spawnGroups;
		}
	}
	
	public bool CanContinue
	{
		get
		{
			if(!TutorialManager.Instance.TutorialComplete)
			{
				return true;
			}
			return m_continuesUsed < NumContinuesAllowed;
		}
	}
	
	public event PlayerSpawnEvent OnPlayerSpawn;
	public static event PlayerDeathEvent OnPlayerDeath;
	public event MinionSpawnEvent OnMinionSpawn;
	public event BossSpawnEvent OnBossSpawn;
	public event CivilianSpawnEvent OnCivilianSpawn;
	public static event GameplayManagerHandler GameplayManagerReadyEvent;
	public static event GameplayManagerHandler OnGameplayContinue;
	
	public event GameStartReadyHandler OnGameplayStartReady;
	
	private Character m_playerCharacter;
	private Character m_sidekickCharacter;
	private static GameplayManager m_instance;
	private TeamManager m_teamManager;
	private int m_continuesUsed;
	private Exploder.ExploderObject m_exploderObject;
	private ObjectiveType m_objectiveType;
	private Dictionary<string, SpawnGroup> m_spawnGroups; //key = spawngroup ID
	
    public static GameplayManager Instance
    {
        get
        {
            return m_instance;
        }
    }
	
	public TeamManager TeamManager
	{
		get
		{
			return m_teamManager;
		}
	}
	
	public Exploder.ExploderObject ExploderObject
	{
		get
		{
			return m_exploderObject;
		}
	}

	
	private void Awake()
	{
		if(m_instance != null)
		{
			throw new System.Exception("Cannot instantiate more than one instance of GameplayManager");
		}
		m_instance = this;
		m_teamManager = new TeamManager();
		m_teamManager.CreateTeam(PlayerTeamName);
		m_teamManager.CreateTeam(EnemyTeamName);
		m_teamManager.CreateTeam(CivilianTeamName);
		m_teamManager.CreateTeam(DestructibleTeamName);
		m_teamManager.CreateTeam(HazardTeamName);
		
		m_teamManager.CreateAllies(
			new string[]{CivilianTeamName, PlayerTeamName});
			
		m_teamManager.CreateAllies(
			new string[]{EnemyTeamName, DestructibleTeamName, HazardTeamName});
			
		
		GameObject exploder = Instantiate(Resources.Load<GameObject>("_Exploder")) as GameObject;
		m_exploderObject = exploder.GetComponent<Exploder.ExploderObject>();
		
		
		
		if(m_characterCamera == null)
		{
			m_characterCamera = FindObjectOfType<CharacterCamera>();	
		}
	}
	
	public void Start()
	{		
		LoadFromScene();
		
		m_characterCamera.JumpToPosition();
		
		// Spawning in should happen after camera has been positioned
		PlayHeroSpawn();
		
		InitMission();
		
		// pre create 12 pick ups
		ResourceFactory.GetPrefabPool("Collectibles/HealthOrb", null, 12, false);
		ResourceFactory.GetPrefabPool("Collectibles/ExperienceOrb", null, 12, false);
		
		// preload status effects
		ResourceFactory.GetPrefabPool("Particles/DizzyStars", null, 6, false);
		ResourceFactory.GetPrefabPool("Collectibles/ShieldCollectable", null, 1, false);
	}
	
	private void FireGameplayManagerReadyEvent()
	{
		if(GameplayManager.GameplayManagerReadyEvent != null)
		{
			GameplayManagerReadyEvent(this);
		}
	}
	
	public void InitMission()
	{

		m_spawnGroups = new Dictionary<string, SpawnGroup>();

		if(MissionTracker.Instance.SelectedMission != null)
		{
			string hotspotId = MissionTracker.Instance.SelectedMission.HotspotId;
			HotspotData hotspotData = MissionReader.Instance.GetHotspotDataById(hotspotId);

			Dictionary<string, int> spawnGroupsInThisLevel = FindSpawnGroupSizes();
			
			List<SpawnGroupData> hotspotSpawnGroups = hotspotData.SpawnGroupData;
			
			foreach (SpawnGroupData data in hotspotSpawnGroups)
			{
				string id = data.ID;
				
				if (!spawnGroupsInThisLevel.ContainsKey(id))
				{
					continue;
				}
				
				GameObject meleePrefab = ResourceFactory.LoadResource<GameObject>(data.MeleePrefabPath);
				GameObject rangedPrefab = ResourceFactory.LoadResource<GameObject>(data.RangedPrefabPath);
				
				SpawnGroup group = new SpawnGroup(id, meleePrefab, rangedPrefab);
				m_spawnGroups.Add(id, group);
				
				int groupsToSpawn = spawnGroupsInThisLevel[id];
				int groupSizeMultiplier = 2;
				if(m_objectiveType == ObjectiveType.DefeatTheWaves)
				{
					groupSizeMultiplier = 3;
				}
				int minionsInGroup =  groupsToSpawn * groupSizeMultiplier;
				
				ResourceFactory.GetPrefabPool(null, meleePrefab, minionsInGroup, true);
				ResourceFactory.GetPrefabPool(null, rangedPrefab, minionsInGroup, true);
				
				
				Character meleeCharacter = null;
				if (group.MeleeEnemy != null)
				{
					meleeCharacter = group.MeleeEnemy.GetComponent<Character>();
					PreloadAssetsForCharacter(meleeCharacter);
				}
				
				if (group.RangedEnemy != null)
				{
					Character rangedCharacter = group.RangedEnemy.GetComponent<Character>();
					//no need to load kind of the same one again (if both are the same class)
					if (rangedCharacter != null && (meleeCharacter == null || meleeCharacter.CharacterClass != rangedCharacter.CharacterClass))
					{
						PreloadAssetsForCharacter(rangedCharacter);
					}
				}
				
			}
			
			Dictionary<string, string> parameterMap = new Dictionary<string, string>();
			parameterMap.Add("Hero", GameState.CurrentHero.ToString());
			parameterMap.Add("CurrentEnergy", GameStateUpdater.Instance.Energy.ToString());
			parameterMap.Add("MissionId", MissionManager.Instance.CurrentMissionData.Id);
			parameterMap.Add("MissionRequirementsMet", MissionTracker.Instance.SelectedMission.CurrentCharacterMeetsRequirements.ToString());
			F84Flurry.LogEventWithParameters("On"+hotspotId+"Entered", parameterMap, false);
		}
		else
		{
			Debug.LogWarning("No Mission Found");	
		}

	}
	
	/// <summary>
	/// Gets the largest group size per spawngroup, per objective, for the current mission selected
	/// </summary>
	/// <returns>
	/// Dictionary with Key = SpawnGroupId, Value = Size of SpawnGroup
	/// </returns>
	private Dictionary<string, int> FindSpawnGroupSizes()
	{
		Dictionary<string, int> spawnGroupSizes = new Dictionary<string, int>();
		
		#if OverrideSpawns
		Objective[] objectives = UnityEngine.Object.FindObjectsOfType<Objective>();
		string selectedObjectiveId = MissionManager.Instance.CurrentObjectiveData.ID;
		
		foreach(Objective objective in objectives)
		{
			if(objective.ID.ID.Equals(selectedObjectiveId))
			{
				m_objectiveType = objective.Type;
				SpawnPoint[] spawnPoints = objective.gameObject.GetComponentsInChildren<SpawnPoint>();
				foreach(SpawnPoint spawnPoint in spawnPoints)
				{
					if(spawnPoint.CharacterType == CharacterManager.CharacterType.Minion)
					{
						string id = spawnPoint.SpawnGroupId;
						int groupSize = spawnPoint.m_groupSize;
						int groupSizeExisting = -1;
						
						if(spawnGroupSizes.TryGetValue(id, out groupSizeExisting))
						{
							if(groupSize > groupSizeExisting)
							{
								spawnGroupSizes[id] = groupSize;
							}
						}
						else
						{
							spawnGroupSizes.Add(id, groupSize);
						}
					}
				}
				break;
			}
		}
		#endif
		
		return spawnGroupSizes;
	}
	
	/// <summary>
	/// Preload all the assets that the character will need
	/// This is an effort to improve IOS performance with the load spikes
	/// </summary>
	private void PreloadAssetsForCharacter(Character character)
	{
		if (character == null)
		{
			return;
		}
		
		//preload the death pooled effects
		if (character.Deaths != null)
		{
			foreach (Character.Death death in character.Deaths)
			{
				ResourceFactory.GetPrefabPool(null, death.EffectPrefab, 6, false);
			}
		}
		
		//preload the hologram death pooled effects
		if (character.HologramDeaths != null)
		{
			foreach (Character.Death hologramDeath in character.HologramDeaths)
			{
				ResourceFactory.GetPrefabPool(null, hologramDeath.EffectPrefab, 6, false);
			}
		}		
		
		//preload all of the skill attack pools
		CharacterManager.Characters characterType = character.CharacterClass;
		string key = characterType.ToString();
		CharacterDefinition characterDefinition = GameState.CharacterDefinitions[key];
		foreach (KeyValuePair<string, UpgradeableDefinition> definition in characterDefinition.SkillDefinitions)
		{
			UpgradeableDefinition upgrades = definition.Value;
			Hashtable hashTable = upgrades.DefinitionData;
			//recursively find any prefab and preload those pools
			PreloadAssetsForHashtable(hashTable);
		}
		
	}
	
	/// <summary>
	/// Given a hashtable will find any nested prefabs and preload their pooled version
	/// </summary>
	private void PreloadAssetsForHashtable(Hashtable parentHashtable)
	{
		foreach(DictionaryEntry entryPair in parentHashtable)
		{
			object hashtableValue = entryPair.Value;
			
			if(hashtableValue == null)
			{
				continue;
			}
			else if(hashtableValue is ArrayList)
			{
				ArrayList tableValueList = (ArrayList)hashtableValue;
				foreach(object entry in tableValueList)
				{
					if(entry is Hashtable)
					{
						Hashtable entryTable = (Hashtable)entry;
						if(entryTable.ContainsKey("prefab"))
						{
							string prefabName = (string)entryTable["prefab"];
							//double because json converts numbers into double
							int poolSize = 4;
							if(entryTable.ContainsKey("poolsize"))
							{
								poolSize = (int)((double)entryTable["poolsize"]);
							}
							ResourceFactory.GetPrefabPool(prefabName, null, poolSize, false);
						}
						//recursively look 
						PreloadAssetsForHashtable(entryTable);
					}
				}
			}
			else if(hashtableValue is Hashtable)
			{
				PreloadAssetsForHashtable((Hashtable)hashtableValue);
			}
		}
	}
		
	private void OnEnable()
	{
		Character.OnCharacterInitialized += OnCharacterInitialized;
	}
	
	private void OnDisable()
	{
		Character.OnCharacterInitialized -= OnCharacterInitialized;
	}
	
 	public void Update()
	{

		Vector3 direction = Vector3.zero;
		if(Input.GetKeyDown(KeyCode.W) || Input.GetKey(KeyCode.W))
		{
			direction.y = 100.0f;
		}
		else if(Input.GetKeyDown(KeyCode.S) || Input.GetKey(KeyCode.S))
		{
			direction.y = -100.0f;
		}
		if(Input.GetKeyDown(KeyCode.D) || Input.GetKey(KeyCode.D))
		{
			direction.x = 100.0f;
		}
		else if(Input.GetKeyDown(KeyCode.A) || Input.GetKey(KeyCode.A))
		{
			direction.x = -100.0f;
		}
				
		if(Instance.PlayerCharacter == null)
		{
			return;
		}
		
		direction = new Vector3(direction.x, 0f, direction.y);
        Quaternion cameraRotation = Camera.main.transform.rotation;
        direction = cameraRotation * direction;
        direction.y = 0.0f;
        direction.Normalize();
        Instance.PlayerCharacter.DesireDirection(direction);
	}
	
	public void PauseGameplay()
	{
		Debug.Log("PauseGameplay()");
		Time.timeScale = 0.0f;
		
		AudioMgr.Instance.PauseMixGroup(MixedAudioSource.ChannelType.Ambient);
		AudioMgr.Instance.MuteMixGroup(MixedAudioSource.ChannelType.VoiceOver);
		AudioMgr.Instance.MuteMixGroup(MixedAudioSource.ChannelType.SFX);
	}
	
	public void ResumeGameplay()
	{
		Debug.Log("ResumeGameplay()");
		Time.timeScale = 1.0f;
	
		AudioMgr.Instance.UnPauseMixGroup(MixedAudioSource.ChannelType.Ambient);
		AudioMgr.Instance.UnMuteMixGroup(MixedAudioSource.ChannelType.VoiceOver);
		AudioMgr.Instance.UnMuteMixGroup(MixedAudioSource.ChannelType.SFX);
	}
	
	public void SetPlayerMovementDirection(Vector3 direction)
	{
		m_playerCharacter.DesireDirection(direction);
	}
	
	public void ActivatePlayerSkill(string skillID)
	{
		m_playerCharacter.DesireAttack(skillID);
	}
	
	private void LoadFromScene()
	{
		SpawnHeroes();
	}
	
	public void StartGameplay()
	{
		if (!m_playerCharacter.AreRenderersEnabled()) 
		{
			m_playerCharacter.EnableRenderers(true);
			CancelInvoke("PlayHeroSpawnAnimation");
			PlayHeroSpawnAnimation();
		}
		
		FireGameplayStartReadyEvent();
	}
	
	private void PlayHeroSpawn()
	{
	
	}
	
	/// <summary>
	/// Actually plays the spawn animation. must enable renderers, as it allows
	/// the heroes to be off screen and still play anims
	/// </summary>
	private void PlayHeroSpawnAnimation()
	{
		m_playerCharacter.EnableRenderers(true);
		m_playerCharacter.ActivateSkill("Spawn", null);
	}
	
	private void SpawnHeroes()
	{
		SpawnPoint[] spawnPoints = FindObjectsOfType<SpawnPoint>();
		foreach(SpawnPoint spawnPoint in spawnPoints)
		{
			if(spawnPoint.AutoSpawn)
			{
				if(spawnPoint.CharacterType == CharacterManager.CharacterType.Hero ||
					spawnPoint.CharacterType == CharacterManager.CharacterType.Civilian)
				{
					spawnPoint.Spawn(false);
				}
			}
		}
        if (m_sidekickCharacter != null)
		    m_sidekickCharacter.AiController.CharacterToFollow = m_playerCharacter;
	}
	
	public Character SpawnCharacter(string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab = ResourceFactory.LoadResource<GameObject>(prefabName);
		
		GameObject characterGameObject = Instantiate(prefab) as GameObject;
		Character character = characterGameObject.GetComponent<Character>();
		
		// Force Characters to be awake
		character.IsAwake = true;
		
		return character;
				
	}
	
	private void OnCharacterInitialized(Character character)
	{
        CharacterManager.CharacterType charType = CharacterManager.GetCharacterType(character.CharacterClass);
        switch (charType) {

            case CharacterManager.CharacterType.Hero:
		
			if(character.IsPlayerControlled)
			{
				m_playerCharacter = character;
				m_playerCharacter.IsAwake = true;
				m_playerCharacter.State = new CharacterStates.MovementLockState(m_playerCharacter);

				if(OnPlayerSpawn != null)
				{
					OnPlayerSpawn(character);	
				}

				m_characterCamera.SetTarget(character.transform);
				this.TeamManager.AddCharacterToTeam(PlayerTeamName, character);
					
				m_playerCharacter.EnableRenderers(false);
				Invoke("PlayHeroSpawnAnimation", PlayerHeroSpawnAnimationDelay);
				PreloadAssetsForCharacter(m_playerCharacter);
					
				if(UnityEngine.Object.FindObjectOfType<HudPanel>() == null)
				{
						Invoke("FireGameplayManagerReadyEvent", 0.5f);
				}		
				else
				{	
				
					FireGameplayManagerReadyEvent();
					
				}
			}
			else
			{
				character.EnableRenderers(true);
				character.IsAwake = true;
				m_sidekickCharacter = character;
				this.TeamManager.AddCharacterToTeam(PlayerTeamName, character);
			}
			break;
		
		case CharacterManager.CharacterType.Minion:
			if(OnMinionSpawn != null)
			{
				OnMinionSpawn(character);
			}
			this.TeamManager.AddCharacterToTeam(EnemyTeamName, character);
			break;
			
		case CharacterManager.CharacterType.Villain:
			if(OnBossSpawn != null)
			{
				OnBossSpawn(character);
			}
			this.TeamManager.AddCharacterToTeam(EnemyTeamName, character);
			break;
		
		case CharacterManager.CharacterType.Civilian:
			this.TeamManager.AddCharacterToTeam(CivilianTeamName, character);
			character.State = new CharacterStates.MovementLockState(character);
			character.CanBeTargetedAsEnemy = false;
			character.IsInvulnerable = true;
			if(OnCivilianSpawn != null)
			{
				OnCivilianSpawn(character);
			}
			break;
		
		case CharacterManager.CharacterType.Destructible:
			this.TeamManager.AddCharacterToTeam(DestructibleTeamName, character);
			break;
            
        case CharacterManager.CharacterType.Hazard:
            this.TeamManager.AddCharacterToTeam(HazardTeamName, character);
            break;
        }
		
		if(character.IsPlayerControlled)
		{
			Debug.Log("Character is Player Controlled: " + character.CharacterClass.ToString());
		}
		
		if(character.IsPlayerControlled)
		{
			character.OnCharacterDeath += OnCharacterDeath;
		}
	}
	
	private void OnCharacterDeath(Character character)
	{
		if(character.IsPlayerControlled)
		{
			if(OnPlayerDeath != null)
			{
				OnPlayerDeath(character);
			}
			if(!TutorialManager.Instance.TutorialComplete)
			{
				Dictionary<string, string> parameterMap = new Dictionary<string, string>();
				parameterMap.Add("Index", TutorialManager.Instance.TutorialPanel.TutorialIndex.ToString());
				F84Flurry.LogEventWithParameters("On"+GameState.CurrentHero.ToString()+"TutorialDeath", parameterMap, false);
			}
		}
		else
		{
			character.OnCharacterDeath -= OnCharacterDeath;
		}
	}
	
	public void ContinueMission()
	{
		Debug.Log("GameplayManager.ContinueMission()");
		//we need to add back into the team as well
		if(m_playerCharacter.Dead)
		{
			m_playerCharacter.State = new CharacterStates.ReviveState(m_playerCharacter);
			this.TeamManager.AddCharacterToTeam(PlayerTeamName, m_playerCharacter);
		}
		else
		{
			m_playerCharacter.Health = 1.0f;
			m_playerCharacter.onHealthOrbCollected(1.0f);
		}
		
		if(m_sidekickCharacter != null)
		{
			if(m_sidekickCharacter.Dead)
			{
				m_sidekickCharacter.State = new CharacterStates.ReviveState(m_sidekickCharacter);
				this.TeamManager.AddCharacterToTeam(PlayerTeamName, m_sidekickCharacter);
				
			}
			else
			{
				m_sidekickCharacter.Health = 1.0f;	
				m_sidekickCharacter.onHealthOrbCollected(1.0f);
			}
		}
		
		if(OnGameplayContinue != null)
		{
			OnGameplayContinue(this);
		}
		
		m_continuesUsed++;
	}
	
	public void FireGameplayStartReadyEvent()
	{
		if(OnGameplayStartReady != null)
		{
			OnGameplayStartReady(this);
		}
	}
	
    private void OnDestroy()
    {
        m_instance = null;

		if(m_exploderObject != null)
		{
        	Destroy(m_exploderObject.gameObject);
        	m_exploderObject = null;
		}
    }
	
	public static string ScreenShotName(int width, int height) 
	{
    return string.Format("{0}/screenshots/screen_{1}_{2}x{3}.png",
                         Application.dataPath, 
                         System.DateTime.Now.ToString("MM-dd_HH-mm-ss"), 
                         width, height);
	}
}
