/*
 * A continuous beam that damages characters inside it at a fixed tick. Initialize parents it,
 * chooses a layer, reuses or replaces the ray prefab, restarts its particles and clears the hit
 * list. Each physics step FixedUpdate raycasts forward and shortens the box collider and line
 * renderer to the first hit. Trigger enter and exit keep a list of characters inside with their
 * entry time. Update procs each of them every m_tickRate seconds, and with buildAttack the damage
 * ramps up with time spent in the beam.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RaySkillEffectPool : SkillEffectPool< RaySkillEffect >
{
	private static RaySkillEffectPool m_instance;
	
	public static RaySkillEffectPool Instance
	{
		get
		{
			if( m_instance == null )
			{
				GameObject gameObject = new GameObject();
				gameObject.name = "RaySkillEffectPool";
				
				m_instance = gameObject.AddComponent< RaySkillEffectPool >();
				// Singleton pool created on first access, initialized with 1.
				m_instance.Initialize( 1 );
			}
			return m_instance;
		}
	}
}

/// <summary>
/// One entry per trigger entry: the character and the moment it entered, used to ramp damage.
/// </summary>
internal struct RayDamageData
{
	public Character m_hitcharacter;
	public DateTime m_rayStartDateTime;
	
	public RayDamageData( Character character, DateTime dateTime )
	{
		m_hitcharacter = character;
		m_rayStartDateTime = dateTime;
	}
}

public class RaySkillEffect : SkillEffect
{
	public delegate void RayLineHandler( int index, Vector3 position );
	
	/// <summary>
	/// Seconds between damage ticks; replaced by Initialize's tickRate.
	/// </summary>
	private float m_tickRate = 0.15f;
	
	private float m_range;
	/// <summary>
	/// Counts down in Update; Initialize does not reset it, so a reused effect continues from its
	/// last value.
	/// </summary>
	private float m_tick;
	
	private LineRenderer m_lineRenderer;
	private GameObject m_rayObject;
	private float m_rayDistance;
	
	private List< RayDamageData > m_charactersBeingHit = new List< RayDamageData >();
	
	private bool m_buildAttack;
	private float m_colliderBoxSizeX;
	private float m_colliderBoxSizeY;
	
	private string m_previousSkillName;
	
	/// <summary>
	/// Raised with the same index and local position each time a line renderer point is set, so
	/// listeners can mirror the beam.
	/// </summary>
	public event RayLineHandler OnLineRendererPositionSet;
	
	public void Initialize( Skill skill, Hashtable actionHashtable, Character attackingCharacter, Transform skillParent, float attack, float localPositionX, float localPositionY, float localPositionZ, float colliderBoxSizeX, float colliderBoxSizeY, float colliderBoxSizeZ, float stunDuration, float blindDuration, float burningDuration, bool isDestructible, bool isEnvironmentOnly, bool buildAttack, string rayPrefabName, float tickRate = 0.15f )
	{
		m_skill = skill;
		m_actionHashtable = actionHashtable;

		m_attack = attack;
		m_stunDuration = stunDuration;
		m_blindDuration = blindDuration;
		m_burningDuration = burningDuration;
		
		// The collider's z size doubles as the maximum beam length used by the raycast.
		m_range = colliderBoxSizeZ;
		m_buildAttack = buildAttack;
		m_tickRate = tickRate;
		
		m_transform.parent = skillParent;
		m_transform.localPosition = new Vector3( localPositionX, localPositionY, localPositionZ );
		m_transform.localRotation = Quaternion.identity;
		
		//Set the layer of the ray, so that the skill object hits the enemy layer when it collides
		m_attackingCharacter = attackingCharacter;
		bool isHero = CharacterManager.IsHero( m_attackingCharacter.CharacterClass );
		if( isEnvironmentOnly )
		{
			gameObject.layer = LayerMask.NameToLayer( "EnvironmentOnly" );
		}
		else if( isDestructible )
		{
			gameObject.layer = isHero ? LayerMask.NameToLayer( "PlayerWeaponDefault" ) : LayerMask.NameToLayer( "EnemyWeaponDefault" );
		}
		else
		{
			gameObject.layer = isHero ? LayerMask.NameToLayer( "PlayerWeapon" ) : LayerMask.NameToLayer( "EnemyWeapon" );
		}
		
		m_colliderBoxSizeX = colliderBoxSizeX;
		m_colliderBoxSizeY = colliderBoxSizeY;
		
		BoxCollider.size = new Vector3( colliderBoxSizeX, colliderBoxSizeY, colliderBoxSizeZ );
		// Centering at half the length makes the box span local z 0 to length; e.g. size 10 gives
		// center 5 and covers 0 to 10.
		BoxCollider.center = new Vector3( 0.0f , 0.0f, colliderBoxSizeZ / 2 );
		
		// The ray prefab object is kept across reuses while the skill name matches; a different
		// skill recycles the old object and instantiates rayPrefabName instead.
		if( m_rayObject == null || skill.name != m_previousSkillName )
		{
			if( skill.name != m_previousSkillName && m_previousSkillName != null && m_rayObject != null )
			{
				ResourceFactory.RecycleGameObject( m_rayObject );
			}
			
			//Instantiate the ray object, and parent to the object
			m_rayObject =  ResourceFactory.InstantiateResource( rayPrefabName, false, 4 );
			m_rayObject.transform.parent = m_transform;
			m_rayObject.transform.localPosition = Vector3.zero;
			m_rayObject.transform.localRotation = Quaternion.identity;
			m_previousSkillName = skill.name;
		}
		
		//Enable the ParticleSystem Simulations for the ray
		ParticleSystem[] systems = m_rayObject.GetComponentsInChildren< ParticleSystem >();
		foreach( ParticleSystem system in systems )
		{
			//Simulate one frame before playing so the particles start correctly
			system.Simulate( 1.0f / 60.0f, true );
			system.Play( true );
		}		
		
		// FixedUpdate writes point 1 of this LineRenderer every physics step.
		m_lineRenderer = m_rayObject.GetComponent< LineRenderer >();
		
		//Clear the character being hit list, to ensure that the object doesn't accidentally deal damage
		m_charactersBeingHit = new List< RayDamageData >();
	}

	private void FixedUpdate()
	{
		//Perform 1-tick ray detection
		Vector3 position = m_transform.TransformPoint( 0, 1, 0 );
		Vector3 direction = m_transform.forward;
		
		RaycastHit hitInfo = new RaycastHit();
		
		//By default the range is the max range
		float range = m_range;

		//If it hits, shorten the distance, and with it the collider box
		if( Physics.Raycast( position, direction, out hitInfo, m_range, 1 ) )
		{
			// Only layer mask 1 is tested, so only colliders on layer 0 shorten the beam.
			range = hitInfo.distance;
		}
		// E.g. m_range 10 and a hit at 4 give a box of depth 4 centered at z 2 and a line end at
		// (0, 0, 4); with no hit, depth stays 10.
		BoxCollider.size = new Vector3( m_colliderBoxSizeX, m_colliderBoxSizeY, range );
		BoxCollider.center = new Vector3( 0.0f, 0.0f, range / 2 );
		
		//Update the line renderer
		SetLineRendererPosition( 1, new Vector3( 0, 0, range ) );
		// Kept for OnTriggerStay, which places its environment event at the beam's end.
		m_rayDistance = range;
	}
	
	private void SetLineRendererPosition( int index, Vector3 position )
	{
		m_lineRenderer.SetPosition( index, position );
		if( OnLineRendererPositionSet != null )
		{
			OnLineRendererPositionSet( index, position );
		}
	}
	
	private void Update()
	{
		m_tick -= Time.deltaTime;
		// With the default 0.15 s, each tracked character is procced about 6 to 7 times per
		// second.
		if( m_tick <= 0 )
		{
			for( int i = 0; i < m_charactersBeingHit.Count; ++i )
			{
				ProcOnCharacter( m_charactersBeingHit[ i ] );
			}
			m_tick = m_tickRate;
		}
	}

	private void ProcOnCharacter( RayDamageData rayDamageData )
	{
		//The ray data can still be in the list after the game object has been destroyed
		if(rayDamageData.m_hitcharacter == null)
		{
			return;
		}
		
		TimeSpan timeSpan = DateTime.Now.Subtract( rayDamageData.m_rayStartDateTime );
		// Pulses are seconds in the beam divided by the attacker's RaySecondsOffset.
		float rayDamagePulses = (float)timeSpan.TotalSeconds / m_attackingCharacter.CharacterDefinition.RaySecondsOffset;
		
		float increment = 0.1f;
		// With buildAttack damage is m_attack × 0.1 × (whole pulses + 1); e.g. m_attack 50, offset
		// 0.5 and 1.2 s give pulses 2.4, so 50 × 0.1 × 3 = 15. Full damage is reached once pulses
		// reach 9.
		float attack = m_buildAttack ? m_attack * increment * ( (int)( rayDamagePulses + 1.0f) ) : m_attack;
		// Clamping caps the ramped value at m_attack and keeps it from going negative.
		attack = Mathf.Clamp( attack, 0.0f, m_attack );
		
		// A new AttackProperties is built on each proc because the damage value changes with each
		// character's time in the beam.
		AttackProperties = new AttackProperties( attack );
		AttackProperties.Attacker = m_attackingCharacter;
		AttackProperties.SkillUsed = m_skill;

		rayDamageData.m_hitcharacter.ApplyDamage( AttackProperties );
		if( rayDamageData.m_hitcharacter.Health <= 0 )
		{
			// Characters at zero health or less stop being tracked, but the event below still
			// fires for this proc.
			removeCharacterFromList( rayDamageData.m_hitcharacter );
		}
		
		FireSkillEffectEvent( "OnProc", m_actionHashtable, rayDamageData.m_hitcharacter, rayDamageData.m_hitcharacter.Transform, rayDamageData.m_hitcharacter.Transform.position );
	}
	
	private void OnTriggerEnter( Collider otherCollider )
	{
		//Track the other object if it has a character
		Character hitCharacter = otherCollider.GetComponent< Character >();
		
		if( hitCharacter == null )
			return;

		// Added even when invulnerable, so they are still procced; only the enter event is
		// withheld.
		m_charactersBeingHit.Add( new RayDamageData( hitCharacter, DateTime.Now ) );
		
		if( !hitCharacter.IsInvulnerable )
		{
			FireSkillEffectEvent( "OnTriggerEnter", m_actionHashtable, hitCharacter, null, Vector3.zero );
		}
	}

	private IEnumerator OnTriggerStay( Collider otherCollider )
	{
		//Wait for the next physics step before checking
		yield return new WaitForFixedUpdate();
		Character hitCharacter = otherCollider.GetComponent< Character >();

		if( hitCharacter == null )
		{
			// Only non-character colliders fire this event, placed at the current beam end.
			FireSkillEffectEvent( "OnEnvironmentTriggerStay", m_actionHashtable, null, null, m_transform.TransformPoint( 0, 0, m_rayDistance ) );
		}
	}
	
	private void OnTriggerExit( Collider otherCollider )
	{
		//Stop tracking the other object if it has a character
		Character hitCharacter = otherCollider.GetComponent< Character >();
		
		if( hitCharacter == null )
			return;
		
		removeCharacterFromList( hitCharacter );
	}
	
	private void removeCharacterFromList( Character character )
	{
		// Only the first matching entry is removed, and the loop stops there.
		for( int i = 0; i < m_charactersBeingHit.Count; ++i )
		{
			if( m_charactersBeingHit[ i ].m_hitcharacter == character )
			{
				m_charactersBeingHit.RemoveAt( i );
				break;
			}
		}
	}
}
