/*
 * Drives one combat character in a Unity scene: it builds stats and skills from a character
 * definition, runs a swappable state object each frame, resolves incoming damage through miss,
 * dodge, variance, critical, defense and shield steps, and tears the character down on death.
 * SpawnCharacter instantiates or pools a prefab and calls Initialize, which fills stats, calls
 * CreateSkills, resets physics and flags and clamps to the ground; Start runs Initialize only for
 * characters that still lack a definition. Update, FixedUpdate and LateUpdate forward to the
 * current State, then tick effects, move the CharacterController with a decaying velocity, rotate,
 * and cap upward speed. Animation events arrive as strings that the methods here split on '-' or
 * ',' and parse. Static and per-instance events report state, health, death, skill and trail
 * changes to listeners.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A Rigidbody is required because Awake caches it and Initialize writes its sleep velocity,
/// constraints and gravity without checking for null.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Character : MonoBehaviour
{
    public delegate void ShieldCollectHandler();
    /// <summary>
    /// Raised by OnShieldCollected after the gem count has been updated.
    /// </summary>
    public static event ShieldCollectHandler ShieldCollect;

    public delegate void CharacterStateChangedHandler(CharacterStates.CharacterState state);
    /// <summary>
    /// Raised from the State setter with the new state, which can be null, after OnExit and OnEnter
    /// have run.
    /// </summary>
    public event CharacterStateChangedHandler OnCharacterStateChanged;

    public delegate void ClampToGroundHandler(Character character);
    /// <summary>
    /// Raised at the end of ClampToGround whether or not the ground ray hit; inanimate characters
    /// return before reaching it.
    /// </summary>
    public event ClampToGroundHandler OnClampToGround;

    /// <summary>
    /// The amount is negative for damage (ApplyDamage passes -damage) and positive for healing,
    /// where IncreaseHealth passes null attack properties.
    /// </summary>
    public delegate void CharacterHealthHandler(Character character, int amount, AttackProperties atkProperties);
    public static event CharacterHealthHandler OnCharacterHealthChanged;
    /// <summary>
    /// Receives the final damage after variance, crit, defense and shields, truncated to an int; it
    /// also fires for zero damage and on the killing blow.
    /// </summary>
    public static event CharacterHealthHandler OnCharacterApplyDamage;

    public delegate void CharacterKilledBySkillHandler(Character character, Skill skillUsed);
    /// <summary>
    /// Raised only on the killing blow and only when the attack carries a non-null SkillUsed.
    /// </summary>
    public static event CharacterKilledBySkillHandler OnCharacterKilledBySkill;

    public delegate void CharacterExperienceHandler(Character character, int amount);
    /// <summary>
    /// Raised by onExperienceOrbCollected after the points are added to the character definition.
    /// </summary>
    public static event CharacterExperienceHandler OnExperienceGained;

    public delegate void ReachPathEndHandler();
    /// <summary>
    /// Raised only through FireReachPathEndEvent.
    /// </summary>
    public event ReachPathEndHandler OnReachPathEnd;

    public delegate void CharacterInitializedHandler(Character character);
    /// <summary>
    /// Raised at the end of Initialize, so listeners see finished stats, skills and a
    /// ground-clamped position.
    /// </summary>
    public static event CharacterInitializedHandler OnCharacterInitialized;

    public delegate void CharacterDeathHandler(Character character);
    /// <summary>
    /// Raised in ApplyDamage right after the death state starts; RegisterCharacterToSurroundPoint
    /// also subscribes here to free surround slots.
    /// </summary>
    public event CharacterDeathHandler OnCharacterDeath;
    /// <summary>
    /// Raised only when IsInvisible is set to true, after the layer swap.
    /// </summary>
    public event CharacterDeathHandler OnCharacterInvisible;
    /// <summary>
    /// Raised first thing in OnDeath, including for heroes and civilians that then return early.
    /// </summary>
    public static event CharacterDeathHandler CharacterDeathEvent;

    public delegate void SndDeathEffectHandler(Character character);
    /// <summary>
    /// Raised from OnDeath after any death effect prefab has been spawned.
    /// </summary>
    public static event SndDeathEffectHandler OnSndDeathEffect;

    /// <summary>
    /// One death variant: changeToDeathState picks one at random, passes AnimationName to the death
    /// state, and OnDeath later spawns EffectPrefab at EffectOffset rotated into the character's
    /// facing.
    /// </summary>
    [Serializable]
    public struct Death
    {
        public string AnimationName;
        public GameObject EffectPrefab;
        public Vector3 EffectOffset;
    }

    public delegate void SndCharacterDeathHandler(Character character);
    /// <summary>
    /// Raised in the killing-blow branch of ApplyDamage, after the death and killed-by-skill
    /// events.
    /// </summary>
    public static event SndCharacterDeathHandler OnSndCharacterDeath;

    public delegate void ActivateSkillHandler(Skill skill);
    /// <summary>
    /// Raised by both ActivateSkill overloads after the animation trigger and swipe trail, before
    /// the skill state is assigned.
    /// </summary>
    public static event ActivateSkillHandler OnActivateSkill;

    public delegate void CharacterTriggerEvent(Collider collider);
    /// <summary>
    /// Both events simply forward Unity's OnTriggerEnter and OnTriggerStay from this object's
    /// colliders.
    /// </summary>
    public event CharacterTriggerEvent OnCharacterTriggerEnter;
    public event CharacterTriggerEvent OnCharacterTriggerStay;

    public delegate void AttackedByCharacterHandler(Character attacker);
    /// <summary>
    /// Raised in ApplyDamage once the miss and dodge rolls have passed, and only when the attacker
    /// is known.
    /// </summary>
    public event AttackedByCharacterHandler OnAttackedByCharacter;

    public delegate void ExecuteAttackHandler(Character character);
    /// <summary>
    /// Raised only through FireExecuteAttackEvent.
    /// </summary>
    public event ExecuteAttackHandler OnExecuteAttack;

    public delegate void AwakeUpdateHandler(Character character);
    /// <summary>
    /// Raised on every assignment to IsAwake, even when the value does not change.
    /// </summary>
    public event AwakeUpdateHandler OnAwakeUpdate;

    public delegate void SwipeTrailUpdate(Character character, bool isActiveNow);
    /// <summary>
    /// True comes from ActivateSwipeTrail and false from EndSwipeTrail, whether or not a trail
    /// component exists.
    /// </summary>
    public event SwipeTrailUpdate OnSwipeTrailUpdate;

    public delegate void CharacterInvulnerabilityChanged(Character character);
    /// <summary>
    /// Raised on every assignment through IsInvulnerable; Awake writes the field directly for
    /// TheTwins, so no event fires there.
    /// </summary>
    public static event CharacterInvulnerabilityChanged OnCharacterInvulnerabilityChanged;

    /// <summary>
    /// ApplyDamage compares the attacker's MissRate against a uniform roll in [0, 1]; Initialize
    /// sets this value and removing a Blind effect restores it.
    /// </summary>
    public const float DefaultMissRate = 0.01f; // 1% default miss rate for characters
    public const float BlindMissRate = 0.9f; // 90% miss rate when blind
    /// <summary>
    /// Used as the Slerp factor times deltaTime: at 60 fps t is about 0.33, so each frame closes
    /// about a third of the remaining angle, and at deltaTime of 0.05 or more t reaches 1 and Slerp
    /// snaps to the target.
    /// </summary>
    private const float RotationSpeed = 20f;
    public const float GroundedYVelocity = -0.25f;
    /// <summary>
    /// LateUpdate clamps only upward Velocity.y to this value; downward speed is left alone.
    /// </summary>
    private const float MaxVelocityY = 1f;
    /// <summary>
    /// Hashes of full "Layer.State" paths; m_currentAnimStateHash starts at the idle hash.
    /// </summary>
    private static int IdleStateHash = Animator.StringToHash("Base Layer.Idle");
    private static int RunStateHash = Animator.StringToHash("Base Layer.Run");
    /// <summary>
    /// Eight points spaced 45 degrees apart around the character, built by InitSurroundPoints.
    /// </summary>
    private const int NumSurroundPoints = 8;

    [SerializeField]
    private Xft.XWeaponTrail m_swipe;

    /// <summary>
    /// Null until CreateSkills fills it; CreateSkills returns at once when this list exists, so
    /// Initialize on a pooled character keeps the skills from its first setup. Basic attacks are
    /// kept at the front.
    /// </summary>
    private List<Skill> m_skills;

    [SerializeField]
    private CharacterManager.Characters m_characterClass;

    [SerializeField]
    private List<Death> m_deaths;

    [SerializeField]
    private List<Death> m_hologramDeaths;

    /// <summary>
    /// Stays at its default (no prefab, no animation name) when no variant was picked, so OnDeath
    /// then spawns no death effect.
    /// </summary>
    private Death m_currentDeath;

    [SerializeField]
    private SkinnedMeshRenderer[] m_meshRenderersToModify;

    [SerializeField]
    private bool m_hasSpawnAnimation;

    [SerializeField]
    private bool m_isRelevantToMission;

    [SerializeField]
    private bool m_isImmuneToEnvironmentalAttacks;

    // Character properties
    private float m_health;
    /// <summary>
    /// Set equal to the starting health in Initialize; IncreaseHealth caps healing at this value.
    /// </summary>
    private float m_maxHealth;
    private float m_attack;
    private float m_defense;
    private float m_maxSpeed;
    /// <summary>
    /// Lower speed bound used by MinSpeed when not patrolling; Initialize does not overwrite it.
    /// </summary>
    private float m_minSpeed = 3f;
    /// <summary>
    /// Replaces both the min and the max speed while m_isPatrolling is true.
    /// </summary>
    private float m_patrolSpeed;
    /// <summary>
    /// Subtracted from the max speed only, including the patrol speed, before the multiplier is
    /// applied.
    /// </summary>
    private float m_reducedSpeed;
    /// <summary>
    /// Probability from 0 to 1 that this character's own attacks miss; ApplyDamage reads it from
    /// the attacker, not the target.
    /// </summary>
    private float m_missRate;
    /// <summary>
    /// Reset to 0 in Initialize and has no setter here, so ApplyDamage's dodge roll never succeeds
    /// unless the field is changed inside this class.
    /// </summary>
    private float m_dodgeRate;
    /// <summary>
    /// Starts at 10 but Initialize always overwrites it from the definition; ApplyDamage doubles
    /// damage from attackProperties.IsCriticalHit rather than reading this.
    /// </summary>
    private float m_criticalChance = 10f;
    /// <summary>
    /// Computed only on the level-based path of Initialize.
    /// </summary>
    private float m_experienceGained;

    private bool m_isPlayerControlled;
    private bool m_isSummoned;
    private bool m_rotateToDesiredRotation = true;
    private bool m_isHologram;
    private bool m_isInvulnerable;

    /// <summary>
    /// m_velocity and m_decayingVelocity are summed in FixedUpdate for CharacterController.Move;
    /// only the decaying part shrinks by 5% each physics step.
    /// </summary>
    private Vector3 m_velocity;
    private Vector3 m_decayingVelocity;
    private Transform m_transform;
    private Animator m_animator;
    private Rigidbody m_rigidbody;
    /// <summary>
    /// Target for UpdateRotation; Start resets it to identity.
    /// </summary>
    private Quaternion m_desiredRotation;

    private bool m_dead;
    private bool m_ableToSpawnOrbs = true;
    private bool m_hasLookAtTarget;
    private Vector3 m_currentLookAtTarget;
    private CharacterDefinition m_characterDefinition;
    private bool m_isStunned;
    private bool m_isInvisible;

    /// <summary>
    /// Rebuilt by CreateSkills with SkillName as key; Dictionary.Add throws if two skills share a
    /// name.
    /// </summary>
    private Dictionary<string, Skill> m_skillMap = new Dictionary<string, Skill>();//for skill activation callbacks from animation events
    private CharacterController m_characterController;
    /// <summary>
    /// Holds at most one effect per EffectType, because AddCharacterEffect replaces or rejects an
    /// effect of a type already present.
    /// </summary>
    private List<CharacterEffect> m_characterEffects = new List<CharacterEffect>();
    private int m_currentAnimStateHash = IdleStateHash;
    /// <summary>
    /// Always assigned through the State property so the old state's OnExit and the new state's
    /// OnEnter run.
    /// </summary>
    private CharacterStates.CharacterState m_state;
    private Skill m_currentSkill;
    private Vector3 m_lastDesiredDirection;
    private bool m_isMovementAllowed = true;
    private float m_speedMultiplier = 1f;

    /// <summary>
    /// Allocated in Awake and filled by InitSurroundPoints, which runs once per object.
    /// </summary>
    private List<SurroundPoint> m_surroundPoints;
    private string m_lastSkillHitBy;
    /// <summary>
    /// Tweens registered through AddTweenEffect; OnTweenComplete removes them, and OnDeath cleans
    /// up and clears whatever is left.
    /// </summary>
    private List<TweenEffect> m_tweens = new List<TweenEffect>();
    /// <summary>
    /// Default of 24 that Initialize does not reset.
    /// </summary>
    private float m_acceleration = 24f;
    private AiController m_aiController;
    /// <summary>
    /// Holds the type name of the last non-null state assigned, for inspection only.
    /// </summary>
    private string m_stateName;
    [SerializeField]
    private bool m_canBeTargetedAsEnemy = true;
    [SerializeField]
    private bool m_canHitStun = true;
    private Vector3 m_lastPositionBeforeTargetAttack;
    private bool m_isPatrolling;
    private string m_teamId;
    private bool m_isAwake;

    #region Properties
    public Death CurrentDeath { get { return m_currentDeath; } }

    public bool AbleToSpawnOrbs
    {
        get { return m_ableToSpawnOrbs; }
        set { m_ableToSpawnOrbs = value; }
    }

    public bool IsSummoned
    {
        get { return m_isSummoned; }
        set { m_isSummoned = value; }
    }

    public bool IsHologram
    {
        get { return m_isHologram; }
        set { m_isHologram = value; }
    }

    public bool IsInvulnerable
    {
        get { return m_isInvulnerable; }
        set { m_isInvulnerable = value;

            if (OnCharacterInvulnerabilityChanged != null)
            {
                OnCharacterInvulnerabilityChanged(this);
            }
        }
    }

    public bool IsImmuneToEnvironmentalAttacks
    {
        get { return m_isImmuneToEnvironmentalAttacks; }
        set{ m_isImmuneToEnvironmentalAttacks=value; }
    }

    public Vector3 LastPositionBeforeTargetAttack
    {
        get { return m_lastPositionBeforeTargetAttack; }
        set { m_lastPositionBeforeTargetAttack = value; }
    }

    public bool MovementAllowed
    {
        get { return m_isMovementAllowed; }
        set { m_isMovementAllowed = value; }
    }

    public bool IsRelevantToMission
    {
        get { return m_isRelevantToMission; }
        set { m_isRelevantToMission = value; }
    }

    public bool IsPatrolling { get { return m_isPatrolling; } set { m_isPatrolling = value; } }

    public float Health
    {
        get { return m_health; }
        set { m_health = value; }
    }

    public float MaxHealth
    {
        get { return m_maxHealth; }
        set { m_maxHealth = value; }
    }

    public float Attack
    {
        get { return m_attack; }
        set { m_attack = value; }
    }

    public float Defense
    {
        get { return m_defense; }
        set { m_defense = value; }
    }

    public bool IsStunned
    {
        get { return m_isStunned; }
        set { m_isStunned = value; }
    }

    public bool IsInvisible
    {
        get { return m_isInvisible; }
        set
        {
            m_isInvisible = value;

            // Update touch layer so that we don't try and touch the player
            string touchLayer = (value ? "InvisiblePlayer" : "Player");
            gameObject.layer = LayerMask.NameToLayer(touchLayer);

            if (m_isInvisible)
            {
                // Fire off an invisible event so anyone can listen and do something when a character becomes invisible
                if (OnCharacterInvisible != null)
                {
                    OnCharacterInvisible(this);
                }
            }
        }
    }

    public float MissRate
    {
        get { return m_missRate; }
        set { m_missRate = value; }
    }

    public float DodgeRate
    {
        get { return m_dodgeRate; }
    }

    public float CriticalChance
    {
        get { return m_criticalChance; }
        set { m_criticalChance = value; }
    }

    /// <summary>
    /// Plain ratio of current to max health, for example 30 / 120 = 0.25; every path returns this
    /// same unclamped value, and ApplyDamage clamps health to 0 at death so the ratio stops at 0
    /// there.
    /// </summary>
    public float HealthPercent
    {
        get
        {
            float percent = m_health / m_maxHealth;

            if (percent < 0f)
            {
                return percent;
            }

            return percent;
        }
    }

    public bool IsPlayerControlled { get { return m_isPlayerControlled; } }

    public bool Dead
    {
        get { return m_dead; }
        set { m_dead = value; }
    }

    public Transform Transform
    {
        get { return m_transform; }
    }

    public List<Skill> Skills
    {
        get
        {
            return m_skills;
        }
    }

    public Dictionary<string, Skill> SkillMap
    {
        get
        {
            return m_skillMap;
        }
    }

    public CharacterDefinition CharacterDefinition
    {
        get { return m_characterDefinition; }
    }

    public CharacterManager.Characters CharacterClass
    {
        get { return m_characterClass; }
    }

    public AiController AiController
    {
        get
        {
            return m_aiController;
        }
    }

    public bool RotateToDesiredRotation
    {
        get { return m_rotateToDesiredRotation; }
        set { m_rotateToDesiredRotation = value; }
    }

    public Animator Animator
    {
        get { return m_animator; }
    }

    public Vector3 Velocity
    {
        get { return m_velocity; }
        set { m_velocity = value; }
    }

    public Vector3 DecayingVelocity
    {
        get { return m_decayingVelocity; }
        set { m_decayingVelocity = value ; }
    }

    /// <summary>
    /// Example: multiplier 1, not patrolling, m_minSpeed 3 gives 3; patrolling with patrol speed
    /// 1.5 and multiplier 0.5 gives 0.75. A negative base is floored to 0 before the multiplier.
    /// </summary>
    public float MinSpeed
    {
        get { return m_speedMultiplier * Mathf.Max(0f, m_isPatrolling ? m_patrolSpeed : m_minSpeed); }
        set { m_minSpeed = value; }
    }

    /// <summary>
    /// Example: max speed 6, reduction 2, multiplier 1.5 gives (6 - 2) * 1.5 = 6; a reduction of 8
    /// floors to 0, so the result is 0 at any multiplier.
    /// </summary>
    public float MaxSpeed
    {
        get { return m_speedMultiplier * Mathf.Max(0f, (m_isPatrolling ? m_patrolSpeed : m_maxSpeed) - m_reducedSpeed); }
        set { m_maxSpeed = value; }
    }

    public float SpeedMultiplier
    {
        get { return m_speedMultiplier; }
        set { m_speedMultiplier = value; }
    }

    public float ReducedSpeed
    {
        get { return m_reducedSpeed; }
        set { m_reducedSpeed = value; }
    }

    public float Acceleration
    {
        get { return m_acceleration; }
        set { m_acceleration = value; }
    }

    public CharacterController CharacterController
    {
        get
        {
            return m_characterController;
        }
        set
        {
            m_characterController = value;
        }
    }

    public string TeamId
    {
        get
        {
            return m_teamId;
        }
        set
        {
            m_teamId = value;
        }
    }

    public Skill CurrentSkill
    {
        get { return m_currentSkill; }
        set { m_currentSkill = value; }
    }

    public Quaternion DesiredRotation
    {
        get { return m_desiredRotation; }
        set { m_desiredRotation = value; }
    }

    public Vector3 LastDesiredDirection
    {
        get { return m_lastDesiredDirection; }
        set { m_lastDesiredDirection = value; }
    }

    public List<Death> Deaths
    {
        get
        {
            return m_deaths;
        }
    }

    public List<Death> HologramDeaths
    {
        get
        {
            return m_hologramDeaths;
        }
    }

    /// <summary>
    /// Returns 0 until a definition has been assigned by Initialize.
    /// </summary>
    public float Height
    {
        get
        {
            if (m_characterDefinition != null)
            {
                return m_characterDefinition.Height;
            }
            return 0f;
        }
    }

    public bool CanBeTargetedAsEnemy
    {
        get { return m_canBeTargetedAsEnemy; }
        set { m_canBeTargetedAsEnemy = value; }
    }

    public string LastSkillHitBy
    {
        get
        {
            return m_lastSkillHitBy;
        }
    }

    public bool CanHitStun
    {
        get { return m_canHitStun; }
        set { m_canHitStun = value; }
    }

    /// <summary>
    /// While false, Update and FixedUpdate skip the state, effects and movement, and LateUpdate
    /// skips rotation and the vertical cap.
    /// </summary>
    public bool IsAwake
    {
        get
        {
            return m_isAwake;
        }
        set
        {
            m_isAwake = value;

            // Putting the character to sleep zeroes the animator's Speed float so it stops playing
            // locomotion.
            if (!m_isAwake && Animator != null)
            {
                Animator.SetFloat("Speed", 0f);
            }

            if (OnAwakeUpdate != null)
            {
                OnAwakeUpdate(this);
            }
        }
    }

    public bool IsInanimate
    {
        get
        {
            // ClampToGround returns early for every class that counts as inanimate here.
            return CharacterManager.IsDestructible(CharacterClass) || CharacterManager.IsExplodable(CharacterClass) || CharacterManager.IsEnvironmental(CharacterClass);
        }
    }

    public CharacterStates.CharacterState State
    {
        get { return m_state; }
        // The old state exits before the new one enters; assigning the same instance again runs
        // its OnExit and then its OnEnter, and the change event fires even when the new value is
        // null.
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
                m_stateName = m_state.GetType().ToString();
            }

            if (OnCharacterStateChanged != null)
            {
                OnCharacterStateChanged(m_state);
            }
        }
    }
    #endregion

    /// <summary>
    /// Creates a character of the given class, initializes it from the shared definition table and
    /// optionally wakes it and plays a random spawn skill. The pooled path reuses an object from a
    /// pool and only moves and rotates it; the instantiated path also applies its root layer to
    /// every child, except for TheTwins.
    /// </summary>
    public static Character SpawnCharacter(CharacterManager.Characters characterClass, Vector3 position, Quaternion rotation, bool shouldCalculateStatsByLevel = false, bool shouldWakeUp = false, bool playSpawnAnimation = true, bool shouldPool = false, bool isPlayerControlled = false)
    {
        GameObject characterPrefab = CharacterManager.GetCharacterPrefab(characterClass);
        GameObject characterObj = null;

        if (shouldPool)
        {
            characterObj = ResourceFactory.GetPrefabPool(null, characterPrefab, 1, true).Spawn();
            characterObj.transform.rotation = rotation;
            characterObj.transform.position = position;
        }
        else
        {
            characterObj = (GameObject)Instantiate(characterPrefab, position, rotation);
            if (characterObj.GetComponent<Character>().CharacterClass != CharacterManager.Characters.TheTwins)
            //Note: CAN NOT do this for TheTwins because it would set every object, including this script, to TheTwins' layer
            {
                characterObj.SetLayerRecursively(characterObj.layer);
            }
        }

        Character character = characterObj.GetComponent<Character>();

        // Destroy takes effect at the end of the frame, and Initialize with isPlayerControlled
        // true skips looking up the AI controller, so the component is never initialized on the
        // player.
        if (isPlayerControlled)
        {
            AiController ac = character.GetComponent<AiController>();
            if (ac != null)
            {
                Destroy(ac);
            }
        }

        // The indexer throws KeyNotFoundException if the class has no entry in
        // GameState.CharacterDefinitions.
        character.Initialize(GameState.CharacterDefinitions[CharacterManager.GetCharacterDefinitionKey(characterClass)]
                             , shouldCalculateStatsByLevel, isPlayerControlled);

        if (shouldWakeUp)
        {
            character.IsAwake = true;
        }

        if (playSpawnAnimation)
        {
            // Collects every skill name containing "Spawn" and activates one at random; the
            // integer Random.Range excludes its upper bound, so each index from 0 to Count - 1 can
            // be chosen.
            List<string> skillKeyList = character.GetSkillMapValuesOf("Spawn");

            if (skillKeyList.Count > 0)
            {
                character.ActivateSkill(skillKeyList[UnityEngine.Random.Range(0, skillKeyList.Count)]);
            }
        }

        return character;
    }

    /// <summary>
    /// Runs before Start and before SpawnCharacter's Initialize call, caching components and
    /// building surround points so Initialize and later code can use them.
    /// </summary>
    private void Awake()
    {
        m_transform = transform;

        // Falls back to an Animator on a child when the root has none; m_animator can still end up
        // null, and every use checks it.
        m_animator = GetComponent<Animator>();
        if (m_animator == null)
        {
            m_animator = GetComponentInChildren<Animator>();
        }
        m_rigidbody = GetComponent<Rigidbody>();

        m_surroundPoints = new List<SurroundPoint>();

        if (m_characterClass == CharacterManager.Characters.TheTwins)
        {
            // Set on the field directly, so OnCharacterInvulnerabilityChanged does not fire for
            // this.
            m_isInvulnerable = true;
        }

        if (m_swipe != null)
        {
            m_swipe.Deactivate();
        }

        // Default to movement state
        State = new CharacterStates.MovementState(this);

        InitSurroundPoints();
    }

    // Use this for initialization
    private void Start()
    {
        if (m_characterDefinition == null)
        {
            Initialize(CharacterManager.GetCharacterDefinition(m_characterClass), true, false);
        }

        // Destructible props are kept out of GetClosestEnemy searches by clearing their targetable
        // flag.
        if (CharacterManager.IsDestructible(CharacterClass))
        {
            CanBeTargetedAsEnemy = false;
        }

        // Until a state or controller sets DesiredRotation, UpdateRotation turns the character
        // toward the identity rotation.
        m_desiredRotation = Quaternion.identity;
    }

    /// <summary>
    /// Static events would keep this instance alive and calling back after it is disabled or
    /// pooled, so every subscription here has a matching removal in OnDisable.
    /// </summary>
    void OnEnable()
    {
        MissionManager.OnPrimaryObjectiveComplete += OnPrimaryObjectiveComplete;
        MissionManager.OnPrimaryObjectiveFail += OnPrimaryObjectiveFail;
        GameplayManager.OnGameplayContinue += OnGameplayContinue;
        HealthOrb.OnHealthCollected += OnHealthCollected;
    }

    void OnDisable()
    {
        MissionManager.OnPrimaryObjectiveComplete -= OnPrimaryObjectiveComplete;
        MissionManager.OnPrimaryObjectiveFail -= OnPrimaryObjectiveFail;
        GameplayManager.OnGameplayContinue -= OnGameplayContinue;
        HealthOrb.OnHealthCollected -= OnHealthCollected;
    }

    /// <summary>
    /// Members of the "player" team celebrate; living minions and rare minions on other teams are
    /// sent to death with achievements and item drops turned off.
    /// </summary>
    void OnPrimaryObjectiveComplete(Objective objective){
        if(TeamId == "player"){
                State = new CharacterStates.VictoryState(this);
        }else if(!Dead){
            if (CharacterManager.IsMinion(m_characterClass) || CharacterManager.IsRareMinion(m_characterClass)){
                changeToDeathState(false, false);
            }
        }
    }


    /// <summary>
    /// Villains celebrate when the player fails the primary objective.
    /// </summary>
    void OnPrimaryObjectiveFail(Objective objective){
        if(CharacterManager.IsVillain(m_characterClass)){
            State = new CharacterStates.VictoryState(this);
        }
    }

    /// <summary>
    /// Only characters in the victory state are put back into the movement state.
    /// </summary>
    void OnGameplayContinue(GameplayManager gameplayManager)
    {
        if (State.GetType() == typeof(CharacterStates.VictoryState))
        {
            State = new CharacterStates.MovementState(this);
        }
    }

    /// <summary>
    /// Health orbs collected anywhere also heal AI-controlled heroes by the same percentage.
    /// </summary>
    void OnHealthCollected(float percent)
    {
        if (CharacterManager.IsHero(CharacterClass) && !m_isPlayerControlled)
        {
            IncreaseHealth(percent);
        }
    }

    /// <summary>
    /// Sets stats, skills, physics, flags, renderers, the AI controller and the ground position,
    /// then raises OnCharacterInitialized. It can run again on a pooled object to reset it, but
    /// CreateSkills keeps the existing skill list.
    /// </summary>
    public void Initialize(CharacterDefinition characterDefinition, bool shouldCalculateStatsByLevel = false, bool isPlayerControlled = false)
    {
        m_characterDefinition = characterDefinition;
        m_isPlayerControlled = isPlayerControlled;
        m_characterClass = m_characterDefinition.CharacterClass;
        if (shouldCalculateStatsByLevel)
        {
            // This path reads SelectedMission without a null check, so it needs a selected
            // mission.
            AvailableMission selectedMission = MissionTracker.Instance.SelectedMission;
            int healthReq = selectedMission.StatRequirements.Health;
            int attackReq = selectedMission.StatRequirements.Attack;
            int defenseReq = selectedMission.StatRequirements.Defense;
            int critReq = selectedMission.StatRequirements.CriticalChance;
            // The experience level is the integer average of the four requirements, for example
            // (10 + 12 + 8 + 5) / 4 = 35 / 4 = 8.
            int xpReq = (healthReq + attackReq + defenseReq + critReq) / 4;
            m_health = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Health, healthReq);
            m_attack = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Attack, attackReq);
            m_defense = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Defense, defenseReq);
            m_criticalChance = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.CriticalHitChance, critReq);
            m_experienceGained = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.ExperienceGained, xpReq);
        }
        else
        {
            m_health = characterDefinition.getCalculatedStatValue(CharacterDefinition.StatId.Health);
            m_attack = characterDefinition.getCalculatedStatValue(CharacterDefinition.StatId.Attack);
            m_defense = characterDefinition.getCalculatedStatValue(CharacterDefinition.StatId.Defense);
            m_criticalChance = characterDefinition.getCalculatedStatValue(CharacterDefinition.StatId.CriticalHitChance);
        }

        // For heroes, the four combat stats are recomputed afterwards from their own requirements.
        // This overrides whichever branch ran above, but only when a mission is selected.
        if (CharacterManager.IsHero(CharacterClass) && MissionTracker.Instance.SelectedMission != null)
        {
            AvailableMission selectedMission = MissionTracker.Instance.SelectedMission;
            m_health = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Health, selectedMission.StatRequirements.Health);
                m_attack = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Attack, selectedMission.StatRequirements.Attack);
                m_defense = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.Defense, selectedMission.StatRequirements.Defense);
                m_criticalChance = characterDefinition.getCalculatedStatValueByLevel(CharacterDefinition.StatId.CriticalHitChance, selectedMission.StatRequirements.CriticalChance);
        }

        // Max health is taken from the starting health, so a fresh character always begins at
        // 100%.
        m_maxHealth = m_health;
        // Speed always uses the non-level stat, whichever branch ran above.
        m_maxSpeed = characterDefinition.getCalculatedStatValue(CharacterDefinition.StatId.Speed);
        m_patrolSpeed = characterDefinition.PatrolSpeed;
        m_missRate = DefaultMissRate;
        m_dodgeRate = 0f;

        // CreateSkills reads m_characterDefinition and m_isPlayerControlled, so both must be
        // assigned before this call.
        CreateSkills();

        m_rigidbody.sleepVelocity = 0f;
        m_characterController = GetComponent<CharacterController>();

        if (m_characterController != null)
        {
            m_characterController.enabled = true;
        }

        // Freezing rotation and Y position keeps physics from tipping or lifting the body;
        // horizontal movement comes from CharacterController.Move in FixedUpdate and rotation from
        // UpdateRotation.
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        rigidbody.useGravity = false;

        m_velocity = Vector3.zero;
        m_rotateToDesiredRotation = true;

        // Clearing the dead flag and re-enabling the collider lets a recycled minion take damage
        // again.
        m_dead = false;
        collider.enabled = true;

        m_isStunned = false;
        m_isInvisible = false;
        m_isSummoned = false;
        m_speedMultiplier = 1f;

        // Reset meshrenderers
        ResetMeshRenderers();

        if (!m_isPlayerControlled)
        {
            m_aiController = GetComponent<AiController>();
            if (m_aiController != null)
            {
                m_aiController.Initialize();
            }
        }

        ObjectEnablerDeathListener objectDeathListener = GetComponent<ObjectEnablerDeathListener>();
        if (objectDeathListener != null)
        {
            objectDeathListener.Initialize();
        }
    
        // The ground clamp runs before OnCharacterInitialized so listeners see the final position.
        ClampToGround();

        if (OnCharacterInitialized != null)
        {
            OnCharacterInitialized(this);
        }

        // Update swipe trail for holograms
        if (!m_isPlayerControlled && m_isHologram && m_swipe != null)
        {
            m_swipe.MyColor = Color.cyan;
        }
    }

    /// <summary>
    /// Initialize all skills based on characterDefinition
    /// </summary>
    private void CreateSkills()
    {
        if (m_skills != null)
        {
            return;
        }
        // Capacity is sized to all definitions even though only some may be created.
        m_skills = new List<Skill>(m_characterDefinition.SkillDefinitions.Count);
        m_skillMap = new Dictionary<string, Skill>();
        // Stays empty unless a player-controlled hero is on a mission whose primary objective is
        // ClearTheAreaWithSkill, in which case it names the skill that objective needs.
        string requiredSkill = string.Empty;

        if (CharacterManager.IsHero(m_characterClass) && m_isPlayerControlled && MissionTracker.Instance.SelectedMission != null && MissionTracker.Instance.SelectedMission.PrimaryObjective.Type == ObjectiveType.ClearTheAreaWithSkill)
        {
            requiredSkill = ((ClearTheAreaWithSkill)MissionManager.Instance.Mission.PrimaryObjective).RequiredSkillName;
        }

        Dictionary<string, UpgradeableDefinition> skillDefinitions = m_characterDefinition.SkillDefinitions;
        foreach (KeyValuePair<string, UpgradeableDefinition> definitionPair in skillDefinitions)
        {
            UpgradeableDefinition definition = definitionPair.Value;

            // only instantiate selected skills for the player and always instantiate all skills for the AI
            if ((definition.IsSelected && requiredSkill == string.Empty ||
                (requiredSkill != string.Empty && (definition.UpgradeType.Contains("BasicAttack") || definition.UpgradeType.Contains(requiredSkill))) ||
                (definition.UpgradeType.Contains("Spawn") || !m_isPlayerControlled ||
                    (CharacterManager.IsHero(m_characterClass) && !CharacterManager.IsRecruitable(m_characterClass) || (CharacterManager.IsHero(m_characterClass) && MissionTracker.Instance.SelectedMission == null))))) // if in free mode!
            {
                // Each skill lives on its own child object at the character's origin, named after
                // its upgrade type.
                GameObject skillObject = new GameObject("Skill" + definition.UpgradeType);
                skillObject.transform.parent = m_transform;
                skillObject.transform.localPosition = Vector3.zero;

                if (definition.UpgradeType.Contains("BasicAttack"))
                {
                    // Basic attacks go to index 0, so ActivateSkill(0) hits the most recently
                    // created basic attack and earlier ones shift back.
                    m_skills.Insert(0, skillObject.AddComponent<Skill>());
                    m_skills[0].Initialize(definition.UpgradeType, this);
                    m_skillMap.Add(m_skills[0].SkillName, m_skills[0]);

                }
                else
                {
                    Skill skill = skillObject.AddComponent<Skill>();
                    skill.Initialize(definition.UpgradeType, this);
                    m_skillMap.Add(skill.SkillName, skill);

                    m_skills.Add(skill);
                }
            }
        }
    }

    public void Update()
    {
        // Sleeping characters skip state updates and effect ticks, so effect timers are also
        // paused.
        if (!m_isAwake) { return; }
        if (State != null)
        {
            State.OnUpdate();
        }
        UpdateCharacterEffects();
    }

    public void FixedUpdate()
    {
        if (!m_isAwake) { return; }
        if (State != null)
        {
            State.OnFixedUpdate();
        }

        //apply velocity to CharacterController if present
        if (CharacterController != null && CharacterController.enabled && MovementAllowed)
        {
            // Inside FixedUpdate Unity's Time.deltaTime returns the fixed step, so this moves by
            // one physics step's worth of velocity.
            CharacterController.Move((Velocity + DecayingVelocity) * Time.deltaTime);
        }
        //reduce decaying velocity every physics frame
        //further modifiers such as wind or gravity should be applied here as well
        DecayingVelocity *= 0.95f;
    }

    public void LateUpdate()
    {
        // The state's late update and the reset of the last desired direction run even while
        // asleep, so a direction from DesireDirection lasts only until the end of the current
        // frame.
        if (State != null)
        {
            State.OnLateUpdate();
        }

        m_lastDesiredDirection = Vector3.zero;

        if (!m_isAwake) { return; }

        UpdateRotation();
        Vector3 velocity = Velocity;

        if (velocity.y > MaxVelocityY)
        {
            velocity.y = MaxVelocityY;
        }

        Velocity = velocity;
    }

    /// <summary>
    /// Iterates backwards so removing an expired effect does not skip the next one; TimeRemaining
    /// of zero or less counts as expired.
    /// </summary>
    private void UpdateCharacterEffects()
    {
        for (int i = m_characterEffects.Count - 1; i >= 0; i--)
        {
            m_characterEffects[i].Update();

            if (m_characterEffects[i].TimeRemaining <= 0)
            {
                RemoveCharacterEffect(m_characterEffects[i]);
            }
        }
    }

    /// <summary>
    /// Activates the skill at a list index, triggers its animation and trail, records it as current
    /// and switches to the state SkillStateUtil maps its name to. An index that is too high only
    /// logs; a negative one throws from the list indexer.
    /// </summary>
    public void ActivateSkill(int skillIndex, Character targetCharacter = null)
    {
        if (skillIndex >= m_skills.Count)
        {
            Debug.Log("Skill Index Out of Range!");
            return;
        }

        Skill skill = m_skills[skillIndex];
        skill.Activate(targetCharacter);
        // Subscribes once per activation; onAttackEnded removes one subscription each time the
        // skill reports its attack ended.
        skill.SkillAttackEndedEvent += onAttackEnded;

        ActivateAnimationTrigger(skill.SkillName); //animator will get skill name as trigger which will activate corresponding animation
        ActivateSwipeTrail();

        if (OnActivateSkill != null)
        {
            OnActivateSkill(skill);
        }
        m_currentSkill = skill;

        State = SkillStateUtil.SkillNameToCharacterState(this, skill.SkillName);
    }

    /// <summary>
    /// Same sequence as the index overload, looked up by skill name; an unknown name only logs and
    /// changes nothing.
    /// </summary>
    public void ActivateSkill(string skillName, Character targetCharacter = null)
    {
        if (!m_skillMap.ContainsKey(skillName))
        {
            Debug.Log("Skill by name of " + skillName + " does not exist on character" + CharacterClass + "!");
            return;
        }

        Skill skill = m_skillMap[skillName];
        skill.Activate(targetCharacter);
        skill.SkillAttackEndedEvent += onAttackEnded;

        ActivateAnimationTrigger(skill.SkillName); //animator will get skill name as trigger which will activate corresponding animation
        ActivateSwipeTrail();

        if (OnActivateSkill != null)
        {
            OnActivateSkill(skill);
        }
        m_currentSkill = skill;

        State = SkillStateUtil.SkillNameToCharacterState(this, skill.SkillName);
    }

    /// <summary>
    /// Unknown or empty IDs do nothing; a known ID deactivates that skill and clears m_currentSkill
    /// even if a different skill was current.
    /// </summary>
    public void DeactivateSkill(string skillID)
    {
        if (string.IsNullOrEmpty(skillID) || !m_skillMap.ContainsKey(skillID))
        {
            return;
        }
        Skill skill = m_skillMap[skillID];
        skill.Deactivate();
        m_currentSkill = null;
    }

    /// <summary>
    /// Returns every skill key containing the substring, using culture-sensitive IndexOf; an empty
    /// substring matches all keys and no match gives an empty list.
    /// </summary>
    public List<string> GetSkillMapValuesOf(string substring)
    {
        List<string> skillValues = new List<string>();

        foreach (KeyValuePair<string, Skill> entry in m_skillMap)
        {
            if (entry.Key.IndexOf(substring) != -1)
            {
                skillValues.Add(entry.Key);
            }
        }

        return skillValues;
    }

    /// <summary>
    /// Stops the trail, drops this handler from the skill and lets the current state react to the
    /// finished attack.
    /// </summary>
    private void onAttackEnded(Skill skill)
    {
        EndSwipeTrail();
        skill.SkillAttackEndedEvent -= onAttackEnded; // unregister from notification

        if (State != null)
        {
            State.OnReceiveSkillFinishEvent(); // notify state
        }
    }

    public void EndSwipeTrail()
    {
        if (m_swipe != null)
        {
            // The trail fades out over 0.35 seconds instead of vanishing at once.
            m_swipe.StopSmoothly(0.35f);
        }

        if (OnSwipeTrailUpdate != null)
        {
            OnSwipeTrailUpdate(this, false);
        }
    }

    public void ActivateSwipeTrail()
    {
        if (m_swipe != null)
        {
            m_swipe.Activate();
        }

        if (OnSwipeTrailUpdate != null)
        {
            OnSwipeTrailUpdate(this, true);
        }
    }

    private void UpdateRotation()
    {
        if (!m_rotateToDesiredRotation)
        {
            return;
        }

        m_transform.rotation = Quaternion.Slerp(m_transform.rotation, DesiredRotation, RotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// receives events from the animation system
    /// intended to work with animation graph & takes skill name & event argument as input 
    /// </summary>
    /// <param name="eventArgument"></param>
    public void OnAnimationEvent(string eventArgument)
    {
        string[] parts = eventArgument.Split(new char[] { '-' });

        if (m_skillMap.ContainsKey(parts[0]))
        {
            m_skillMap[parts[0]].OnAnimationEvent(parts[1]);
        }

        if (State != null)
        {
            State.OnAnimationEvent(eventArgument);
        }

    }

    /// <summary>
    /// Expects "a,b" with '.' decimals because both values are parsed with the invariant culture;
    /// the two numbers are passed straight to the camera's Shake.
    /// </summary>
    public void ScreenShake(string arguments)
    {
        string[] parts = arguments.Split(new char[] { ',' });

        GameplayManager.Instance.CharacterCamera.Shake(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Records the AI's current target position on that target, so attacks can later refer to where
    /// it stood when the attack began; player-controlled characters do nothing.
    /// </summary>
    public void OnTargetLastPosition(string eventName)
    {
        if (!m_isPlayerControlled)
        {
            AiController aiController = GetComponent<AiController>();

            if (aiController != null && aiController.TargetEnemy != null)
            {
                aiController.TargetEnemy.LastPositionBeforeTargetAttack = aiController.TargetEnemy.transform.position;
                
            }
            
        }
    }      

    /// <summary>
    /// Expects "x,y,z,m": the direction is normalized, turned into the character's facing and
    /// scaled by m, then added to the decaying velocity. Example: "0,0,1,5" on a character facing
    /// world +X adds (5, 0, 0); an all-zero direction normalizes to zero and adds nothing.
    /// </summary>
    public void ApplyDecayingVelocity(string arguments)
    {
        string[] parts = arguments.Split(new char[] { ',' });
        float x = float.Parse(parts[0], CultureInfo.InvariantCulture);
        float y = float.Parse(parts[1], CultureInfo.InvariantCulture);
        float z = float.Parse(parts[2], CultureInfo.InvariantCulture);
        float magnitude = float.Parse(parts[3], CultureInfo.InvariantCulture);

        DecayingVelocity += transform.rotation * new Vector3(x, y, z).normalized * magnitude;
    }

    /// <summary>
    /// Expects "index,duration"; the index is parsed with the current culture and must lie inside
    /// m_meshRenderersToModify. A positive duration replaces any pending reset, and the reset
    /// re-enables every listed renderer, not only this one; zero or less leaves it hidden until
    /// ResetMeshRenderers runs.
    /// </summary>
    public void HideMeshRenderer(string arguments)
    {
        string[] parts = arguments.Split(new char[] { ',' });
        int index = int.Parse(parts[0]);
        float duration = float.Parse(parts[1], CultureInfo.InvariantCulture);
        Debug.Log("HideMeshRenderer: " + index + " - " + duration);
        m_meshRenderersToModify[index].enabled = false;

        if (duration > 0f)
        {
            CancelInvoke("ResetMeshRenderers");
            Invoke("ResetMeshRenderers", duration);
        }
    }

    public void ResetMeshRenderers()
    {
        for (int i = 0; i < m_meshRenderersToModify.Length; i++)
        {
            m_meshRenderersToModify[i].enabled = true;
        }
    }

    /// <summary>
    /// Replaces rather than adds, and the vector is not normalized, so its length sets the speed,
    /// for example "0,0,3" gives 3 units per second forward before decay.
    /// </summary>
    public void SetDecayingVelocity(string arguments)
    {
        string[] parts = arguments.Split(new char[] { ',' });
        float x = float.Parse(parts[0], CultureInfo.InvariantCulture);
        float y = float.Parse(parts[1], CultureInfo.InvariantCulture);
        float z = float.Parse(parts[2], CultureInfo.InvariantCulture);

        DecayingVelocity = transform.rotation * new Vector3(x, y, z);
    }

    public void ResetAllCooldowns()
    {
        for (int i = 0, skillCount = m_skills.Count; i < skillCount; i++)
        {
            m_skills[i].ResetCooldown();
        }
    }

    /// <summary>
    /// Incoming damage passes through, in order: dead or invulnerable exit, attacker miss roll,
    /// dodge roll, plus or minus 10% variance, crit doubling, defense reduction, shield absorption
    /// and int truncation. Example: 100 base becomes 104 after variance, 208 on a crit, 208 * 100 /
    /// 130 = 160 with defense 30, then 120 if a shield blocks 40.
    /// </summary>
    public void ApplyDamage(AttackProperties attackProperties)
    {
        // Exit if dead
        if (m_dead || m_isInvulnerable)
        {
            return;
        }

        // Determine whether they missed
        if (attackProperties.Attacker != null && UnityEngine.Random.Range(0f, 1f) < attackProperties.Attacker.MissRate)
        {
            // Missed! Exit
            return;
        }

        // Exit if we dodged
        if (UnityEngine.Random.Range(0f, 1f) < DodgeRate)
        {
            return;
        }
        float varianceMax = attackProperties.Damage * 0.1f;

        // Draws a uniform offset within plus or minus 10% of the base, for example between -10 and
        // 10 for 100, and writes the result back into attackProperties.Damage.
        varianceMax = UnityEngine.Random.Range(-varianceMax, varianceMax);

        attackProperties.Damage += varianceMax;

        // Apply crit
        float damage = attackProperties.Damage;
        if (attackProperties.IsCriticalHit)
        {
            damage *= 2;
        }

        // Apply defense modifier
        damage *= (100 / (100 + m_defense));

        // Let the attacker know
        if (attackProperties.Attacker != null && OnAttackedByCharacter != null)
        {
            OnAttackedByCharacter(attackProperties.Attacker);
        }

        float damageBlocked;
        float healthRegained;

        // Only the first shield effect in m_characterEffects takes part; with none, both outputs
        // are 0.
        ProcessDamageThroughCharacterEffects(damage, out damageBlocked, out healthRegained);

        damage -= damageBlocked + healthRegained;

        // The cast truncates toward zero, so 120.9 becomes 120.
        damage = (int)damage; 

        // The "DEAL_DAMAGE" counter grows only for damage taken by non-player, non-destructible
        // characters.
        if (!m_isPlayerControlled && !CharacterManager.IsDestructible(m_characterClass))
        {
            AchievementManager.Instance.IncrementAchievementValue("DEAL_DAMAGE", (int)damage);
        }

        m_health -= (int)damage;
        if (m_health <= 0)
        {
            // Health never goes below 0, so HealthPercent reads 0 after death.
            m_health = 0;

            // Items may drop only for classes CharacterManager says can expel items.
            changeToDeathState(true, CharacterManager.CanExpelItems(CharacterClass));

            // Fire off on death event
            if (OnCharacterDeath != null)
            {
                OnCharacterDeath(this);
            }

            if (OnCharacterKilledBySkill != null && attackProperties.SkillUsed != null)
            {
                OnCharacterKilledBySkill(this, attackProperties.SkillUsed);

            }

            if (OnSndCharacterDeath != null)
            {
                OnSndCharacterDeath(this);
            }

            // A player death with a selected mission logs an analytics event named after the
            // current hero, with the hotspot, the mission, whether requirements were met and the
            // killer when known.
            if (m_isPlayerControlled && MissionTracker.Instance.SelectedMission != null)
            {
                Dictionary<string, string> keyAndValue = new Dictionary<string, string>();

                keyAndValue.Add("HotspotId", MissionTracker.Instance.SelectedMission.HotspotId);
                keyAndValue.Add("MissionId", MissionManager.Instance.CurrentMissionData.Id);
                keyAndValue.Add("MissionRequirementsMet", MissionTracker.Instance.SelectedMission.CurrentCharacterMeetsRequirements.ToString());

                if (attackProperties.Attacker != null)
                {
                    keyAndValue.Add("Killer", attackProperties.Attacker.ToString());
                }

                F84Flurry.LogEventWithParameters("On" + GameState.CurrentHero.ToString() + "Death", keyAndValue, false);
            }
        }
        else if (m_animator != null && !IsPlayerControlled && !m_isStunned && CanHitStun && attackProperties.CauseHitStun)
        {
            State = new CharacterStates.HitStunState(this);
        }

        if (OnCharacterApplyDamage != null)
        {
            OnCharacterApplyDamage(this, (int)damage, attackProperties);
        }

        // Fire off damage event
        if (OnCharacterHealthChanged != null)
        {
            OnCharacterHealthChanged(this, (int)-damage, attackProperties);
        }

    }

    /// <summary>
    /// Picks a random death variant from the hologram or normal list and enters a death state with
    /// it, using "Die" as the animation when the list is empty. Without an animator, OnDeath runs
    /// after 0.2 seconds through OnDeathAnimationCompleteNoState, which passes true for both flags.
    /// </summary>
    void changeToDeathState(bool updateDeathAchievements = true, bool canExpelItems = true)
    {
        if (m_animator != null)
        {
            List<Death> deathsList = m_isHologram ? m_hologramDeaths : m_deaths;

            if (deathsList.Count > 0)
            {
                m_currentDeath = deathsList[UnityEngine.Random.Range(0, deathsList.Count)];
                State = new CharacterStates.DeathState(this, m_currentDeath.AnimationName, updateDeathAchievements, canExpelItems);
            }
            else
            {
                State = new CharacterStates.DeathState(this, "Die", updateDeathAchievements, canExpelItems);
            }
        }
        else
        {
            // No animator, perform death right away!
            Invoke("OnDeathAnimationCompleteNoState", 0.2f);
        }
    }

    private void OnDeathAnimationComplete()
    {

    }

    private void OnDeathAnimationCompleteNoState()
    {
        OnDeath( true , true );
    }

    /// <summary>
    /// Raises CharacterDeathEvent, then returns for heroes and civilians. For everyone else it may
    /// drop items and update achievements, cleans up skills, tweens and effects, spawns the death
    /// effect and recycles minions to the pool or destroys other objects.
    /// </summary>
    public void OnDeath(bool updateAchievement= true ,bool canExpelItems = true)
    {
        if (CharacterDeathEvent != null)
        {
            CharacterDeathEvent(this);
        }

        if (CharacterManager.IsHero(m_characterClass) || CharacterManager.IsCivilian(m_characterClass))
        {
            return;
        }

        // After the return above this reduces to: not player-controlled and item drops allowed.
        if (!CharacterManager.IsCivilian(m_characterClass) && !CharacterManager.IsHero(m_characterClass) && !IsPlayerControlled && canExpelItems)
        {
            ExpelItems();
        }

        if (updateAchievement)
        {
            UpdateDeathAchievements();
        }

        // Cleanup all skills
        foreach (Skill skill in Skills)
        {
            skill.Cleanup();
        }

        foreach (TweenEffect tween in m_tweens)
        {
            // Unsubscribing first means OnTweenComplete cannot remove from m_tweens while this
            // foreach is still walking it.
            tween.TweenCompleteEvent -= OnTweenComplete;
            tween.Cleanup();
        }

        m_tweens.Clear();

        // Destroy all character effects
        for (int i = m_characterEffects.Count - 1; i >= 0; i--)
        {
            RemoveCharacterEffect(m_characterEffects[i]);
        }
        
        // Create dying effect
        if (m_currentDeath.EffectPrefab != null)
        {
            GameObject dyingEffect = ResourceFactory.InstantiateResource(m_currentDeath.EffectPrefab, true, 4);
            dyingEffect.transform.position = transform.position + transform.rotation * m_currentDeath.EffectOffset;
            dyingEffect.transform.rotation = transform.rotation;
            GameplayManager.Instance.CharacterCamera.Shake(0.25f, 0.15f);
        }

        if (OnSndDeathEffect != null)
        {
            OnSndDeathEffect(this);
        }

        // Minions go back to the pool so they can be reused through SpawnCharacter's pooled path
        // and Initialize.
        if (CharacterManager.IsMinion(m_characterClass))
        {
            ResourceFactory.RecycleGameObject(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Pairs with OnTweenComplete, which removes the tween and its subscription once it finishes.
    /// </summary>
    public void AddTweenEffect(TweenEffect tween)
    {
        tween.TweenCompleteEvent += OnTweenComplete;
        m_tweens.Add(tween);
    }

    public void OnTweenComplete(TweenEffect tween)
    {
        tween.TweenCompleteEvent -= OnTweenComplete;
        m_tweens.Remove(tween);
    }

    private void UpdateDeathAchievements()
    {
        // Update achievements
        if (!CharacterManager.IsCivilian(m_characterClass) && !CharacterManager.IsHero(m_characterClass) && !IsPlayerControlled && name == "Crate")
        {
            AchievementManager.Instance.IncrementAchievementValue("DESTROY_CRATES", 1);
        }

        // Update enemies killed achievements
        if (CharacterManager.IsMinionOfVillain(CharacterManager.Characters.SandWitch, m_characterClass))
        {
            AchievementManager.Instance.IncrementAchievementValue("DEFEAT_SANDWITCH_MINIONS", 1);
        }
        else if (CharacterManager.IsMinionOfVillain(CharacterManager.Characters.Zombi, m_characterClass))
        {
            AchievementManager.Instance.IncrementAchievementValue("DEFEAT_ZOMBI_MINIONS", 1);
        }
        else if (CharacterManager.IsMinionOfVillain(CharacterManager.Characters.LordHibiculus, m_characterClass))
        {
            AchievementManager.Instance.IncrementAchievementValue("DEFEAT_DARKGNOMES", 1);
        }
    }

    /// <summary>
    /// Clears horizontal speed but keeps the vertical part.
    /// </summary>
    public void StopXZVelocity()
    {
        Vector3 velocity = Velocity;
        velocity.x = 0f;
        velocity.z = 0f;
        
        Velocity = velocity;
    }

    /// <summary>
    /// Sets the trigger on this animator if any and on a TwinsManager on the same object if any,
    /// using Unity's bool conversion for the component.
    /// </summary>
    public void SetTrigger(string triggerName)
    {
        if (m_animator != null)
        {
            m_animator.SetTrigger(triggerName);
        }

        TwinsManager twinsManager = GetComponent<TwinsManager>();
        if (twinsManager)
        {
            twinsManager.SetTrigger(triggerName);
        }
    }

    public void ResetTrigger(string triggerName)
    {
        if (m_animator != null)
        {
            m_animator.ResetTrigger(triggerName);
        }
     
        TwinsManager twinsManager = GetComponent<TwinsManager>();
        if (twinsManager)
        {
            twinsManager.ResetTrigger(triggerName);
        }
    }

    /// <summary>
    /// A TwinsManager, when present, handles rendering instead of the child renderers.
    /// </summary>
    public void EnableRenderers(bool enable)
    {
        TwinsManager twinsManager = gameObject.GetComponent<TwinsManager>();
        if (twinsManager != null)
        {
            twinsManager.EnableRenderers(enable);
        }
        else
        {
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            for (int count = renderers.Length, i = 0; i < count; i++)
            {
                renderers[i].enabled = enable;
            }
        }
    }

    /// <summary>
    /// Without a TwinsManager only the first child renderer is checked; an object with no renderers
    /// throws at index 0.
    /// </summary>
    public bool AreRenderersEnabled()
    {
        TwinsManager twinsManager = gameObject.GetComponent<TwinsManager>();
        if (twinsManager != null)
        {
            return twinsManager.AreRenderersEnabled();
        }
        else
        {
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            return renderers[0].enabled;
        }
    }

    /// <summary>
    /// Drops nothing when there is no player or orb spawning is off; only destructible,
    /// non-explodable characters drop health orbs.
    /// </summary>
    public void ExpelItems()
    {
        // if player doesn't exist or character's expelling isn't set, don't expel items
        if (GameplayManager.Instance.PlayerCharacter == null || !m_ableToSpawnOrbs)
        {
            return;
        }

        bool dropHealthOrb = CharacterManager.IsDestructible(m_characterClass) && !CharacterManager.IsExplodable(m_characterClass);

            if (dropHealthOrb)
            {
                // The integer Random.Range excludes its upper bound, so 3, 4 or 5 orbs spawn.
                int healthOrbsCount = UnityEngine.Random.Range(3, 6);
                for (int i = 0; i < healthOrbsCount; i++)
                {
                    // Each orb starts at the character, is pushed in a random direction and is
                    // then pulled toward the player.
                    GameObject healthOrbPrefab = ResourceFactory.InstantiateResource("Collectibles/HealthOrb", true, 6);
                    healthOrbPrefab.transform.position = m_transform.position;

                    HealthOrb orbToDraw = healthOrbPrefab.GetComponent<HealthOrb>();
                    orbToDraw.Initialize();
                    if (orbToDraw != null)
                    {
                        orbToDraw.AddRandomForce();
                        orbToDraw.DrawToPlayer(GameplayManager.Instance.PlayerCharacter.gameObject);
                    }
                }

                return;
            }

         
    }

    /// <summary>
    /// Unlike SetTrigger, this sets the trigger only on this character's animator and not on a
    /// TwinsManager.
    /// </summary>
    public void ActivateAnimationTrigger(string trigger)
    {
        if (m_animator == null)
        {
            return;
        }

        m_animator.SetTrigger(trigger);
    }

    public void OnShieldCollected(int numShields)
    {
        GemTracker.Instance.updateGemCount(numShields, true, 0);
        if (ShieldCollect != null)
        {
            ShieldCollect();
        }
    }

    /// <summary>
    /// Dead characters ignore health orbs; IncreaseHealth repeats the same check.
    /// </summary>
    public void onHealthOrbCollected(float healthPercent)
    {
        if (Dead)
        {
            return;
        }
        IncreaseHealth(healthPercent);
    }

    /// <summary>
    /// Heals by a fraction of max health, always at least 1 point. Example: max 250 at 0.1 heals
    /// 25; max 5 at 0.1 gives 0.5, truncated to 0 and raised to 1.
    /// </summary>
    public void IncreaseHealth(float healthPercent)
    {
        if (Dead)
        {
            return;
        }
        int healthToIncrease = (int)(m_maxHealth * healthPercent);
        if (healthToIncrease == 0)
        {
            healthToIncrease = 1;
        }

        m_health += healthToIncrease;
        // Health is capped at max, but the event reports the requested amount: at 240 of 250, a 25
        // point heal raises health by 10 and reports 25.
        if (m_health > m_maxHealth)
        {
            m_health = m_maxHealth;
        }

        if (OnCharacterHealthChanged != null)
        {
            OnCharacterHealthChanged(this, healthToIncrease ,null);
        }
    }

    public void onExperienceOrbCollected(int experienceToIncrease)
    {
        if (Dead)
        {
            return;
        }

        // Experience is added to the character definition rather than to this object, so every
        // character sharing that definition sees the new total.
        m_characterDefinition.ExperiencePoints += experienceToIncrease;

        if (OnExperienceGained != null)
        {
            OnExperienceGained(this, experienceToIncrease);
        }
    }

    public void OnGemOrbCollected(int amountToIncrease)
    {
        GemTracker.Instance.updateGemCount(amountToIncrease, true, 0);
    }

    /// <summary>
    /// Keeps one effect per type: a new effect replaces an existing one only when its duration
    /// exceeds the existing effect's remaining time. Example: a stun with 2 s left is replaced by a
    /// 3 s stun, while a 1 s stun is dropped. attackProperties must be non-null because its
    /// Attacker is read.
    /// </summary>
    public void AddCharacterEffect(AttackProperties attackProperties, CharacterEffect.EffectType type, float duration, float effectValue, float effectInterval, Hashtable actionHashtable, string prefabPath, string shaderPath, bool doesShieldReturnHealth)
    {
        // Exit if we're invulnerable
        if (IsInvulnerable)
        {
            return;
        }

        // Loop through our current effects, and if we already have an effect, only apply (for the time being) if the duration is longer.
        // old - remove previous one, and apply this one instead
        // new - remove previous one only if new one expires later
        for (int i = m_characterEffects.Count - 1; i >= 0; i--)
        {
            if (m_characterEffects[i].CharacterEffectType == type)
            {
                //remove old effect if effect to apply expires later
                if (duration > m_characterEffects[i].TimeRemaining)
                {
                    // isBeingReplaced is passed through to the effect's Cleanup.
                    RemoveCharacterEffect(m_characterEffects[i], true);
                    break;
                }
                else
                {
                    return;
                }
            }
        }

        CharacterEffect effect = new CharacterEffect(attackProperties, attackProperties.Attacker, this, type, duration, effectValue, effectInterval,
            actionHashtable, prefabPath, shaderPath, doesShieldReturnHealth);

        m_characterEffects.Add(effect);
    }

    /// <summary>
    /// Only the first shield effect processes the hit and fills both outputs; without a shield
    /// nothing is blocked or regained.
    /// </summary>
    private void ProcessDamageThroughCharacterEffects(float damageIn, out float damageBlocked, out float healthRegained)
    {
        foreach (CharacterEffect effect in m_characterEffects)
        {
            if (effect.CharacterEffectType == CharacterEffect.EffectType.Shield)
            {
                effect.ProcessDamage(damageIn, out damageBlocked, out healthRegained);
                return;
            }
        }

        damageBlocked = 0f;
        healthRegained= 0f;
    }

    /// <summary>
    /// Reverts the stat change that belongs to the effect type, then removes the effect and cleans
    /// it up. The boosts divide by EffectValue, so an attack of 75 with a value of 1.5 returns to
    /// 50.
    /// </summary>
    private void RemoveCharacterEffect(CharacterEffect effect, bool isBeingReplaced = false)
    {
        switch (effect.CharacterEffectType)
        {
            case CharacterEffect.EffectType.BoostAttack:
                m_attack /= effect.EffectValue;
                GetComponentInChildren<EnrageEffect>().Stop();
                break;
            case CharacterEffect.EffectType.BoostDefense:
                m_defense /= effect.EffectValue;
                GetComponentInChildren<EnrageEffect>().Stop();
                break;
            case CharacterEffect.EffectType.BoostDodge:
                GetComponentInChildren<EnrageEffect>().Stop();
                break;
            case CharacterEffect.EffectType.Stun:
                m_isStunned = false;
                if (m_animator != null)
                {
                    m_animator.ResetTrigger("Stunned");
                }
                break;
            case CharacterEffect.EffectType.Blind:
                // Blind ends by restoring the default miss rate, whatever the rate was before.
                m_missRate = DefaultMissRate;
                break;
            case CharacterEffect.EffectType.Invisible:
                break;
            case CharacterEffect.EffectType.SpeedMultiplier:
                // The speed effect resets the multiplier to 1 outright rather than dividing out
                // its own value.
                m_speedMultiplier = 1;
                break;

        }

        // Removed from the list before Cleanup.
        m_characterEffects.Remove(effect);
        effect.Cleanup(isBeingReplaced);
    }

    /// <summary>
    /// Casts a ray down from 1.25 units above the character for the given distance against the
    /// Default and IgnoreCameraCuller layers, and places the character 0.1 above the hit. Example:
    /// at y = 3 over ground at y = 0 the ray hits 4.25 down and the character ends at y = 0.1;
    /// ground more than distance - 1.25 below the feet is missed and the position stays.
    /// </summary>
    public void ClampToGround(float distance = 20)
    {
        if (IsInanimate)
        {
            return;
        }

        // Each layer index becomes one bit, and OR combines the two layers into a single mask.
        LayerMask layerMask = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("IgnoreCameraCuller");
        RaycastHit hit;

        Physics.Raycast(new Ray(transform.position + Vector3.up * 1.25f, Vector3.down), out hit, distance, layerMask);

        if (hit.collider != null)
        {
            transform.position = hit.point + new Vector3(0, 0.1f, 0);
        }


        if (OnClampToGround != null)
        {
            OnClampToGround(this);
        }
    }

    /// <summary>
    /// A 360 degree cone accepts any direction, so this finds the nearest enemy overall.
    /// </summary>
    public Character GetClosestEnemy(float maxDistance = 0)
    {
        return GetClosestEnemy(transform.forward, 360f, maxDistance);
    }

    /// <summary>
    /// Enemy teams are those with a different ID that are not allied with this team. Members that
    /// are null, this object, dead, untargetable or invisible are skipped. maxDistance 0 means no
    /// limit, and maxAngle is in degrees from direction. Returns null when nothing qualifies; on
    /// equal distances the first one found is kept.
    /// </summary>
    public Character GetClosestEnemy(Vector3 direction, float maxAngle, float maxDistance = 0)
    {
        Dictionary<string, Team> teams = GameplayManager.Instance.TeamManager.Teams;

        List<Team> teamsEnemyList = new List<Team>();

        foreach (KeyValuePair<string, Team> teamKeyValue in teams)
        {
            if (teamKeyValue.Value.Id != TeamId && !teamKeyValue.Value.IsAllied(TeamId))
            {
                teamsEnemyList.Add(teamKeyValue.Value);
            }
        }

        GameObject closestEnemy = null;
        // -1 marks that no candidate has been recorded yet.
        float closestDistance = -1;
        Vector3 myPosition = transform.position;

        for (int i = 0, teamsCount = teamsEnemyList.Count; i < teamsCount; i++)
        {
            Team team = teamsEnemyList[i];
            List<Character> teamMembers = team.Members;

            for (int i2 = 0, memberCount = teamMembers.Count; i2 < memberCount; i2++)
            {
                Character teamMember = teamMembers[i2];
                if (teamMember == null || teamMember.gameObject == gameObject || teamMember.Dead || !teamMember.CanBeTargetedAsEnemy || teamMember.IsInvisible)
                    continue;

                GameObject enemy = teamMembers[i2].gameObject;
                Vector3 enemyPosition = enemy.transform.position;

                // Determine the direction to the enemy
                Vector3 directionToEnemy = enemyPosition - myPosition;
                float distance = directionToEnemy.magnitude;
                float angle = Vector3.Angle(directionToEnemy.normalized, direction);

                // Exit if the enemy is farther away than maxDistance or outside the range of maxAngle from the direction we're facing.
                if ((maxDistance != 0 && distance > maxDistance) || angle > maxAngle)
                    continue;

                if (closestDistance == -1 || distance < closestDistance)
                {
                    closestEnemy = enemy;
                    closestDistance = distance;
                }
            }
        }

        Character closestCharacter = null;
        if (closestEnemy != null)
        {
            closestCharacter = closestEnemy.GetComponent<Character>();
        }

        return closestCharacter;
    }


    /// <summary>
    /// Returns every enemy-team member in range regardless of facing; untargetable members are
    /// included unless includeNonTargetableEnemies is false, and maxDistance 0 means no limit.
    /// </summary>
    public List<Character> GetEnemiesWithinRange(float maxDistance = 0, bool includeNonTargetableEnemies = true)
    {
        Dictionary<string, Team> teams = GameplayManager.Instance.TeamManager.Teams;

        List<Team> teamsEnemyList = new List<Team>();

        foreach (KeyValuePair<string, Team> teamKeyValue in teams)
        {
            if (teamKeyValue.Value.Id != TeamId && !teamKeyValue.Value.IsAllied(TeamId))
            {
                teamsEnemyList.Add(teamKeyValue.Value);
            }
        }

        List<Character> list = new List<Character>();
        Vector3 myPosition = transform.position;

        for (int i = 0, teamsCount = teamsEnemyList.Count; i < teamsCount; i++)
        {
            Team team = teamsEnemyList[i];
            List<Character> teamMembers = team.Members;

            for (int i2 = 0, memberCount = teamMembers.Count; i2 < memberCount; i2++)
            {
                // Conditions are:
                // 1. not me
                // 2. not dead
                // 3. if includeNonTargetableEnemies is false 
                // 4. not invisible

                GameObject enemy = teamMembers[i2].gameObject;

                Character teamMember = teamMembers[i2];
                if (enemy == gameObject || teamMember.Dead || (!teamMember.CanBeTargetedAsEnemy && !includeNonTargetableEnemies) || teamMember.IsInvisible)
                    continue;

                Vector3 enemyPosition = enemy.transform.position;

                // Determine the direction to the enemy
                Vector3 directionToEnemy = enemyPosition - myPosition;
                float distance = directionToEnemy.magnitude;

                // Exit if the enemy is farther away than maxDistance.
                if (maxDistance != 0 && distance > maxDistance)
                    continue;

                list.Add(teamMember);
            }
        }

        return list;
    }

    /// <summary>
    /// Searches one named team, which may be this character's own or an allied team, skipping only
    /// this object and dead members, including invisible ones; an unknown team ID throws
    /// KeyNotFoundException.
    /// </summary>
    public List<Character> GetCharactersWithinRange(string teamID, float maxDistance = 0)
    {
        List<Character> list = new List<Character>();
        Vector3 myPosition = transform.position;

        Team team = GameplayManager.Instance.TeamManager.Teams[teamID];
        List<Character> teamMembers = team.Members;

        for (int i2 = 0, memberCount = teamMembers.Count; i2 < memberCount; i2++)
        {

            GameObject member = teamMembers[i2].gameObject;

            Character teamMember = teamMembers[i2];
            if (member == gameObject || teamMember.Dead)
                continue;

            Vector3 memberPosition = member.transform.position;

            // Determine the direction to the enemy
            Vector3 directionToEnemy = memberPosition - myPosition;
            float distance = directionToEnemy.magnitude;

            // Exit if the enemy is farther away than maxDistance.
            if (maxDistance != 0 && distance > maxDistance)
                continue;

            list.Add(teamMember);
        }

        return list;
    }

    /// <summary>
    /// The angle uses integer math, giving 0, 45, 90 and so on up to 315 degrees; each call appends
    /// another ring of points.
    /// </summary>
    public void InitSurroundPoints()
    {
        for (int i = 0; i < NumSurroundPoints; i++)
        {
            Vector3 direction = Quaternion.Euler(0, i * 360 / NumSurroundPoints, 0) * Vector3.forward;
            m_surroundPoints.Add(new SurroundPoint(direction, null));
        }
    }

    /// <summary>
    /// A point is open when no character has reserved it.
    /// </summary>
    public List<SurroundPoint> GetOpenSurroundPoints()
    {
        List<SurroundPoint> openSurroundPoints = new List<SurroundPoint>();

        for (int i = 0, numOfSurroundPoints = m_surroundPoints.Count; i < numOfSurroundPoints; i++)
        {
            SurroundPoint s = m_surroundPoints[i];
            if (s.ReservedForCharacter == null)
            {
                openSurroundPoints.Add(s);
            }
        }

        return openSurroundPoints;
    }

    /// <summary>
    /// Picks the open point whose direction has the largest dot product with the flattened input,
    /// which for unit directions is the smallest angle. Zeroing y without renormalizing scales
    /// every dot product by the same positive amount, so the choice is unchanged. Returns null when
    /// all points are reserved.
    /// </summary>
    public SurroundPoint GetClosestOpenSurroundPointToDirection(Vector3 normalizedDirection)
    {
        normalizedDirection.y = 0;

        List<SurroundPoint> openSurroundPoints = GetOpenSurroundPoints();

        int numOfOpenPoints = openSurroundPoints.Count;

        if (numOfOpenPoints == 0)
        {
            return null;
        }

        float closestAngle = -1;
        SurroundPoint closestSurroundPoint = null;

        for (int i = 0; i < numOfOpenPoints; i++)
        {
            SurroundPoint s = openSurroundPoints[i];
            float dot = Vector3.Dot(normalizedDirection, s.Direction);

            if (closestAngle == -1 || dot > closestAngle)
            {
                closestAngle = dot;
                closestSurroundPoint = s;
            }
        }

        return closestSurroundPoint;
    }

    // This function gets called when we attempt to move into a rigid body
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;

        // no rigidbody or kinematic, don't do anything
        if (body == null || body.isKinematic)
        {
            return;
        }

        Vector3 forceDir = hit.moveDirection;

        body.velocity = forceDir * Velocity.magnitude;
    }

    /// <summary>
    /// Reserves the point and subscribes to the reserving character's death so the slot is freed
    /// when it dies.
    /// </summary>
    public void RegisterCharacterToSurroundPoint(Character character, SurroundPoint surroundPoint)
    {
        surroundPoint.ReservedForCharacter = character;

        character.OnCharacterDeath += OnSurroundingCharacterDeath;
    }

    private void OnSurroundingCharacterDeath(Character character)
    {
        UnregisterCharacterFromSurroundPoint(character);
    }

    /// <summary>
    /// Returns the first point reserved by the character, or null when it holds none.
    /// </summary>
    public SurroundPoint CharacterOccupyingSurroundPoint(Character character)
    
    {
        for (int i = 0, surroundingCharacterCount = m_surroundPoints.Count; i < surroundingCharacterCount; i++)
        {
            SurroundPoint s = m_surroundPoints[i];

            if (s.ReservedForCharacter == character)
            {
                return s;
            }
        }
        return null;
    }

    /// <summary>
    /// Frees only the first point reserved by the character.
    /// </summary>
    public void UnregisterCharacterFromSurroundPoint(Character character)
    {
        for (int i = 0, surroundingCharacterCount = m_surroundPoints.Count; i < surroundingCharacterCount; i++)
        {
            SurroundPoint s = m_surroundPoints[i];

            if (s.ReservedForCharacter == character)
            {
                s.ReservedForCharacter = null;
                break;
            }
        }
    }

    /// <summary>
    /// Passing true to GetComponentsInChildren includes inactive children; disabling collisions
    /// also makes the rigidbody kinematic so physics stops moving it.
    /// </summary>
    public void EnableCollision(bool enable)
    {
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>(true);

        foreach (Collider collider in colliders)
        {
            collider.enabled = enable;
        }

        gameObject.rigidbody.isKinematic = !enable;
        gameObject.rigidbody.detectCollisions = enable;
    }

    /// <summary>
    /// Zero-length input is ignored; otherwise the state receives the normalized direction, and it
    /// is kept only until LateUpdate clears it.
    /// </summary>
    public void DesireDirection(Vector3 direction)
    {
        if (State != null && direction.magnitude > 0f)
        {
            State.OnDesireDirection(direction.normalized);
            m_lastDesiredDirection = direction.normalized;
        }
    }

    /// <summary>
    /// The attack request methods forward to the current state, which decides whether and how to
    /// act on them.
    /// </summary>
    public void DesireAttack(string attackID)
    {
        if (State != null)
        {
            State.OnDesireAttack(attackID);
        }
    }

    public void DesireAttackStartIndex(string attackID)
    {
        if (State != null)
        {
            State.OnDesireAttackStart(attackID);
        }
    }

    public void DesireAttackEndIndex(string attackID)
    {
        if (State != null)
        {
            State.OnDesireAttackEnd(attackID);
        }
    }

    public void DesireLookRotation(Quaternion lookRotation)
    {
        if (State != null)
        {
            State.OnDesireLookRotation(lookRotation);
        }
    }

    public void FireReachPathEndEvent()
    {
        if (OnReachPathEnd != null)
        {
            OnReachPathEnd();
        }
    }

    public void FireExecuteAttackEvent()
    {
        if (OnExecuteAttack != null)
        {
            OnExecuteAttack(this);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (OnCharacterTriggerEnter != null)
        {
            OnCharacterTriggerEnter(collider);
        }
    }

    void OnTriggerStay(Collider collider)
    {
        if (OnCharacterTriggerStay != null)
        {
            OnCharacterTriggerStay(collider);
        }
    }
}
