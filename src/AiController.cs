/*
 * Drives one Character through a swappable AiState. Unity's Update, LateUpdate and FixedUpdate are
 * passed on to the current state, and the Character's attack, skill-activation and target death or
 * invisibility events reach it through handlers registered here. States read and write the combat
 * data kept on this component, such as the target enemy, the attack timers and the attack-pattern
 * index, and change behaviour by assigning State. Skills come either from a health-banded attack
 * pattern stepped in order or from a weighted random pick among AiSkillUsages in range. Initialize
 * picks the first Guard or Patrol state, and every frame the component also wakes sleeping
 * enemy-team members within the wake-up radius.
 */
using System.Collections.Generic;

using UnityEngine;

[AddComponentMenu("Hero Command/AI/AiController")]
public class AiController : MonoBehaviour
{
    public enum FightingStyle { Melee, Ranged, Coward, SkillUser }

    private Character m_character;

    [SerializeField] private float m_minDesiredDistanceToEnemy;
    [SerializeField] private float m_maxDesiredDistanceToEnemy = 2.0f;
    [SerializeField] private FightingStyle m_fightingStyle;
    [SerializeField] private float m_aggroRadius = 9000.0f;
    [SerializeField] private float m_wakeUpRadius = 10.0f;
    [SerializeField] private float m_minAttackFrequency = 2.0f;
    [SerializeField] private float m_maxAttackFrequency = 5.0f;
    [SerializeField] private float m_firstAttackDelayModifier = 0.25f;
    [SerializeField] private AiSkillUsage[] m_aiSkillUsages;
    [SerializeField] private AttackPattern[] m_attackPatterns;
    [SerializeField] private string m_defaultMeleeAttackSkillId = "BasicAttack";
    /// <summary>
    /// Team ids whose sleeping members WakeUpEnemies checks every frame against m_wakeUpRadius.
    /// </summary>
    [SerializeField] private string[] m_enemyTeamIds = new string[] { "player", "civilian" };
    [SerializeField] private PathFollowBehavior m_pathFollowBehavior;
    [SerializeField] private float m_maxChaseDistance = 18.5f;
    [SerializeField] private bool m_attemptSurround = true;
    [SerializeField] private bool m_hasHealSkill = false;

    [SerializeField] private Character m_characterToFollow;
    [SerializeField] private float m_maxFollowDistance = 5.0f;
    
    /// <summary>
    /// Seconds until the chase state next tries an attack; ChaseEnemyState counts it down, and both
    /// RollNextAttack and the pattern-index setter refill it.
    /// </summary>
    private float m_timeUntilDesireAttack;
    /// <summary>
    /// Index into the entries of the pattern chosen by current health, so the same index is applied
    /// to a different entry list once health moves into another band.
    /// </summary>
    private int m_currentAttackPatternIndex;
    /// <summary>
    /// Cooldown before the current pattern entry may fire; Update counts it down to zero.
    /// </summary>
    private float m_timeUntilNextAttackPatternAdvance;
    /// <summary>
    /// Set by the first skill activation and cleared by Initialize; until it is set, RollNextAttack
    /// shortens the attack delay.
    /// </summary>
    private bool m_hasThrownFirstAttack;

    private AiStates.AiState m_state;
    private Character m_targetEnemy;
    private NavMeshAgent m_navMeshAgent;
    private Vector3 m_originPosition;
    /// <summary>
    /// Anchor that ChaseEnemyState measures the target against when a patrol path exists;
    /// OriginPosition plays that role otherwise.
    /// </summary>
    private Vector3 m_lastPatrolPosition;
    private string m_stateName; // Used for debugging in editor.

	#region properties
	public Vector3 LastPatrolPosition
	{
	    get { return m_lastPatrolPosition; }
	    set { m_lastPatrolPosition = value; }
	}

