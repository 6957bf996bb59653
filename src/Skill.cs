/*
 * Runs one character ability whose behaviour comes from a definition made of nested Hashtables.
 * Initialize reads the cooldown, and Activate starts the recharge timer and runs the definition's
 * "OnActivate" event. ProcessEvent turns an event into per-iteration random variables and starts
 * one delayed ProcessEventAction coroutine per typed action. Each action is sent by its "type"
 * string to a spawner for hitboxes, projectiles, rays, vortices, prefabs, summons and similar.
 * Rays and summoned minions are recorded on the instance, so Cleanup can recycle the rays, unhook
 * the minions and reschedule a pending recharge. Static and instance events report activation,
 * availability and the end of an attack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill : MonoBehaviour
{
    /// <summary>
    /// Action "duration" values are divided by this rate, so they are counted in frames. For
    /// example, a duration of 30 gives a 0.5 second lifetime.
    /// </summary>
    public const float AnimationFrameRate = 60.0f;
    
    public delegate void SkillActivated(Skill skill, float rechargeTime);
    public delegate void SkillAttackEnded(Skill skill);
    public delegate void SkillAvailable(Skill skill);
    
    /// <summary>
    /// This event is static, so one subscription hears activations of every Skill instance; the two
    /// events below are raised per instance.
    /// </summary>
    public static event SkillActivated SkillActivatedEvent;
    public event SkillAvailable SkillAvailableEvent;
    public event SkillAttackEnded SkillAttackEndedEvent;

	/// <summary>
	/// Filled by Initialize; it is also the key used to find this skill's definition on the
	/// controlling character.
	/// </summary>
	protected string m_skillName = string.Empty;
	protected Character m_controllingCharacter = null;
	/// <summary>
	/// Set on each Activate and may be null; actions use it as the target unless they fall back to
	/// the attacker.
	/// </summary>
	protected Character m_targetCharacter = null;
    protected UpgradeableDefinition m_skillDefinition = null;
    /// <summary>
    /// Holds only effects registered through AddManagedSkillEffect, which in this class are only
    /// ray effects.
    /// </summary>
    protected List<SkillEffect> m_skillEffects = new List<SkillEffect>();
    /// <summary>
    /// Cleared by Activate and set again by OnSkillAvailable, either on the recharge Invoke or
    /// through ResetCooldown.
    /// </summary>
    private bool m_isAvailable = true;
    private float m_rechargeTime = 0f;
    /// <summary>
    /// Absolute Time.time at which the current recharge ends. Cleanup uses it to reschedule only
    /// the time that remains.
    /// </summary>
    private float m_availableTime = 0f;
    /// <summary>
    /// The target's position captured at activation and passed to projectiles. It keeps its
    /// previous value when Activate gets a null target.
    /// </summary>
    private Vector3 m_activateTargetPosition = Vector3.zero;
    /// <summary>
    /// Zero means no cap. The Summon action overwrites it each time it runs.
    /// </summary>
    private int m_maxSummonedMinionCount = 0;
    private List<Character> m_summonedMinions = new List<Character>();
    
    /// <summary>
    /// Maps a CharacterEffect action's "attribute" string to an effect type. The lookup uses the
    /// indexer, so an attribute not listed here throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<string, CharacterEffect.EffectType> StringToEffectMap = new Dictionary<string, CharacterEffect.EffectType>() 
    {
        { "blind", CharacterEffect.EffectType.Blind },
        { "block", CharacterEffect.EffectType.Block },
        { "burning", CharacterEffect.EffectType.Burning },
        { "poison", CharacterEffect.EffectType.Poison },
        { "stun", CharacterEffect.EffectType.Stun },
        { "attack", CharacterEffect.EffectType.BoostAttack },
        { "defense", CharacterEffect.EffectType.BoostDefense },
        { "dodge", CharacterEffect.EffectType.BoostDodge },
        { "shield", CharacterEffect.EffectType.Shield },
        { "heal", CharacterEffect.EffectType.Heal },
        { "speed", CharacterEffect.EffectType.SpeedMultiplier },
        { "invisible", CharacterEffect.EffectType.Invisible },
    };
			
    public string SkillName
    {
        get
        {
            return m_skillName;
        }
    }
    
    /// <summary>
    /// Combines the recharge flag with the minion cap. For example, with a cap of 4 and 4 live
    /// minions the skill reports unavailable even after its cooldown. Activate itself tests only
    /// m_isAvailable, so it enforces just the recharge.
    /// </summary>
    public bool IsAvailable
    {
        get
        {   
            // The cap applies only when it is positive; a count of 0 is treated as having no
            // limit.
            if (m_maxSummonedMinionCount > 0 && m_summonedMinions.Count >= m_maxSummonedMinionCount)
            {
                return false;
            }
            return m_isAvailable;
        }
    }
    
    /// <summary>
    /// Returns the live list, not a copy. ProcessSummonAction adds to it through this property, and
    /// OnSummonedMinionDeath and Cleanup remove from it.
    /// </summary>
    public List<Character> SummonedMinions
    {
        get
        {
            return m_summonedMinions;
        }
    }
    
    public int MaxSummonedMinionCount
    {
        get
        {
            return m_maxSummonedMinionCount;
        }
        set
        {
            m_maxSummonedMinionCount = value;
        }
    }
    
    public UpgradeableDefinition SkillDefinition
    {
        get
        {
            return m_skillDefinition;
        }
    }
    
    /// <summary>
    /// Must run before Activate or any event is processed, because those read m_skillDefinition.
    /// The controlling character's definition must contain a skill with this name.
    /// </summary>
    public void Initialize(string skillName, Character controllingCharacter)
    {
        m_skillName = skillName;
        m_controllingCharacter = controllingCharacter;
        m_skillDefinition = m_controllingCharacter.CharacterDefinition.getSkillByName(m_skillName);
        // The definition's level is passed as the default value, so a definition with no
        // "cooldown" key recharges for Level seconds. Event variables are null here, so a
        // string-valued cooldown also falls back to that default.
        m_rechargeTime = GetActionFloatValue(m_skillDefinition.DefinitionData, null, "cooldown", m_skillDefinition.Level);
    }

    /// <summary>
    /// Calls made while recharging are ignored. On success it starts the recharge, runs
    /// "OnActivate" from the caster's current position and raises SkillActivatedEvent.
    /// </summary>
    public void Activate(Character targetCharacter)
    {
        if (m_isAvailable == false)
        {
            return;
        }
        
        m_isAvailable = false;
        // For example, activating at Time.time 10 with a 3 second recharge stores 13. Cleanup
        // later uses this value to work out the time left.
        m_availableTime = Time.time + m_rechargeTime;
        m_targetCharacter = targetCharacter;
        // A null target is allowed. In that case the stored target position is not refreshed.
        if (m_targetCharacter != null)
        {
            m_activateTargetPosition = m_targetCharacter.transform.position;
        }
        // The coroutine runs on GameStateUpdater, not on this component. StopAllCoroutines in
        // Cleanup therefore does not stop the event or the actions it spawns.
        GameStateUpdater.Instance.StartCoroutine(ProcessEvent("OnActivate", this, m_skillDefinition.DefinitionData, m_controllingCharacter, m_targetCharacter, m_controllingCharacter.Transform, m_controllingCharacter.Transform.position));
        // Invoke is tied to this MonoBehaviour, so ResetCooldown can stop the pending recharge and
        // Cleanup can schedule it again.
        Invoke("OnSkillAvailable", m_rechargeTime);
        
        if (SkillActivatedEvent != null)
        {
            SkillActivatedEvent(this, m_rechargeTime);
        }
    }

    /// <summary>
    /// Acts only while managed ray effects exist. It stops the attack animation, lets the sound
    /// library react, then calls Cleanup, which keeps any pending recharge.
    /// </summary>
    public void Deactivate()
    {
        if (m_skillEffects.Count > 0)
        {   
            m_controllingCharacter.ActivateAnimationTrigger("SeerBasicAttackStop");
            SfxLibrary.Instance.HandleDeactivateSkill(this);
            Cleanup();
        }
    }

    /// <summary>
    /// Stops invokes and coroutines started on this Skill, returns managed ray effects to their
    /// pool and unhooks death handlers from the minions. A pending recharge is scheduled again for
    /// the time that remains.
    /// </summary>
    public void Cleanup()
    {
        // Cancels every pending Invoke on this component, including the recharge. The next step
        // reschedules the recharge.
        CancelInvoke();
        if (m_isAvailable == false)
        {
            // Example: m_availableTime 13 at Time.time 11 reschedules OnSkillAvailable in 2
            // seconds. Mathf.Max makes a recharge that is already due fire on the next check.
            Invoke("OnSkillAvailable", Mathf.Max(0f, m_availableTime - Time.time));
        }
        StopAllCoroutines();
        // The exact-type comparison recycles only RaySkillEffect instances, not subclasses. Other
        // entries are simply dropped when the list is cleared.
        for (int i=m_skillEffects.Count-1; i>=0; i--)
	    {
            SkillEffect skillEffect = m_skillEffects[i];
		    if (skillEffect.GetType() == typeof(RaySkillEffect))
		    {
                RaySkillEffectPool.Instance.Recycle((RaySkillEffect)skillEffect);
		    }
	    }
        m_skillEffects.Clear();
        
        // Death handlers are removed before the list is cleared, so minions that die later no
        // longer call back into this skill. Clearing the list also resets the count that
        // IsAvailable compares with the cap.
        foreach (Character minion in m_summonedMinions)
        {
            minion.OnCharacterDeath -= OnSummonedMinionDeath;
        }
        m_summonedMinions.Clear();
    }
    
    /// <summary>
    /// Registers an effect so that Deactivate takes notice of it and Cleanup returns it to its
    /// pool.
    /// </summary>
    public void AddManagedSkillEffect(SkillEffect skillEffect)
    {
        m_skillEffects.Add(skillEffect);
    }
    
    /// <summary>
    /// The event name is used as a key into the skill definition. If the definition has no such
    /// key, ProcessEvent exits without doing anything.
    /// </summary>
    public virtual void OnAnimationEvent(string eventName)
    {
        GameStateUpdater.Instance.StartCoroutine(ProcessEvent(eventName, this, m_skillDefinition.DefinitionData, m_controllingCharacter, m_targetCharacter, m_controllingCharacter.Transform, m_controllingCharacter.Transform.position));   
    }
    
    /// <summary>
    /// Runs "OnActivate" the same way Activate does, but without touching availability, cooldown or
    /// the activation event.
    /// </summary>
    protected virtual void OnActivate()
    {   
        GameStateUpdater.Instance.StartCoroutine(ProcessEvent("OnActivate", this, m_skillDefinition.DefinitionData, m_controllingCharacter, m_targetCharacter, m_controllingCharacter.Transform, m_controllingCharacter.Transform.position));        
    }
    
    protected virtual void OnDeactivate()
    {   
    }
    
    /// <summary>
    /// The pending recharge Invoke is cancelled first, so OnSkillAvailable does not fire a second
    /// time later. m_availableTime keeps its old value.
    /// </summary>
    public void ResetCooldown()
    {
        CancelInvoke("OnSkillAvailable");
        OnSkillAvailable();
    }
    
    /// <summary>
    /// Called by name through Invoke, so the method name must stay in step with the strings in
    /// Activate, Cleanup and ResetCooldown.
    /// </summary>
    private void OnSkillAvailable()
    {
        m_isAvailable = true;
        if (SkillAvailableEvent != null)
        {
            SkillAvailableEvent(this);
        }
    }
    
    /// <summary>
    /// Not called anywhere in this class; it lets other code announce that this skill's attack has
    /// finished.
    /// </summary>
    public void FireSkillAttackEndedEvent()
    {   
        if (SkillAttackEndedEvent != null)
        {
            SkillAttackEndedEvent(this);
        }
    }

    /// <summary>
    /// Static, so effects can run sub-events from any Hashtable for any skill and add bonus attack.
    /// It returns early when the skill is null or the table lacks the event. When "tickrate" is
    /// positive, it repeats the action list once per tick. For example, loopduration 2 with
    /// tickrate 0.5 gives 4 loops, which means 5 passes.
    /// </summary>
    public static IEnumerator ProcessEvent(string eventName, Skill skill, Hashtable parentHashtable, Character attackingCharacter, Character targetCharacter, Transform targetTransform, Vector3 eventWorldPosition, float additionalAttack = 0.0f)
    {   
        if (skill == null)
        {
            yield break;
        }
        
        if (parentHashtable == null || parentHashtable.Contains(eventName) == false)
        {
            yield break;
        }
        
        Hashtable eventHashtable = (Hashtable)parentHashtable[eventName];
        float loopDuration = Skill.GetActionFloatValue(eventHashtable, null, "loopduration");
        float tickRate = Skill.GetActionFloatValue(eventHashtable, null, "tickrate");
        int loopCount = 0;
        if (tickRate > 0.0f)
        {
            // The integer cast truncates. For example, loopduration 1 with tickrate 0.3 gives 3
            // loops. A missing or zero tickrate leaves loopCount at 0, so the event runs once.
            loopCount = (int)(loopDuration / tickRate);
        }
        
        for (int i=0; i<(1 + loopCount); i++)
        {
            // Variables are rebuilt on every pass, so random values are rolled again each tick.
            // All actions started in the same pass share the same rolls.
            Dictionary<string, float> eventVariables = new Dictionary<string, float>();
            foreach (DictionaryEntry entry in eventHashtable)
            {
                // Only numeric (double) entries become variables; strings, bools and arrays in the
                // event table are skipped.
                if (entry.Value is double)
                {
                    string key = (string)entry.Key;
                    // A "minX"/"maxX" pair becomes one variable "X" drawn between them. For
                    // example, mindamage 2 and maxdamage 5 give "damage" in the range 2 to 5. A
                    // "min" key with no matching "max" key fails when the null value is unboxed.
                    if (key.StartsWith("min"))
                    {
                        string variableKey = key.Substring(3);
                        float min = (float)(double)entry.Value;
                        float max = (float)(double)eventHashtable["max" + variableKey];
                        float value = UnityEngine.Random.Range(min, max);
                        eventVariables.Add(variableKey, value);
                    }
                    else if (key.StartsWith("max") == false)
                    {
                        float value = (float)(double)entry.Value;
                        eventVariables.Add(key, value);
                    }
                }
            }

            if (eventHashtable.Contains("actions"))
            {
                ArrayList actionsArray = (ArrayList)eventHashtable["actions"];
                int actionsArrayCount = actionsArray.Count;
                // Offsets add up across the list, and only entries without a "type" add to them.
                // For example, [A, {delay 0.2}, B, {delay 0.3}, C] starts A at 0, B at 0.2 and C
                // at 0.5 seconds. A typed action's own "delay" key is not read here.
                float actionDelay = 0.0f;
                for (int j=0; j<actionsArrayCount; j++)
                {
                    Hashtable actionHashtable = (Hashtable)actionsArray[j];
                    if (actionHashtable.Contains("type") == false)
                    {
                        if (actionHashtable.Contains("delay"))
                        {
                            actionDelay += (float)(double)actionHashtable["delay"];
                        }
                        continue;
                    }
                    string actionType = (string)actionHashtable["type"];
                    // Every action gets its own coroutine on GameStateUpdater, so all of them run
                    // side by side. This loop does not wait for them.
                    GameStateUpdater.Instance.StartCoroutine(ProcessEventAction(actionType, skill, actionHashtable, eventVariables, attackingCharacter, targetCharacter, targetTransform, eventWorldPosition, additionalAttack, actionDelay));
                }
            }

            // Each looping pass also runs the nested "OnTickRate" event from this event's own
            // table, without the bonus attack. It then waits one tick, including after the last
            // pass.
            if (loopCount > 0)
            {
                GameStateUpdater.Instance.StartCoroutine(ProcessEvent("OnTickRate", skill, eventHashtable, attackingCharacter, targetCharacter, targetTransform, eventWorldPosition));
                yield return new WaitForSeconds(tickRate);
            }
        }
    }
    
    /// <summary>
    /// Waits the accumulated offset and then dispatches on the action type. A type with no case
    /// here does nothing.
    /// </summary>
    private static IEnumerator ProcessEventAction(string actionType, Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter, Character targetCharacter, Transform targetTransform, Vector3 eventWorldPosition, float additionalAttack = 0.0f, float delay = 0.0f)
    {
        yield return new WaitForSeconds(delay);
            
        switch (actionType)
        {
        case "Basic":
            ProcessBasicAction(skill, actionHashtable, eventVariables, attackingCharacter, targetCharacter, targetTransform, eventWorldPosition, additionalAttack);
            break;
        case "Projectile":
            ProcessProjectileAction(skill, actionHashtable, eventVariables, attackingCharacter, targetCharacter);
            break;
        case "Ray":
            ProcessRayAction(skill, actionHashtable, eventVariables, attackingCharacter);
            break;
        case "Vortex":
            ProcessVortexAction(skill, actionHashtable, eventVariables, attackingCharacter, targetCharacter, eventWorldPosition);
            break;
        case "Summon":
            ProcessSummonAction(skill, actionHashtable, eventVariables, attackingCharacter);
            break;
        case "CharacterEffect":
            // A character effect always needs a recipient, so the attacker stands in when there is
            // no target. The other actions receive the target as it is.
            if (targetCharacter == null)
            {
                targetCharacter = attackingCharacter;
            }
            ProcessCharacterEffectAction(skill, actionHashtable, eventVariables, attackingCharacter, targetCharacter);
            break;
        case "Prefab":
            ProcessPrefabAction(actionHashtable, eventVariables, attackingCharacter, targetCharacter, targetTransform, eventWorldPosition);
            break;
        case "CameraShake":
            ProcessCameraShakeAction(actionHashtable, eventVariables);
            break;
        case "SandPillars":
            ProcessSandPillarsAction(skill, actionHashtable, eventVariables, targetCharacter);
            break;
        case "Teleport":
            ProcessTeleportAction(actionHashtable, eventVariables, attackingCharacter, targetCharacter);
            break;
        case "Tween":
            ProcessTweenAction(actionHashtable, eventVariables, attackingCharacter);
            break;
        case "MoveTo":
            ProcessMoveToAction(skill, actionHashtable, eventVariables, attackingCharacter);
            break;
        }
    }
    
    /// <summary>
    /// Spawns one pooled hitbox per entry in "rotations". Damage is the attacker's Attack times the
    /// "attack" multiplier (default 1) plus the bonus. For example, Attack 20, multiplier 1.5 and
    /// bonus 5 give 35.
    /// </summary>
    private static void ProcessBasicAction(Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter, Character targetCharacter, Transform targetTransform, Vector3 eventWorldPosition, float additionalAttack)
    {
        float lifetime = (GetActionFloatValue(actionHashtable, eventVariables, "duration") / Skill.AnimationFrameRate);
        float attack = Skill.GetActionFloatValue(actionHashtable, eventVariables, "attack", 1.0f);
        float x = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localx");
        float y = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localy");
        float z = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localz");
        float sizeX = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizex");
        float sizeY = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizey");
        float sizeZ = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizez");
        float stun = Skill.GetActionFloatValue(actionHashtable, eventVariables, "stun");
        float blind = Skill.GetActionFloatValue(actionHashtable, eventVariables, "blind");
        float burning = Skill.GetActionFloatValue(actionHashtable, eventVariables, "burning");
        float range = Skill.GetActionFloatValue(actionHashtable, eventVariables, "range");
        bool isParented = Skill.GetActionBoolValue(actionHashtable, "isparented", true);
        bool isSpawnedAtTarget = Skill.GetActionBoolValue(actionHashtable, "isspawnedattarget", false);
        bool isTwinMale = Skill.GetActionBoolValue(actionHashtable, "istwinmale", false);
        bool isTwinFemale = Skill.GetActionBoolValue(actionHashtable, "istwinfemale", false);
        string layer = Skill.GetActionStringValue(actionHashtable, "layer");
        ArrayList rotations = Skill.GetRotationsArrayList(actionHashtable);        
        int rotationsCount = rotations.Count;
        for (int j=0; j<rotationsCount; j++)
        {           
            Vector3 localOffset = new Vector3(x, y, z);
            Vector3 localRotation = new Vector3(0.0f, (float)(double)rotations[j], 0.0f);
            // The offset is turned about the Y axis by this entry's angle. For example, (0,0,2) at
            // 90 degrees becomes roughly (2,0,0).
            localOffset = Quaternion.Euler(localRotation) * localOffset;            
            // An unparented hitbox gets a world position around the event position and no
            // transform to follow.
            if (isParented == false) 
            {
                localOffset.x += eventWorldPosition.x;
                localOffset.y += eventWorldPosition.y;
                localOffset.z += eventWorldPosition.z;
                targetTransform = null;
            }
            // A twin flag replaces the follow transform after the step above, so twin hitboxes
            // attach to the chosen twin even when "isparented" is false.
            if (isTwinMale || isTwinFemale)
            {
                targetTransform = TwinsManager.Instance.GetTwinTransform(isTwinMale);
            }
            
            BasicSkillEffect basicSkillEffect = BasicSkillEffectPool.Instance.Spawn();
            basicSkillEffect.Initialize(skill, actionHashtable, lifetime, attackingCharacter, targetTransform, attackingCharacter.Attack * attack + additionalAttack, localOffset.x, localOffset.y, localOffset.z, sizeX, sizeY, sizeZ, layer,
               stun, blind, burning);
            basicSkillEffect.Transform.localRotation = Quaternion.Euler(localRotation);            
        }
    }
        
    /// <summary>
    /// Spawns one pooled projectile per rotation entry from the caster, or from the flagged twin,
    /// at the turned local offset. After Initialize, the projectile's velocity is turned by the
    /// same angle and the projectile is made to face along it.
    /// </summary>
    private static void ProcessProjectileAction(Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter, Character targetCharacter)
    {   
        float spawnDelay = Skill.GetActionFloatValue(actionHashtable, eventVariables, "spawnDelay");
        float duration = (Skill.GetActionFloatValue(actionHashtable, eventVariables, "duration") / Skill.AnimationFrameRate);
        float speed = Skill.GetActionFloatValue(actionHashtable, eventVariables, "speed");
        float range = Skill.GetActionFloatValue(actionHashtable, eventVariables, "range");
        bool yVelocityOnly = Skill.GetActionBoolValue(actionHashtable, "yVelocityOnly");
        float x = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localx");
        float y = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localy");
        float z = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localz");
        float sizeX = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizex");
        float sizeY = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizey");
        float sizeZ = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizez");
        bool isTargeted = Skill.GetActionBoolValue(actionHashtable, "istargeted");
        bool isDestructable = Skill.GetActionBoolValue(actionHashtable, "isdestructible");
        bool isEnvironmentOnly = Skill.GetActionBoolValue(actionHashtable, "isenvironmentonly");
        bool isTwinMale = Skill.GetActionBoolValue(actionHashtable, "istwinmale");
        bool isTwinFemale = Skill.GetActionBoolValue(actionHashtable, "istwinfemale");
        bool isRotationFrozen = Skill.GetActionBoolValue(actionHashtable, "isrotationfrozen");
        bool aimAtTargetCharacter = Skill.GetActionBoolValue(actionHashtable, "aimattargetcharacter", false);
        string prefabName = Skill.GetActionStringValue(actionHashtable, "prefab");
        float distanceInterval = Skill.GetActionFloatValue(actionHashtable, eventVariables, "distanceinterval");
        // Holograms use "prefabHologram" when it is present and otherwise keep the normal prefab.
        if (attackingCharacter.IsHologram)
        {
            string prefabHologramName = Skill.GetActionStringValue(actionHashtable, "prefabHologram");
            if (prefabHologramName != null)
            {
                prefabName = prefabHologramName;
            }
        }
        ArrayList rotations = Skill.GetRotationsArrayList(actionHashtable);        
        int rotationsCount = rotations.Count;        
        for (int j=0; j<rotationsCount; j++)
        {
            ProjectileSkillEffect projectileSkillEffect = ProjectileSkillEffectPool.Instance.Spawn();
            Transform attackerTransform = attackingCharacter.Transform;
            if (isTwinMale || isTwinFemale)
            {
                attackerTransform = TwinsManager.Instance.GetTwinTransform(isTwinMale);
            }
            Vector3 localOffset = new Vector3(x, y, z);
            Vector3 localRotation = new Vector3(0.0f, (float)(double)rotations[j], 0.0f);
            localOffset = Quaternion.Euler(localRotation) * localOffset;             
            // TransformPoint turns the local offset into a world position using the position,
            // rotation and scale of the attacker or twin.
            Vector3 spawnedPosition = attackerTransform.TransformPoint(localOffset);
            // A target is passed only when "istargeted" is set. The position stored at Activate is
            // passed as well.
            projectileSkillEffect.Initialize(skill, actionHashtable, attackingCharacter, (isTargeted ? targetCharacter : null), aimAtTargetCharacter, yVelocityOnly, spawnDelay, duration, speed, range, spawnedPosition.x, spawnedPosition.y, spawnedPosition.z, sizeX, sizeY, sizeZ, isDestructable, isEnvironmentOnly, isRotationFrozen, prefabName, distanceInterval, skill.m_activateTargetPosition);
            // Initialize has to set a velocity first; this step then turns that velocity by the
            // rotation entry's yaw.
            projectileSkillEffect.rigidbody.velocity = Quaternion.Euler(localRotation) * projectileSkillEffect.rigidbody.velocity;
            projectileSkillEffect.transform.rotation = Quaternion.LookRotation(projectileSkillEffect.rigidbody.velocity);
        }
    }
    
    /// <summary>
    /// Spawns a single ray on the caster, not one per rotation entry. Damage is the caster's Attack
    /// times "attack". "tickrate" defaults to 0.15. The ray is registered with the skill so Cleanup
    /// and Deactivate can recycle it.
    /// </summary>
    private static void ProcessRayAction(Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter)
    {
        float attack = Skill.GetActionFloatValue(actionHashtable, eventVariables, "attack", 1.0f);
        float x = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localx");
        float y = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localy");
        float z = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localz");
        float sizeX = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizex");
        float sizeY = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizey");
        float sizeZ = Skill.GetActionFloatValue(actionHashtable, eventVariables, "sizez");
        float localRotationX = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localrotationx");
        float localRotationY = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localrotationy");
        float localRotationZ = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localrotationz");
        float stun = Skill.GetActionFloatValue(actionHashtable, eventVariables, "stun");
        float blind = Skill.GetActionFloatValue(actionHashtable, eventVariables, "blind");
        float burning = Skill.GetActionFloatValue(actionHashtable, eventVariables, "burning");
        string prefabName = Skill.GetActionStringValue(actionHashtable, "prefab");
        string parentToChildByName = Skill.GetActionStringValue(actionHashtable, "parenttochildbyname");
        bool isDestructable = Skill.GetActionBoolValue(actionHashtable, "isdestructible");
        bool isEnvironmentOnly = Skill.GetActionBoolValue(actionHashtable, "isenvironmentonly");
        bool buildAttack = Skill.GetActionBoolValue(actionHashtable, "buildAttack", true);
        float tickRate = Skill.GetActionFloatValue(actionHashtable, eventVariables, "tickrate", 0.15f);
        
        RaySkillEffect raySkillEffect = RaySkillEffectPool.Instance.Spawn();
        raySkillEffect.Initialize(skill, actionHashtable, attackingCharacter, attackingCharacter.Transform, attackingCharacter.Attack * attack, x, y, z, sizeX, sizeY, sizeZ,
            stun, blind, burning, isDestructable, isEnvironmentOnly, buildAttack, prefabName, tickRate);
        skill.AddManagedSkillEffect(raySkillEffect);
    
        Quaternion localQuaternion = Quaternion.Euler(localRotationX, localRotationY, localRotationZ);
        // The local rotation is overridden only when at least one rotation key exists. Missing
        // axes count as 0, so a lone localrotationy of 90 gives (0, 90, 0).
        if (actionHashtable.ContainsKey("localrotationx") || actionHashtable.ContainsKey("localrotationy") || actionHashtable.ContainsKey("localrotationz"))
        {
            raySkillEffect.gameObject.transform.localRotation = localQuaternion;
        }
        
        // Moves the ray under the named descendant of its current parent, as set by Initialize.
        // This relies on FindChildRecursive to find that descendant.
        if (parentToChildByName != null)
        {
            Transform parentToAttachTransform = GameObjectUtils.FindChildRecursive(raySkillEffect.transform.parent, parentToChildByName);
            raySkillEffect.gameObject.transform.parent = parentToAttachTransform;
        }
    }
    
    /// <summary>
    /// Spawns one pooled vortex per rotation entry. When "isparented" is true (the default), the
    /// position is relative to the caster, or to the target when "isspawnedattarget" is set, and
    /// the vortex follows the caster. Otherwise the position is a world offset from the event
    /// position.
    /// </summary>
    private static void ProcessVortexAction(Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter, Character targetCharacter, Vector3 eventWorldPosition)
    {
        float spawnDelay = Skill.GetActionFloatValue(actionHashtable, eventVariables, "spawnDelay");
        float durationSeconds = Skill.GetActionFloatValue(actionHashtable, eventVariables, "durationseconds");
        float attack = Skill.GetActionFloatValue(actionHashtable, eventVariables, "attack", 1.0f);
        float x = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localx");
        float y = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localy");
        float z = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localz");
        float radius = Skill.GetActionFloatValue(actionHashtable, eventVariables, "radius");
        float stun = Skill.GetActionFloatValue(actionHashtable, eventVariables, "stun");
        float blind = Skill.GetActionFloatValue(actionHashtable, eventVariables, "blind");
        float burning = Skill.GetActionFloatValue(actionHashtable, eventVariables, "burning");
        float gravity = Skill.GetActionFloatValue(actionHashtable, eventVariables, "gravity");
        float speedReduction = Skill.GetActionFloatValue(actionHashtable, eventVariables, "speedReduction");
        float tickDelta =  Skill.GetActionFloatValue(actionHashtable, eventVariables, "tickdelta");
        string prefabName = Skill.GetActionStringValue(actionHashtable, "prefab");
        bool isParented = Skill.GetActionBoolValue(actionHashtable, "isparented", true);
        bool isSpawnedAtTarget = Skill.GetActionBoolValue(actionHashtable, "isspawnedattarget", false);
        ArrayList rotations = Skill.GetRotationsArrayList(actionHashtable); 
        int rotationsCount = rotations.Count;
        for (int j=0; j<rotationsCount; j++)
        {            
            Vector3 localOffset = new Vector3(x, y, z);
            // Unlike the other actions, for unparented vortices this angle includes the attacker's
            // yaw, so they spawn in the direction the attacker faces.
            Vector3 localRotation = new Vector3(0.0f, (float)(double)rotations[j] + (isParented ? 0.0f : attackingCharacter.transform.rotation.eulerAngles.y), 0.0f);
            localOffset = Quaternion.Euler(localRotation) * localOffset;
            // Offsets at the target are handled below through TransformPoint. If
            // "isspawnedattarget" is set with no target and no parenting, neither branch applies,
            // and the turned offset is used as a world position as it is.
            if (isParented == false && isSpawnedAtTarget == false)
            {
                localOffset.x += eventWorldPosition.x;
                localOffset.y += eventWorldPosition.y;
                localOffset.z += eventWorldPosition.z;
            }
            Vector3 spawnedPosition = localOffset;
            Transform originTransform = attackingCharacter.Transform;
            if (isSpawnedAtTarget && targetCharacter != null)
            {
                originTransform = targetCharacter.Transform;
                spawnedPosition = originTransform.TransformPoint(localOffset.x, localOffset.y, localOffset.z);
            }
            // For a parented vortex, originTransform is already the target when spawning at the
            // target. The position therefore stays relative to the target, while the transform
            // passed below is still the caster.
            if (isParented)
            {
                spawnedPosition = originTransform.TransformPoint(localOffset.x, localOffset.y, localOffset.z);
            }
            VortexSkillEffect vortexSkillEffect = VortexSkillEffectPool.Instance.Spawn();
            vortexSkillEffect.Initialize(skill, actionHashtable, durationSeconds, attackingCharacter, (isParented ? attackingCharacter.Transform : null), spawnDelay, attackingCharacter.Attack * attack, spawnedPosition.x, spawnedPosition.y, spawnedPosition.z, radius, stun, blind, burning, gravity, speedReduction, tickDelta, prefabName);
        }
    }
    
    /// <summary>
    /// Applies a timed effect named by "attribute" to the target. "value" is used both as the
    /// attack amount and as the effect strength. "targetself" redirects the effect to the caster.
    /// </summary>
    private static void ProcessCharacterEffectAction(Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter, Character targetCharacter)
    {
        string attribute = Skill.GetActionStringValue(actionHashtable, "attribute");
        float value = Skill.GetActionFloatValue(actionHashtable, eventVariables, "value");
        float durationSeconds = Skill.GetActionFloatValue(actionHashtable, eventVariables, "durationseconds");
        float intervalSeconds = Skill.GetActionFloatValue(actionHashtable, eventVariables, "intervalseconds");
        string prefabName = Skill.GetActionStringValue(actionHashtable, "prefab");
        string prefabShader = Skill.GetActionStringValue(actionHashtable, "shader");
        bool returnsHealth = Skill.GetActionBoolValue(actionHashtable, "returnshealth", false);
        bool targetSelf = Skill.GetActionBoolValue(actionHashtable, "targetself");
        AttackProperties attack = new AttackProperties(value);
        attack.Attacker = attackingCharacter;
        attack.SkillUsed = skill;
        
        CharacterEffect.EffectType type = StringToEffectMap[attribute];        
        if (targetSelf)
        {
            targetCharacter = attackingCharacter;
        }
        // Stun, blind, burning and poison are never applied to the caster, so a self-targeted
        // harmful effect does nothing.
        if (type == CharacterEffect.EffectType.Stun || type == CharacterEffect.EffectType.Blind || type == CharacterEffect.EffectType.Burning || type == CharacterEffect.EffectType.Poison)
		{
            if (targetCharacter == attackingCharacter)
            {
                return;
            }
		}
        
        targetCharacter.AddCharacterEffect(attack, type, durationSeconds, value, intervalSeconds, actionHashtable, prefabName, prefabShader, returnsHealth);
    }
    
    /// <summary>
    /// Instantiates a pooled prefab for each rotation entry ("poolsize" defaults to 4) and places
    /// it in one of three ways. Without "isparented" or a named parent, it goes to a world
    /// position. With a named parent, it sits under a descendant of targetTransform. Otherwise it
    /// stays a child of targetTransform at the local offset.
    /// </summary>
    private static void ProcessPrefabAction(Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter, Character targetCharacter, Transform targetTransform, Vector3 eventWorldPosition)
    {
        string prefabName = Skill.GetActionStringValue(actionHashtable, "prefab");
        if (attackingCharacter.IsHologram)
        {
            string prefabHologramName = Skill.GetActionStringValue(actionHashtable, "prefabHologram");
            if (prefabHologramName != null)
            {
                prefabName = prefabHologramName;
            }
        }
        bool isChild = Skill.GetActionBoolValue(actionHashtable, "isparented");
        float x = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localx");
        float y = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localy");
        float z = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localz");
        float localRotationX = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localrotationx");
        float localRotationY = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localrotationy");
        float localRotationZ = Skill.GetActionFloatValue(actionHashtable, eventVariables, "localrotationz");
        int poolSize = (int)Skill.GetActionFloatValue(actionHashtable, eventVariables, "poolsize", 4.0f);
        string parentToChildByName = Skill.GetActionStringValue(actionHashtable, "parenttochildbyname");
        bool isSpawnedAtTarget = Skill.GetActionBoolValue(actionHashtable, "isspawnedattarget", false);
        ArrayList rotations = Skill.GetRotationsArrayList(actionHashtable);        
        int rotationsCount = rotations.Count;
        for (int j=0; j<rotationsCount; j++)
        {
            Vector3 localOffset = new Vector3(x, y, z);
            Vector3 localRotation = new Vector3(0.0f, (float)(double)rotations[j], 0.0f);
            localOffset = Quaternion.Euler(localRotation) * localOffset;
            GameObject skillEffectObject = ResourceFactory.InstantiateResource(prefabName, true, poolSize);
            // Parenting to targetTransform and copying its rotation happens first; the branches
            // below may detach the object again.
            skillEffectObject.transform.parent = targetTransform;
            skillEffectObject.transform.rotation = Quaternion.identity;
            if (targetTransform != null)
            {
                skillEffectObject.transform.rotation = targetTransform.rotation;
            }
            
            if (!isChild && parentToChildByName == null)
            {   
                if (targetTransform == null)
                {
                    // With nothing to follow, the offset is taken relative to the event's world
                    // position, without turning it to any facing.
                    localOffset += eventWorldPosition;
                }
                else
                {
                    if (isSpawnedAtTarget && targetCharacter != null)
                    {
                        // When spawning at the target, the target's position is added without its
                        // rotation, so the offset stays in world axes.
                        localOffset = targetCharacter.Transform.position + localOffset;
                        skillEffectObject.transform.parent = null;
                    }
                    else
                    {
                        // Otherwise the offset is turned into targetTransform's facing before
                        // being added, which keeps the placement relative to that transform's
                        // direction.
                        localOffset = targetTransform.position + targetTransform.rotation * localOffset;
                    }
                }
                // After detaching, the localPosition set below is the world position computed
                // above.
                skillEffectObject.transform.parent = null;
            }
            else if (parentToChildByName != null)
            {
                Transform parentToAttachTransform = GameObjectUtils.FindChildRecursive(targetTransform, parentToChildByName);
                skillEffectObject.transform.parent = parentToAttachTransform;
            }
            
            skillEffectObject.transform.localPosition = localOffset;
            Quaternion localQuaternion = Quaternion.Euler(localRotationX, localRotationY, localRotationZ);
            if (actionHashtable.ContainsKey("localrotationx") || actionHashtable.ContainsKey("localrotationy") || actionHashtable.ContainsKey("localrotationz"))
            {
                skillEffectObject.transform.localRotation = localQuaternion;
            }
            // Every particle system in the spawned object is simulated for one 1/60 second step
            // and then played.
            ParticleSystem[] ps = skillEffectObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem particleSys in ps)
            {
                //Sims to exactly 1/60 of a second
                particleSys.Simulate(1.0f / 60.0f);
                particleSys.Play();
            }                
        }
    }
    
    /// <summary>
    /// Raises pillars in a ring of radius 3.9 (6 × 0.65) around the target. The target must not be
    /// null, because there is no fallback to the caster. For example, a spawncount of 4 places
    /// pillars 90 degrees apart, starting on world +Z and moving toward +X.
    /// </summary>
    private static void ProcessSandPillarsAction(Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character targetCharacter)
    {
        //Pillar Information
        string prefabName = Skill.GetActionStringValue(actionHashtable, "prefab");
        float health = Skill.GetActionFloatValue(actionHashtable, eventVariables, "health");
        int pillarCount = (int)Skill.GetActionFloatValue(actionHashtable, eventVariables, "spawncount");
        // Reads the same "spawncount" key, so the pool size equals the pillar count when the key
        // is present and 4 when it is not.
        int poolSize = (int)Skill.GetActionFloatValue(actionHashtable, eventVariables, "spawncount", 4.0f);
        
        //Position/Spacing Information
        float characterWidth = 0.65f;
        float ringRadius = 6.0f * characterWidth;
        float pillarStartAngle = 0.0f;
        // With a spawncount of 0, the loop below does not run, but the dust burst at the end is
        // still created.
        float pillarAngle = Mathf.Deg2Rad * (360.0f / pillarCount);
        Vector3 targetPosition = targetCharacter.Transform.position;
        for (int i=0; i<pillarCount; i++)
        {
            Vector3 pillarPosition = new Vector3();
            pillarPosition.x = targetPosition.x + (Mathf.Sin(pillarStartAngle) * ringRadius);
            pillarPosition.y = targetCharacter.Transform.position.y;
            pillarPosition.z = targetPosition.z + (Mathf.Cos(pillarStartAngle) * ringRadius);
            
            GameObject activeSandPillar = ResourceFactory.InstantiateResource(prefabName, true, poolSize);
            activeSandPillar.transform.position = pillarPosition;
            // Each pillar prefab is expected to carry Character and TweenPosition components. The
            // pillar becomes a character with the given health that does not spawn orbs.
            Character character = activeSandPillar.GetComponent<Character>();
            character.Health = health;
            character.MaxHealth = health;
            character.AbleToSpawnOrbs = false;
            
            // The tween makes the pillar rise from 4 units below its final spot over 0.25 seconds.
            TweenPosition tween = activeSandPillar.GetComponent<TweenPosition>();
            tween.from = pillarPosition;
            tween.from.y = pillarPosition.y - 4.0f;
            tween.to = pillarPosition;
            tween.duration = 0.25f;
            pillarStartAngle += pillarAngle;
        }
        
        GameObject activeSandPillarDust = ResourceFactory.InstantiateResource("Particles/Sand_Pillars_Dust_Burst", true, 2);
        activeSandPillarDust.transform.position = targetPosition;
    }
    
    /// <summary>
    /// Summons minions on an arc 4 units out from the caster, trying the angles 0, -0.375, +0.375,
    /// -0.75, +0.75 and so on in radians. At most 17 spots are tried before the angle would reach
    /// π. A spot is used only if a capsule cast toward it leaves at least 2 units of clear ground.
    /// </summary>
    private static void ProcessSummonAction(Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter)
    {
        string characterName = Skill.GetActionStringValue(actionHashtable, "character");
        string characters = Skill.GetActionStringValue(actionHashtable, "characters");
        int spawnCount = (int)Skill.GetActionFloatValue(actionHashtable, eventVariables, "spawncount", 1.0f);
        // Each summon overwrites the skill's cap. The default of 4 applies when "maxspawncount" is
        // absent.
        skill.MaxSummonedMinionCount = (int)Skill.GetActionFloatValue(actionHashtable, eventVariables, "maxspawncount", 4.0f);
        // The name is parsed without regard to case; an unknown name throws ArgumentException.
        CharacterManager.Characters character = (CharacterManager.Characters)Enum.Parse(typeof(CharacterManager.Characters), characterName, true);
        
        float characterWidth = 0.5f;
        float characterHeight = 2.0f;
        float distance = 4.0f * characterWidth;
        float arcRadius = 8.0f * characterWidth;
        float characterGap = 3.0f * characterWidth;
        // This is the angular step between candidate spots. A 1.5 unit gap on a 4 unit arc gives
        // 0.375 radians.
        float extraAngle = characterGap / arcRadius; 
        int side = 0;
        float angle = 0;
        do
        {
            Vector3 originPosition = attackingCharacter.Transform.position;
            Vector3 spawnPosition = GetWorldPosAtAngle(attackingCharacter.Transform, angle, arcRadius);
            Vector3 fwd = (spawnPosition - originPosition).normalized;
            // p1 and p2 span heights 0.5 to 1.5, so a capsule of radius 0.5 covers the caster's 2
            // unit height.
            Vector3 p1 = originPosition + new Vector3(0.0f, characterWidth, 0.0f);
            Vector3 p2 = originPosition + new Vector3(0.0f, characterHeight - characterWidth, 0.0f);
            RaycastHit hit;
            bool success = Physics.CapsuleCast(p1, p2, characterWidth, fwd, out hit, arcRadius);
            // A spot is used if nothing is hit, or if a solid collider is hit far enough away. For
            // example, a wall hit at 3.0 spawns the minion at 2.5, while one hit at 2.2 leaves
            // only 1.7 of space and the spot is skipped. A trigger hit always skips the spot.
            if (success == false || (hit.collider.isTrigger == false && hit.distance - characterWidth >= distance))
            {
                if (success)
                {
                    spawnPosition = GetWorldPosAtAngle(attackingCharacter.Transform, angle, (hit.distance - characterWidth));
                }
                // The minion is placed at the caster's height, whatever the cast found.
                spawnPosition.y = attackingCharacter.Transform.position.y;
                Character summonedCharacter = Character.SpawnCharacter(character, spawnPosition, Quaternion.identity, true, true, true, false, false);
                summonedCharacter.IsSummoned = true;
                spawnCount -= 1;

                // The death hook keeps the minion list, and therefore the cap check in
                // IsAvailable, in step with the minions still alive.
                summonedCharacter.OnCharacterDeath += skill.OnSummonedMinionDeath;
                skill.SummonedMinions.Add(summonedCharacter);
            }
            
            // The cap counts minions from earlier activations too. The loop can therefore stop
            // before spawnCount reaches zero, and the do-while means the first spot is always
            // tried.
            if (skill.SummonedMinions.Count >= skill.MaxSummonedMinionCount)
            {
                break;
            }
            
            side++;
            float direction = (side % 2 == 0) ? 1 : -1;
            angle = direction * (Mathf.Ceil((float)side / 2) * extraAngle);
        }while (spawnCount > 0 && Mathf.Abs(angle) < Mathf.PI);
    }
    
    /// <summary>
    /// Puts the caster into a teleport-out state. "range" and "minRange" are truncated to integers.
    /// The caster is used as the target when there is none.
    /// </summary>
    private static void ProcessTeleportAction(Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter, Character targetCharacter)
    {   
        string particlePrefab       = Skill.GetActionStringValue(actionHashtable, "particlePrefab");
        float duration              = Skill.GetActionFloatValue(actionHashtable, eventVariables, "duration");
        int range                   = (int)Skill.GetActionFloatValue(actionHashtable, eventVariables, "range");
        int minRange                = (int)Skill.GetActionFloatValue(actionHashtable, eventVariables, "minRange");
        
        if (targetCharacter == null)
        {
            targetCharacter = attackingCharacter;
        }
        
        attackingCharacter.State = new CharacterStates.TeleportOutState(attackingCharacter, targetCharacter, particlePrefab, duration, range, minRange);
    }  
    
    /// <summary>
    /// Wraps the action's table and this pass's variables in a TweenEffect and hands it to the
    /// caster.
    /// </summary>
    private static void ProcessTweenAction(Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter)
    {   
        TweenEffect tweenEffect = new TweenEffect(actionHashtable, eventVariables, attackingCharacter);
        attackingCharacter.AddTweenEffect(tweenEffect);       
    }
    
    /// <summary>
    /// Looks up a scene object by the "target" name and sends the caster's AI controller to its
    /// current position. A name that matches nothing makes GameObject.Find return null, which
    /// throws on .transform.
    /// </summary>
    private static void ProcessMoveToAction(Skill skill, Hashtable actionHashtable, Dictionary<string, float> eventVariables, Character attackingCharacter)
    {   
        string targetGameObjectName         = Skill.GetActionStringValue(actionHashtable, "target");
        string nextSkillType                = Skill.GetActionStringValue(actionHashtable, "nextskill");
        float distanceInterval              = Skill.GetActionFloatValue(actionHashtable, eventVariables, "distanceinterval");
        
        GameObject targetTransform = GameObject.Find(targetGameObjectName);
        // The position is captured now, so later movement of the target object is not followed.
        // "nextskill" is passed on for the move state to use.
        attackingCharacter.AiController.State = new AiStates.MoveToState(attackingCharacter.AiController, skill, actionHashtable, targetTransform.transform.position, nextSkillType, distanceInterval);
    }
    
    /// <summary>
    /// The angle is in radians, measured from local +Z toward +X. For example, π/2 at distance 4
    /// gives local (4, 0, 0) before TransformPoint applies the transform's position, rotation and
    /// scale.
    /// </summary>
    private static Vector3 GetWorldPosAtAngle(Transform originTransform, float angle, float distance)
    {   
        Vector3 localOffset;
        localOffset = new Vector3();
        localOffset.x = Mathf.Sin(angle) * distance;
        localOffset.z = Mathf.Cos(angle) * distance;
        return originTransform.TransformPoint(localOffset);
    }
    
    private static void ProcessCameraShakeAction(Hashtable actionHashtable, Dictionary<string, float> eventVariables)
    {
        float duration = Skill.GetActionFloatValue(actionHashtable, eventVariables, "duration");
        float magnitude = Skill.GetActionFloatValue(actionHashtable, eventVariables, "magnitude");
        GameplayManager.Instance.CharacterCamera.Shake(duration, magnitude);
    }
    
    /// <summary>
    /// The key is checked first. A string value names an event variable, which throws if the
    /// variable is absent, and gives the default when no variables are passed. Any other value must
    /// be a boxed double. If the key is missing, a "min"/"max" pair is rolled again on each call,
    /// unlike event variables, which are rolled once per pass.
    /// </summary>
    public static float GetActionFloatValue(Hashtable hashtable, Dictionary<string, float> eventVariables, string valueKey, float defaultValue = 0.0f)
    {   
        float value = defaultValue;
        if (hashtable.Contains(valueKey))
        {   
            object eventVariableObject = hashtable[valueKey];
            if (eventVariableObject is string)
            {
                if (eventVariables != null)
                {                    
                    value = eventVariables[(string)eventVariableObject];
                }
            }
            else
            {
                value = (float)(double)hashtable[valueKey];
            }
        }
        else if (hashtable.Contains("min" + valueKey))
        {
            float min = (float)(double)hashtable["min" + valueKey];
            float max = (float)(double)hashtable["max" + valueKey];
            // Random.Range with float arguments can return either end of the range.
            value = UnityEngine.Random.Range(min, max);
        }
        
        return value;
    }
    
    /// <summary>
    /// Returns null when the key is absent. Callers use that null to mean "not set", for example
    /// for the hologram prefab and the named parent. A non-string value throws when cast.
    /// </summary>
    public static string GetActionStringValue(Hashtable hashtable, string valueKey)
    {
        string value = null;
        if (hashtable.Contains(valueKey))
        {
            value = (string)hashtable[valueKey];
        }
        
        return value;
    }    
    
    /// <summary>
    /// The stored value must be a boxed bool, so a numeric 0 or 1 in the data would fail the
    /// unboxing.
    /// </summary>
    public static bool GetActionBoolValue(Hashtable hashtable, string valueKey, bool defaultValue = false)
    {        
        bool value = defaultValue;
        if (hashtable.Contains(valueKey))
        {
            value = (bool)hashtable[valueKey];
        }
        
        return value;
    }    

    /// <summary>
    /// Returns null when the key is absent, and throws if the value is not an ArrayList.
    /// </summary>
    public static ArrayList GetArrayList(Hashtable hashtable, string valueKey)
    {
        ArrayList value = null;
        if (hashtable.Contains(valueKey))
        {
            value = (ArrayList)hashtable[valueKey];
        }
        
        return value;
    }    
    
    /// <summary>
    /// With no "rotations" key this returns a single 0 entry, so the spawn loops run once with no
    /// extra turn. The callers unbox every entry as a double.
    /// </summary>
    public static ArrayList GetRotationsArrayList(Hashtable hashtable)
    {
        ArrayList rotations = GetArrayList(hashtable, "rotations");
        if (rotations == null)
        {
            rotations = new ArrayList();
            rotations.Add((double)0.0);
        }
        
        return rotations;
    }
    
    /// <summary>
    /// Unhooks the handler and removes the dead minion, which frees a slot under the cap and can
    /// make IsAvailable true again. The two log lines record the count before and after the
    /// removal.
    /// </summary>
    private void OnSummonedMinionDeath(Character character)
    {
        character.OnCharacterDeath -= OnSummonedMinionDeath;
        Debug.Log("Before Count: " + m_summonedMinions.Count);
        m_summonedMinions.Remove(character);
        Debug.Log("After Count: " + m_summonedMinions.Count);
    }
}
