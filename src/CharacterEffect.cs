using UnityEngine;
using System.Collections;

/// <summary>
/// One timed effect on a target character; it applies itself and does its first tick in the
/// constructor, and is driven after that by Update, ProcessDamage and Cleanup.
/// </summary>
public class CharacterEffect {
    /// <summary>
    /// The different effects that can apply to a character.
    /// </summary>
    public enum EffectType {
        Blind,
        Block,
        Burning,
        Poison,
        Stun,
        BoostAttack,
        BoostDefense,
        BoostDodge,
        Shield,
        Heal,
        SpeedMultiplier,
        Invisible,
    }
    
    public delegate void CharacterEffectEvent(CharacterEffect effect, Character targetCharacter);
    
    /// <summary>
    /// Occurs when a character effect gets activated. This is NOT called for the refreshing of an active effect.
    /// </summary>
    public static event CharacterEffectEvent OnCharacterEffectActivated;
    
    /// <summary>
    /// The damage over time constants below are not read in this class; tick spacing comes from the
    /// interval passed to the constructor.
    /// </summary>
    private const float DamageOverTimeInterval = 1f;
    private const float DamageOverTimeAttack = 10f;
    private const float InvisibleFadeTime = 1f;
    private readonly Color InvisibleColor = new Color(0f, 202f/255f, 1f);
    private const float InvisibleAlpha = 0.4f;
    private const float InvisibleFade = 0.5357142f;
    
    private AttackProperties m_attackProperties;                // the attack properties of the skill that activated this effect 
    protected Character m_attackingCharacter;                   // the character that initiated this effect
    protected Character m_targetCharacter;                      // the character that this effect gets applied to
    protected EffectType m_characterEffectType;                 // the type of character effect
    protected float m_effectValue;                              // effect strength (field depends on effect type, i.e. a speed boost of 1.25x speed vs damage over time with 20 damage
    protected float m_effectInterval;                           // damage over time is interval 1 sec - this is the amount of time between damage ticks, -1 for no ticks
    protected string m_prefabPath;                              // path to the prefab that displays the effect (can be overridden by character def)
    protected string m_shaderPath;
    protected float m_timeRemaining;                            // amount of time that the effect lasts, -1 means infinite/no effect
    protected float m_timeUntilNextTick;                        // amount of time until next damage tick or something else
    protected GameObject m_effectObject;                        // game object that displays this effect on the character
    protected Hashtable m_actionHashtable;                      // the action hash table from the skill
    protected float m_damageAbsorbed;                           // amount of damage absorbed during this effect
    protected float m_shieldPercentage;                         // percentage of damage to absorb for a shield (new)
    protected bool m_doesShieldReturnHealth;                    // whether the shield returns damage as health
    
    // Invisible effect
    protected CulledObject m_invisibleEffect;
    
    /// <summary>
    /// Creates a new instance of a CharacterEffect.
    /// </summary>
    /// <param name="type">type of effect</param>
    /// <param name="duration">duration of the effect</param>
    /// <param name="effectValue">value of the effect</param>
    /// <param name="effectInterval">effect interval, useful for damage over time</param>
    /// <param name="prefabPath">path to prefab to instantiate, overrides effect prefab path if not null</param>
    public CharacterEffect(AttackProperties attackProperties, Character attackingCharacter, Character targetCharacter,
                           EffectType type, float duration, float effectValue, float effectInterval, Hashtable actionHashtable, 
                           string prefabPath, string shaderPath, bool doesShieldReturnHealth) {
        
        m_attackProperties = attackProperties;
        
        m_attackingCharacter = attackingCharacter;
        m_targetCharacter = targetCharacter;
        m_characterEffectType = type;
        m_effectValue = effectValue;
        m_timeRemaining = duration;
        m_effectInterval = effectInterval;
        m_timeUntilNextTick = effectInterval;
        m_actionHashtable = actionHashtable;
        m_prefabPath = prefabPath;
        m_shaderPath = shaderPath;
        m_doesShieldReturnHealth = doesShieldReturnHealth;
        
        // Activation runs before the first tick, so damage over time and healing apply once on
        // creation, before any time has passed.
        OnActivated();
        TickEffect();
    }
    
    public EffectType CharacterEffectType {
        get {
            return m_characterEffectType;
        }
    }
    
    public float EffectValue {
        get {
            return this.m_effectValue;
        }
    }
    
    /// <summary>
    /// Gets the time remaining on the effect. -1 means infinite.
    /// </summary>
    public float TimeRemaining {
        get {
            return m_timeRemaining;
        }
    }
    
    /// <summary>
    /// Gets or sets the game object that displays this effect.
    /// </summary>
    public GameObject EffectObject {
        get {
            return m_effectObject;
        }
        set {
            m_effectObject = value;
        }
    }
    