    /// <summary>
    /// Returns the first pattern in array order whose inclusive MinHealth to MaxHealth band
    /// contains HealthPercent, so earlier entries win where bands overlap; null when no band
    /// matches, which is what HasAttackPattern tests.
    /// </summary>
    public AttackPattern CurrentAttackPattern
    {
        get
        {
            int attackPatternsCount = m_attackPatterns.Length;
            for (int i = 0; i < attackPatternsCount; ++i)
            {
                var attackPattern = m_attackPatterns[i];
                if (Character.HealthPercent >= attackPattern.MinHealth &&
                    Character.HealthPercent <= attackPattern.MaxHealth)
                {
                    return attackPattern;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// False with no leader; otherwise true while the 3D distance to the leader is at most
    /// MaxFollowDistance, so a bot exactly at the limit still counts as in range.
    /// </summary>
    public bool IsWithinRangeOfLeader
    {
        get
        {
            if (CharacterToFollow == null)
            {
                return false;
            }

            Vector3 leaderPosition = CharacterToFollow.Transform.position;
            Vector3 botPosition = transform.position;

            if ((leaderPosition - botPosition).magnitude > MaxFollowDistance)
            {
                return false;
            }

            return true;
        }
    }

    public float TimeUntilNextAttackPatternAdvance
    {
        get { return m_timeUntilNextAttackPatternAdvance; }
    }

    /// <summary>
    /// Reading this getter can change pattern state. It returns true only when the cooldown is zero
    /// and the entry's skill is available with room for more minions. An unavailable skill zeroes
    /// the cooldown so the check repeats as soon as the chase timer allows. A full minion count
    /// steps the index, which loads the next entry's wait into TimeUntilDesireAttack, then zeroes
    /// the cooldown.
    /// </summary>
    public bool IsReadyForNextAttackInPattern
    {
        get
        {
            string skillId = CurrentAttackPatternEntries[CurrentAttackPatternIndex].SkillID;
            if (m_timeUntilNextAttackPatternAdvance <= 0.0f)
            {
                Skill skill = m_character.SkillMap[skillId];

                if (skill.IsAvailable)
                {
                    // This logic is part of our monster hack - if a skill has a max number of summoned minions and that number of minions
                    // is already spawned, increment to the next skill advance time in the AI's attack pattern and return false
                    if (skill.MaxSummonedMinionCount > 0 && skill.SummonedMinions.Count >= skill.MaxSummonedMinionCount)
                    {
                        ++CurrentAttackPatternIndex;
                        m_timeUntilNextAttackPatternAdvance = 0.0f;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    // Force a quick attack skill.
                    m_timeUntilNextAttackPatternAdvance = 0.0f;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// The setter wraps only past the upper end: with three entries, assigning 3 gives 0. It then
    /// loads the new entry's MinTimeBeforeAbleToUse into both the cooldown and
    /// TimeUntilDesireAttack, replacing any delay set just before.
    /// </summary>
    public int CurrentAttackPatternIndex
    {
        get
        {
            return m_currentAttackPatternIndex;
        }
        set
        {
            m_currentAttackPatternIndex = value;

            if (m_currentAttackPatternIndex > CurrentAttackPatternEntries.Length-1)
            {
                m_currentAttackPatternIndex = 0;
            }

            m_timeUntilNextAttackPatternAdvance = CurrentAttackPatternEntries[m_currentAttackPatternIndex].MinTimeBeforeAbleToUse;
            TimeUntilDesireAttack = m_timeUntilNextAttackPatternAdvance;
        }
    }

    public bool HasAttackPattern
    {
        get { return CurrentAttackPattern != null; }
    }

    /// <summary>
    /// Dereferences CurrentAttackPattern, so callers check HasAttackPattern first.
    /// </summary>
    public AttackPatternEntry[] CurrentAttackPatternEntries
    {
        get { return CurrentAttackPattern.AttackPatternEntries; }
    }

    public NavMeshAgent NavMeshAgent
    {
        get { return m_navMeshAgent; }
    }

    public AiSkillUsage[] AiSkillUsages { get { return m_aiSkillUsages; } set { m_aiSkillUsages = value; } }

    public float TimeUntilDesireAttack
    {
        get { return m_timeUntilDesireAttack; }
        set { m_timeUntilDesireAttack = value; }
    }

    public float FirstAttackDelayModifier
    {
        get { return m_firstAttackDelayModifier; }
        set { m_firstAttackDelayModifier = value; }
    }

    public bool HasThrownFirstAttack { get { return m_hasThrownFirstAttack; } }

    public float MaximumChaseDistance { get { return m_maxChaseDistance; } set { m_maxChaseDistance = value; } }

    public Vector3 OriginPosition { get { return m_originPosition; } set { m_originPosition = value; } }

    public float MinAttackFrequency { get { return m_minAttackFrequency; } set { m_minAttackFrequency = value; } }

    public float MaxAttackFrequency { get { return m_maxAttackFrequency; } set { m_maxAttackFrequency = value; } }

    public string DefaultMeleeAttackSkillId { get { return m_defaultMeleeAttackSkillId; } set { m_defaultMeleeAttackSkillId = value; } }

    public float MinDesiredDistanceToEnemy { get { return m_minDesiredDistanceToEnemy; } set { m_minDesiredDistanceToEnemy = value; } }
    public float MaxDesiredDistanceToEnemy { get { return m_maxDesiredDistanceToEnemy; } set { m_maxDesiredDistanceToEnemy = value; } }

    public FightingStyle AiFightingStyle { get { return m_fightingStyle; } set { m_fightingStyle = value; } }

    public float WakeUpRadius { get { return m_wakeUpRadius; } set { m_wakeUpRadius = value; } }
    public float AggroRadius { get { return m_aggroRadius; } set { m_aggroRadius = value; } }

    public Character Character { get { return m_character; } }

    /// <summary>
    /// Moves the death and invisibility subscriptions from the old target to the new one, both
    /// ending in OnTargetCharacterDeath; unsubscribing first means reassigning the same character
    /// leaves one subscription, not two.
    /// </summary>
    public Character TargetEnemy
    {
        get { return m_targetEnemy; }
        set
        {
            if (m_targetEnemy != null)
            {
                m_targetEnemy.OnCharacterDeath -= OnTargetCharacterDeath;
                m_targetEnemy.OnCharacterInvisible -= OnTargetCharacterDeath;
            }

            m_targetEnemy = value;

            if (m_targetEnemy != null)
            {
                m_targetEnemy.OnCharacterDeath += OnTargetCharacterDeath;
                m_targetEnemy.OnCharacterInvisible += OnTargetCharacterDeath;
            }
        }
    }

    /// <summary>
    /// The old state's OnExit runs before the field changes and the new state's OnEnter after, so
    /// an entering state already sees itself as current.
    /// </summary>
    public AiStates.AiState State
    {
        get { return m_state; }
        set
        {
            if (m_state != null)
            {
                m_state.OnExit();
            }

            m_state = value;

            if (m_state != null)
            {
                m_state.OnEnter();

                m_stateName = m_state.GetType().Name;
            }
        }
    }

    public PathFollowBehavior PathFollowBehavior { get { return m_pathFollowBehavior; } set { m_pathFollowBehavior = value; } }

    public bool AttemptSurround { get { return m_attemptSurround; } set { m_attemptSurround = value; } }

    /// <summary>
    /// Assigning a leader switches straight to FollowPlayerState; assigning null leaves the current
    /// state running.
    /// </summary>
    public Character CharacterToFollow
    {
        get { return m_characterToFollow; }
        set
        {
            m_characterToFollow = value;

            if (m_characterToFollow != null)
            {
                State = new AiStates.FollowPlayerState(this);
            }
        }
    }

    public float MaxFollowDistance { get { return m_maxFollowDistance; } }
    #endregion

    /// <summary>
    /// Fetched here because OnEnable, which Unity calls after Awake, already subscribes through the
    /// Character property.
    /// </summary>
    private void Awake()
    {
        m_character = gameObject.GetComponent<Character>();
    }

	/// <summary>
	/// When a pattern matches the starting health, index 0 loads the first entry's wait into both
	/// timers before any attack.
	/// </summary>
	void Start ()
    {
		m_character.OnAttackedByCharacter += OnAttackedByCharacter;

        if (HasAttackPattern)
        {
            CurrentAttackPatternIndex = 0;
        }		
	}

    /// <summary>
    /// Records the current position as the origin ChaseEnemyState leashes to; PathFollowBehavior
    /// must be assigned first, since its PointPath is read directly.
    /// </summary>
    public void Initialize()
    {
        m_hasThrownFirstAttack = false;
        m_originPosition = transform.position;

        if (PathFollowBehavior.PointPath == null)
        {
            State = new AiStates.GuardState(this);
        }
        else
        {
            State = new AiStates.PatrolState(this);
        }
    }

    private void OnEnable()
    {
        Character.OnActivateSkill += OnActivateSkill;
    }

    private void OnDisable()
    {
        Character.OnActivateSkill -= OnActivateSkill;
    }

    /// <summary>
    /// The state runs before the cooldown ticks; the clamp keeps TimeUntilNextAttackPatternAdvance
    /// from reporting a negative remainder when it is copied into TimeUntilDesireAttack.
    /// </summary>
    void Update()
    {
        if (m_state != null)
        {
            m_state.OnUpdate();
        }

        if (m_timeUntilNextAttackPatternAdvance > 0.0f)
        {
            m_timeUntilNextAttackPatternAdvance -= Time.deltaTime;
            if (m_timeUntilNextAttackPatternAdvance <= 0.0f)
            {
                m_timeUntilNextAttackPatternAdvance = 0.0f;
            }
        }

        WakeUpEnemies();
    }

    /// <summary>
    /// Searches characters on team "enemy" within MaxRange. A candidate is kept only if it is both
    /// nearer and lower on health than the current pick, starting from self at full health, so list
    /// order matters: with A (2 units, 50%) then B (1 unit, 30%), A is taken, then B. With nobody
    /// below 100% the target stays the caster.
    /// </summary>
    public void ProcessHealSkill(AiSkillUsage skillUsage)
    {
        List<Character> friendlyCharacters = m_character.GetCharactersWithinRange("enemy", skillUsage.MaxRange);

        Vector3 cachedPos = m_character.Transform.position;
        Character healTarget = m_character;
        float sqrMag = float.MaxValue;
        float lowHealth = 1.0f;
        foreach (var character in friendlyCharacters)
        {
            var sqrLen = Vector3.SqrMagnitude(character.Transform.position - cachedPos);
            if (sqrLen < sqrMag && character.HealthPercent < lowHealth)
            {
                sqrMag = sqrLen;
                healTarget = character;
                lowHealth = character.HealthPercent;
            }
        }

        // TargetEnemy holds the heal target only for the DesireAttack call; restoring it moves the
        // subscriptions back to the previous target.
        var prevTarget = TargetEnemy;
        TargetEnemy = healTarget;

        m_character.DesireAttack(skillUsage.SkillID);

        TargetEnemy = prevTarget;
    }

    private void LateUpdate()
    {
        if (m_state != null)
        {
            m_state.OnLateUpdate();
        }
    }

    /// <summary>
    /// Only fixed-step state logic waits for the character to wake; Update and LateUpdate still run
    /// the state.
    /// </summary>
    private void FixedUpdate()
    {
		if (!m_character.IsAwake) {
			return;
		}

        if (m_state != null)
        {
            m_state.OnFixedUpdate();
        }
    }

    private void OnAttackedByCharacter(Character character)
    {
        if (State != null)
        {
            State.OnAttackedByCharacter(character);
        }
    }

    /// <summary>
    /// Called by AiSeparation with the displacement already applied this frame.
    /// </summary>
    public void OnSeparation(Vector3 separationVector)
    {
        State.OnSeparation(separationVector);
    }

    /// <summary>
    /// Uses full 3D distance; awake characters are skipped, and nothing here puts one back to
    /// sleep.
    /// </summary>
    public void WakeUpEnemies()
    {
	
        for(int teamIdx = 0, teamIdsCount = m_enemyTeamIds.Length; teamIdx < teamIdsCount; teamIdx++)
        {
            List<Character> enemies = GameplayManager.Instance.TeamManager.GetTeamMembers(m_enemyTeamIds[teamIdx]);
            for (int enemyIdx = 0, enemiesCount = enemies.Count; enemyIdx < enemiesCount; enemyIdx++)
            {
	  
                Character enemyCharacter = enemies[enemyIdx];
                if (enemyCharacter.IsAwake)
                {
                    continue;
                }

                Vector3 vec2Enemy = enemyCharacter.transform.position - transform.position;
                float distanceToEnemy = vec2Enemy.magnitude;
                if (distanceToEnemy <= m_wakeUpRadius)
                {
                    enemyCharacter.IsAwake = true;
                }
            }
        }
    }

    /// <summary>
    /// First usage in array order whose SkillID matches the current entry; null when none does.
    /// </summary>
    public AiSkillUsage GetNextSkillInPattern()
    {
        string skillId = CurrentAttackPatternEntries[CurrentAttackPatternIndex].SkillID;
        foreach (AiSkillUsage entry in m_aiSkillUsages)
        {
            if (entry.SkillID.Equals(skillId))
            {
                return entry;
            }
        }

        return null;
    }

    /// <summary>
    /// Needs a TargetEnemy. Keeps available usages whose inclusive range holds the 3D distance,
    /// then picks by weight: with chances 1 and 3 the sum is 4, and a roll of 2.5 passes the first
    /// (2.5 &gt; 1), drops to 1.5 and lands on the second. With nothing valid the sum is 0 and the
    /// default melee usage is returned, built with only SkillID if it is not configured.
    /// </summary>
    public AiSkillUsage GetRandomSkillForTargetEnemy()
    {
        List<AiSkillUsage> validAiSkillUsages = new List<AiSkillUsage>();

        Character targetEnemy = TargetEnemy;
        Vector3 vec2Enemy = TargetEnemy.transform.position - transform.position;
        float distanceToEnemy = vec2Enemy.magnitude;

        // Find all AI skills that fall within the distance range of the target enemy
        int aiSkillUsagesCount = AiSkillUsages.Length;
        for (int i = 0; i < aiSkillUsagesCount; ++i)
        {
            AiSkillUsage aiSkillUsage = AiSkillUsages[i];
            if (distanceToEnemy >= aiSkillUsage.MinRange && distanceToEnemy <= aiSkillUsage.MaxRange)
            {
                if (m_character.SkillMap[aiSkillUsage.SkillID].IsAvailable)
                {
                    validAiSkillUsages.Add(aiSkillUsage);
                }
            }
        }

        // Get the sum of all the chances.
        float sum = 0.0f;
        int validAiSkillUsagesCount = validAiSkillUsages.Count;
        for (int i = 0; i < validAiSkillUsagesCount; ++i)
        {
            AiSkillUsage aiSkillUsage = validAiSkillUsages[i];
            sum += aiSkillUsage.Chance;
        }

        // Find the one that we're going to run.
        AiSkillUsage aiSkillUseToRun = null;
        float randomNumber = UnityEngine.Random.Range(0.0f, sum);
        for (int i = 0; i < validAiSkillUsagesCount; ++i)
        {
            AiSkillUsage aiSkillUsage = validAiSkillUsages[i];
            if (randomNumber <= aiSkillUsage.Chance)
            {
                aiSkillUseToRun = aiSkillUsage;
                break;
            }
            else
            {
                randomNumber -= aiSkillUsage.Chance;
            }
        }

        if (aiSkillUseToRun == null)
        {
            AiSkillUsage aiSkillUsage = GetAiSkillUsageById(DefaultMeleeAttackSkillId);
            if (aiSkillUsage == null)
            {
                aiSkillUsage = new AiSkillUsage();
                aiSkillUsage.SkillID = DefaultMeleeAttackSkillId;
            }
            return aiSkillUsage;
        }
        else
        {
            return aiSkillUseToRun;
        }
    }

    /// <summary>
    /// String == in C# compares by value; the first match is returned.
    /// </summary>
    public AiSkillUsage GetAiSkillUsageById(string id)
    {
        int aiSkillUsagesCount = m_aiSkillUsages.Length;
        for (int i = 0; i < aiSkillUsagesCount; ++i)
        {
            AiSkillUsage aiSkillUsage = m_aiSkillUsages[i];
            if (aiSkillUsage.SkillID == id)
            {
                return aiSkillUsage;
            }
        }

        return null;
    }

    /// <summary>
    /// Any activation of this character's skills marks the first attack as thrown.
    /// </summary>
    private void OnActivateSkill(Skill skill)
    {
        if (!HasThrownFirstAttack)
        {
            OnFirstAttack();
        }
    }

    private void OnFirstAttack()
    {
        m_hasThrownFirstAttack = true;
    }

    public void TargetClosestEnemy()
    {
        TargetEnemy = Character.GetClosestEnemy(0.0f);
    }

    /// <summary>
    /// Also raised when the target turns invisible; the argument is not checked, and the state
    /// decides what follows.
    /// </summary>
    public void OnTargetCharacterDeath(Character character)
    {
        if (m_state != null)
        {
            m_state.OnTargetEnemyDeath();
        }
    }
}
