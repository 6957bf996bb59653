/*
 * Runs a damaging vortex area. Initialize stores settings and hides the object, then Spawn shows
 * it after the delay, builds one AttackProperties, attaches the optional visual and starts
 * repeating damage ticks. Trigger callbacks track which characters are inside, slowing them and
 * pulling them toward the centre, and TickDamage hits each tracked character. RecycleEffect stops
 * all invokes, clears the slows and hands the object back to VortexSkillEffectPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VortexSkillEffect : SkillEffect
{
	private GameObject m_vortexObject;
	/// <summary>
	/// Characters inside the trigger, added on enter and dropped on exit, death, destruction or
	/// recycle.
	/// </summary>
	private List<Character> m_charactersBeingHit = new List<Character>();
	private string m_vortexPrefabName;
	private float m_gravity;
	private float m_speedReduction;
	private float m_tickDelta;
	private float m_effectDuration;	
	
	public void Initialize(Skill skill, Hashtable actionHashtable, float effectDuration, Character attackingCharacter, Transform skillParent, float spawnDelay,
		float attack, float worldPositionX, float worldPositionY, float worldPositionZ, float sphereColliderRadius,
		float stunDuration, float blindDuration, float burningDuration, float gravity, float speedReduction,
		float tickDelta, string vortexPrefabName)
	{
		m_skill = skill;
		m_actionHashtable = actionHashtable;
		m_transform.parent = skillParent;
		m_transform.position = new Vector3(worldPositionX, worldPositionY, worldPositionZ);
		m_vortexPrefabName = vortexPrefabName;
		m_tickDelta = tickDelta;
		m_effectDuration = effectDuration;
		
		bool attackerIsHero = CharacterManager.IsHero(attackingCharacter.CharacterClass);
		gameObject.layer = attackerIsHero ? LayerMask.NameToLayer("PlayerWeapon") : LayerMask.NameToLayer("EnemyWeapon");
		
		m_attackingCharacter = attackingCharacter;
		m_attack = attack;
		m_stunDuration = stunDuration;
		m_blindDuration = blindDuration;
		m_burningDuration = burningDuration;
		m_gravity = gravity;
		m_speedReduction = speedReduction;

		SphereCollider.radius = sphereColliderRadius;
		// The collider stays off until Spawn, so no trigger events fire during the spawn delay.
		SphereCollider.enabled = false;
		
		Invoke("Spawn", spawnDelay);
		gameObject.SetActive(false);
	}

	void Spawn()
	{
		SphereCollider.enabled = true;
		gameObject.SetActive(true);

		// Attacker is set last and rolls the critical hit once, so every tick of this spawn shares
		// that result.
		AttackProperties = new AttackProperties(m_attack);
		AttackProperties.SkillUsed = m_skill;
		AttackProperties.Attacker = m_attackingCharacter;

		// Removes the visual left from an earlier use of this recycled object before making a new
		// one.
		Destroy(m_vortexObject);
		if(m_vortexPrefabName != null)
		{
			m_vortexObject = ResourceFactory.InstantiateResource(m_vortexPrefabName);
			m_vortexObject.transform.parent = m_transform;
			m_vortexObject.transform.localPosition = Vector3.zero;
		}

		// The first tick fires at once, then every m_tickDelta seconds; a duration of zero or less
		// means no timed recycle.
		InvokeRepeating("TickDamage", 0.0f, m_tickDelta);
		if(m_effectDuration > 0.0f)
		{
			Invoke("RecycleEffect", m_effectDuration);
		}
	}

	void OnTriggerEnter(Collider otherCollider)
	{
		Character character = otherCollider.GetComponent<Character>();
		if(character != null)
		{
			character.ReducedSpeed = m_speedReduction;
			m_charactersBeingHit.Add(character);
		}
	}

	void OnTriggerStay(Collider otherCollider)
	{
		Character character = otherCollider.GetComponent<Character>();
		if(character != null)
		{
			character.ReducedSpeed = m_speedReduction;

			//apply continuous gravitational pull
			if(m_gravity > 0.0f)
			{
				// Zeroing y keeps the pull horizontal and normalizing makes its strength m_gravity
				// at any distance: a character 3 units east with gravity 2 gains (-2, 0, 0).
				Vector3 gravityDirection = m_transform.position - character.Transform.position;
				gravityDirection.y = 0.0f;
				gravityDirection.Normalize();
				character.DecayingVelocity += (gravityDirection * m_gravity);
			}
		}
	}
	
	void OnTriggerExit(Collider otherCollider)
	{
		Character character = otherCollider.GetComponent<Character>();
		if(character != null)
		{
			character.ReducedSpeed = 0.0f;
			m_charactersBeingHit.Remove(character);
		}
	}

	void FixedUpdate()
	{
	}

	void TickDamage()
	{
		// Walking backwards keeps indices valid when entries are removed mid-loop.
		for(int index = m_charactersBeingHit.Count - 1; index >= 0; --index)
		{
			Character character = m_charactersBeingHit[index];
			// Destroyed Unity objects compare equal to null and are dropped here.
			if(character == null)
			{
				m_charactersBeingHit.RemoveAt(index);
				continue;
			}
			
			//don't harm invulnerable characters
			if(character.IsInvulnerable)
			{
				continue;
			}

			FireSkillEffectEvent("OnTriggerEnter", m_actionHashtable, character, character.Transform, character.Transform.position);

			character.ApplyDamage(AttackProperties);
			// Dead characters leave the list so later ticks skip them.
			if(character.Health <= 0)
			{
				m_charactersBeingHit.Remove(character);
			}
		}
	}

	void RecycleEffect()
	{
		// Stops both the repeating TickDamage and any pending timed RecycleEffect.
		CancelInvoke();
		for(int index = 0; index < m_charactersBeingHit.Count; ++index)
		{
			m_charactersBeingHit[index].ReducedSpeed = 0.0f;
		}
		m_charactersBeingHit.Clear();
		VortexSkillEffectPool.Instance.Recycle(this);
	}
}