    /// <summary>
    /// Occurs when the effect gets activated. Applies the initial effect.
    /// </summary>
    private void OnActivated() {
        // activate the effect prefab if necessary
        if (!string.IsNullOrEmpty(m_prefabPath)) {
            // A given prefab path is instantiated and parented at the target's origin; a stun can
            // replace this reference later without recycling it.
            m_effectObject = ResourceFactory.InstantiateResource(m_prefabPath, false, 4);
            m_effectObject.transform.parent = m_targetCharacter.Transform;
            m_effectObject.transform.localPosition = Vector3.zero;
        }
        
        // activate stuff depending on the type of effect
        switch (m_characterEffectType) {
            case EffectType.BoostAttack:
                // Boosts multiply the stat, so a value of 1.25 raises attack by a quarter; nothing
                // here divides it back when the effect ends.
                m_targetCharacter.Attack *= m_effectValue;
                break;
            
            case EffectType.BoostDefense:
                m_targetCharacter.Defense *= m_effectValue;
                break;
            
            case EffectType.Stun:
                // Destructible classes never get stunned; when the target is already dead the
                // stunned flag is still set, but no animation, particles or state change happen.
                if (!CharacterManager.IsDestructible(m_targetCharacter.CharacterClass)) {
                    m_targetCharacter.IsStunned = true;   
                    
                    Debug.Log("STUNNED");
                    
                    // don't activate the effect for aoe fly by attacks
                    if (!m_targetCharacter.Dead) {
                        m_targetCharacter.ActivateAnimationTrigger("Stunned");
                        m_effectObject = ResourceFactory.InstantiateResource("Particles/DizzyStars", true, 1);
                    
                        m_effectObject.transform.parent = m_targetCharacter.Transform;
                        m_effectObject.transform.localPosition = new Vector3(0.5f, m_targetCharacter.CharacterDefinition.Height, 0.3f);
                    
                        // cancel the current skill activation of this character
                        if (m_targetCharacter.CurrentSkill != null) {
                            // The running skill is cancelled before the state switch so it cannot
                            // finish while the target is stunned.
                            m_targetCharacter.DeactivateSkill(m_targetCharacter.CurrentSkill.SkillName);
                        }
                    
                        // The stunned state takes the full effect duration, as it stands at
                        // activation.
                        m_targetCharacter.State = new CharacterStates.StunnedState(m_targetCharacter, m_timeRemaining);
                    }
                }
                break;

            case EffectType.Blind:
                m_targetCharacter.MissRate = 0.9f;
                break;
            
            case EffectType.Invisible:
                // The culled object is built on every activation; the fade-in only runs when the
                // target is not already invisible.
                if (m_shaderPath != null) {
                    Shader culledShader = ResourceFactory.LoadResource<Shader>(m_shaderPath);
                    
                    Renderer[] renderers = m_targetCharacter.GetComponentsInChildren<Renderer>();
                    if (renderers != null && renderers.Length > 0) {
                        m_invisibleEffect = new CulledObject(null, renderers, culledShader, true);
                        
                        GoTweenConfig config = new GoTweenConfig()
                            .onUpdate(delegate(AbstractGoTween thisTween) {
                                // Fade rises from 0 to InvisibleFade over InvisibleFadeTime, the
                                // tween driven by GoKit on the target character.
                                float tweenPercent = thisTween.totalElapsedTime / thisTween.totalDuration;
                                m_invisibleEffect.UpdateFloatProperty("_Fade", Mathf.Lerp(0f, InvisibleFade, tweenPercent));
                            });
                    
                        if (!m_targetCharacter.IsInvisible) {
                            Go.to(m_targetCharacter, InvisibleFadeTime, config);
                        }
                    }
                }
                
                // On a refresh of an already invisible target the fade is set straight to its
                // full value, so this branch only fires if the culled object was set above.
                if (m_targetCharacter.IsInvisible && m_invisibleEffect != null) {
                    m_invisibleEffect.UpdateFloatProperty("_Fade", InvisibleFade);
                }
                
                // The flag goes up last so the check above sees the state from before this effect.
                m_targetCharacter.IsInvisible = true;
                break;

            case EffectType.SpeedMultiplier:
                m_targetCharacter.SpeedMultiplier = m_effectValue;
                break;
        }
        
        // The event is raised only here, on activation, never on Update or refresh.
        if (OnCharacterEffectActivated != null) {
            OnCharacterEffectActivated(this, m_targetCharacter);
        }
    }
    
    /// <summary>
    /// Occurs when the effect should update.
    /// </summary>
    public virtual void Update() {
        // update the timer for this effect
        bool isInfinite = m_timeRemaining == -1f;
        if (!isInfinite) {
            m_timeRemaining -= Time.deltaTime;
        }

        // check if the effect is supposed to tick
        if (m_effectInterval > 0f) {
            
            // The tick fires once the timer is below zero and the interval is added back instead
            // of reset, so leftover time carries over; at most one tick happens per frame.
            m_timeUntilNextTick -= Time.deltaTime;
            
            if (m_timeUntilNextTick < 0f) {
                m_timeUntilNextTick += m_effectInterval;
                
                TickEffect();
            }
        }
        
        // The fade-out starts with InvisibleFadeTime left; since the formula uses 1 minus
        // remaining, it is exact only while InvisibleFadeTime is 1, e.g. 0.25 seconds left gives
        // 75% faded out.
        if (m_invisibleEffect != null && !isInfinite && m_timeRemaining <= InvisibleFadeTime) {
            float tweenPercent = (1f - m_timeRemaining) / InvisibleFadeTime;
            tweenPercent = Mathf.Clamp01(tweenPercent);
            m_invisibleEffect.UpdateFloatProperty("_Fade", Mathf.Lerp(InvisibleFade, 0f, tweenPercent));
        }

        // check if the effect has expired
        if (!isInfinite && m_timeRemaining <= 0f) {
            // OnEffectComplete does no recycling itself; removing the effect and calling Cleanup
            // is up to the caller, which may call Update again if it does not remove it.
            OnEffectComplete();
        }
    }
    
    /// <summary>
    /// Applies damage to the character that the effect is currently on.
    /// </summary>
    /// <param name="damageIn">The amount of damage being applied to the target character.</param>
    /// <param name="damageBlocked">The amount of damage blocked by this effect.</param>
    /// <param name="healthRegained">The amount of health the character should gain from this effect.</param>
    public virtual void ProcessDamage(float damageIn, out float damageBlocked, out float healthRegained) {
        // shield effect returns the damage
        if (m_characterEffectType == EffectType.Shield) {
            // The effect value is the share blocked, so a value of 0.4 on 50 incoming damage
            // blocks 20, and returns 20 as health if the shield returns health.
            damageBlocked = m_effectValue * damageIn;
            healthRegained = m_doesShieldReturnHealth ? damageBlocked : 0f;
            m_damageAbsorbed += damageBlocked;
        }
        else {
            damageBlocked = 0f;   
            healthRegained = 0f;
        }
    }
    
    /// <summary>
    /// Tick this effect for damage over time (if needed).
    /// </summary>
    private void TickEffect() {
        switch (m_characterEffectType) {
            case EffectType.Burning:
            case EffectType.Poison:
                // apply damage
                AttackProperties attackProperties = new AttackProperties(m_attackingCharacter.Attack * m_effectValue);
                attackProperties.Attacker = m_attackingCharacter;
                attackProperties.SkillUsed = m_attackProperties.SkillUsed;
                attackProperties.CauseHitStun = false;
                m_targetCharacter.ApplyDamage(attackProperties);
                break;
            
            case EffectType.Heal:
                m_targetCharacter.IncreaseHealth(m_effectValue);
                break;
            
            default:
                // Other effect types return before the event, so OnTickEffect only runs for
                // burning, poison and heal.
                return;
        }
        
        // StartCoroutine is invalid on an inactive object, so the tick event is skipped when the
        // target is disabled.
        if (m_targetCharacter.gameObject.activeInHierarchy) {
            m_targetCharacter.StartCoroutine(
                Skill.ProcessEvent("OnTickEffect", m_attackProperties.SkillUsed, m_actionHashtable, 
                                    m_targetCharacter, m_targetCharacter, m_targetCharacter.Transform, 
                                    m_targetCharacter.Transform.position, 0f));
        }
    }
    
    /// <summary>
    /// Occurs when the effect is completed, and should be cleaned up.
    /// </summary>
    protected virtual void OnEffectComplete() {
        // uncull the character
        if (m_invisibleEffect != null) {
            // Only the flag is cleared here; the shader swap is undone in Cleanup.
            m_targetCharacter.IsInvisible = false;
        }
        
        // process effect complete delegates
        m_targetCharacter.StartCoroutine(Skill.ProcessEvent("OnEffectComplete", m_attackProperties.SkillUsed, m_actionHashtable, m_targetCharacter,
                                          m_targetCharacter, m_targetCharacter.Transform, m_targetCharacter.Transform.position, m_damageAbsorbed));
        
        SfxLibrary.Instance.HandleOnEffectEnded(m_characterEffectType);
    }
    
    /// <summary>
    /// Cleans up the character effect.
    /// </summary>
    /// <param name="isBeingReplaced">Specifies whether or not this effect is being replaced during a refresh.</param>
    public virtual void Cleanup(bool isBeingReplaced) {
        // recycle the game object
        if (m_effectObject != null) {
            // Cleanup recycles the display object for both a refresh and an expiry.
            ResourceFactory.RecycleGameObject(m_effectObject);
        }
        
        // if this effect is not done because it is being refreshed or replaced
        if (m_invisibleEffect != null) {
            // When replaced, the target stays invisible and the new effect culls the restored
            // materials again.
            if (!isBeingReplaced) {
                m_targetCharacter.IsInvisible = false;
            }
            m_invisibleEffect.MakeOpaque();
        }
    }
    
}
