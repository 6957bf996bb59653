using UnityEngine;
using System.Collections;

public class ProjectileSkillEffectPool : SkillEffectPool< ProjectileSkillEffect >
{
	private static ProjectileSkillEffectPool m_instance;
	
	public static ProjectileSkillEffectPool Instance
	{
		get
		{
			if( m_instance == null )
			{
				GameObject gameObject = new GameObject();
				gameObject.name = "ProjectileSkillEffectPool";
				
				m_instance = gameObject.AddComponent< ProjectileSkillEffectPool >();
				// The pool is created with an initial size of 2.
				m_instance.Initialize( 2 );
			}
			return m_instance;
		}
	}
}

public class ProjectileSkillEffect : SkillEffect
{
	private float m_duration;
	private float m_range;
	private Vector3 m_startPosition;
	private bool m_isDestructible;

	private GameObject m_projectilePrefab;
	private string m_projectilePrefabName;

	private float m_distanceInterval;
	private Vector3 m_lastIntervalPosition;
	
	public ProjectileSkillEffect()
	{
	}

	/// <summary>
	/// Picks one flight mode in priority order: lobbed at a target, straight at the AI's target,
	/// environmental, straight forward, or straight up.
	/// </summary>
	public void Initialize( Skill skill, Hashtable actionHashtable, Character attackingCharacter, Character targetCharacter, bool aimAtTargetCharacter, bool yVelocityOnly, float spawnDelay, float duration, float speed, float range, float worldPositionX, float worldPositionY, float worldPositionZ, float colliderBoxSizeX, float colliderBoxSizeY, float colliderBoxSizeZ, bool isDestructible, bool isEnvironmentOnly, bool isRotationFrozen, string projectilePrefabName, float distanceInterval, Vector3 targetPosition )
	{
		m_skill = skill;
		m_actionHashtable = actionHashtable;
		m_projectilePrefabName = projectilePrefabName;
		
		//Set the layer of the projectile, so that the skill object hits the enemy layer when it collides
		bool isHero = CharacterManager.IsHero( attackingCharacter.CharacterClass );
		bool isEnvironmental = CharacterManager.IsEnvironmental( attackingCharacter.CharacterClass );
		// Environment-only wins over destructible, and destructible uses the Default weapon layers
		// instead of the plain weapon layers.
		if( isEnvironmentOnly )
		{
			gameObject.layer = LayerMask.NameToLayer( "EnvironmentOnly" );
		}
		else if( isDestructible )
		{
			gameObject.layer = ( isHero || isEnvironmental ) ? LayerMask.NameToLayer( "PlayerWeaponDefault" ) : LayerMask.NameToLayer( "EnemyWeaponDefault" );
		}
		else
		{
			gameObject.layer = ( isHero || isEnvironmental ) ? LayerMask.NameToLayer( "PlayerWeapon" ) : LayerMask.NameToLayer( "EnemyWeapon" );
		}
		
		m_attackingCharacter = attackingCharacter;
		m_attack = m_attackingCharacter.Attack;
		m_range = range;
		m_duration = duration;
		m_distanceInterval = distanceInterval;
		// Interval events follow the straight-line path from the start, which a gravity arc does
		// not take, so the combination is reported.
		if( aimAtTargetCharacter && m_distanceInterval > 0 )
		{
			Debug.LogError( "ProjectileSkillEffect: Distance interval should not be used with gravity projectiles" );
		}
		
		BoxCollider.isTrigger = true;
		BoxCollider.size = new Vector3( colliderBoxSizeX, colliderBoxSizeY, colliderBoxSizeZ );
		// Environment-only projectiles are also treated as destructible, so they recycle on their
		// first trigger contact.
		m_isDestructible = isDestructible || isEnvironmentOnly;
		
		Vector3 startPosition = new Vector3( worldPositionX, worldPositionY, worldPositionZ );
		m_transform.position = startPosition;
		m_startPosition = startPosition;
		// The interval origin restarts at the spawn point, so a reused projectile does not fire
		// events for its previous flight.
		m_lastIntervalPosition = startPosition;
		
		Rigidbody rigidbody = m_transform.gameObject.GetComponent< Rigidbody >();
		if( rigidbody == null )
		{
			rigidbody = m_transform.gameObject.AddComponent< Rigidbody >();
		}
		rigidbody.freezeRotation = isRotationFrozen;
		AiController aiController = m_attackingCharacter.GetComponent< AiController >();
		
		if( targetCharacter != null && !isEnvironmental )
		{
			rigidbody.useGravity = true;
			
			//Aim at half the height of the target
			if( !isEnvironmentOnly )
			{
				// Environment-only shots aim at the target's feet; others aim at half its height.
				targetPosition.y += targetCharacter.Height / 2;
			}

			Vector3 distanceToTarget = targetPosition - startPosition;

			// Flight time is distance over speed; e.g. 10 units at speed 5 gives 2 seconds. A
			// speed of zero makes the time infinite and the velocity NaN.
			float time = Mathf.Abs( distanceToTarget.magnitude / speed );

			float velocityX = ( distanceToTarget.x / time );
			// Adds the height gravity removes over the flight, 0.5*g*t², so the arc lands on the
			// target; with g = 9.81 and t = 2 that is 19.62 extra units.
			float velocityY = ( ( (targetPosition.y) + (0.5f * -Physics.gravity.y * time * time) - startPosition.y ) / time);
			float velocityZ = ( distanceToTarget.z / time );
			rigidbody.velocity = new Vector3( velocityX, velocityY, velocityZ );
		}
		else if ( aimAtTargetCharacter && aiController != null )
		{
			Vector3 towards = aiController.TargetEnemy.transform.position - m_startPosition;
			rigidbody.velocity = towards.normalized * speed;
			m_transform.rotation = Quaternion.LookRotation( towards );
		}
		else if ( isEnvironmental )
		{
			if ( targetCharacter != null )
			{
				//Move on the horizontal plane only
				Vector3 towards = -( targetCharacter.transform.position - attackingCharacter.transform.position ).normalized * speed;
				towards.Set( towards.x, 0.0f, towards.z );
				rigidbody.velocity = towards;
			}
			else
			{
				rigidbody.useGravity = false;
				rigidbody.velocity = m_attackingCharacter.Transform.right * speed;
			}
		}
		else if ( !yVelocityOnly )
		{
			rigidbody.useGravity = false;
			rigidbody.velocity = attackingCharacter.Transform.forward * speed;
		}
		else if ( yVelocityOnly ) 
		{
			rigidbody.useGravity = true;
			rigidbody.velocity = Vector3.up * speed;
		}
		
		// Faces along the velocity; a zero velocity produces a zero look vector here.
		m_transform.rotation = Quaternion.LookRotation( rigidbody.velocity );

		Invoke( "Spawn", spawnDelay );
		
		//Set prefab active to false before the spawn, so that the particles don't jitter at the start
		gameObject.SetActive( false );
	}

	private void Spawn()
	{
		gameObject.SetActive( true );
		
		//Destroy existing Prefab if it exists
		Object.Destroy( m_projectilePrefab );
		
		//Instantiate the projectile prefab, and parent to the object
		m_projectilePrefab =  ResourceFactory.InstantiateResource( m_projectilePrefabName, false, 4 );
		m_projectilePrefab.transform.parent = m_transform;
		m_projectilePrefab.transform.localRotation = Quaternion.identity;
		m_projectilePrefab.transform.localPosition = Vector3.zero;
		
		//Enable the ParticleSystem Simulations for the propjectiles
		ParticleSystem[] systems = m_projectilePrefab.GetComponentsInChildren< ParticleSystem >();
		foreach( ParticleSystem system in systems )
		{
			//Simulate one frame before playing so the particles start correctly
			system.Simulate( 1.0f / 60.0f, true );
			system.Play( true );
		}		

		//Trigger the spawn SFX if an SFX manager is present
		if ( SfxLibrary.Instance != null )
		{
			//Pass the skill and attacker for proper sfx name lookup
			SfxLibrary.Instance.SfxProjectileSpawn( m_skill, m_attackingCharacter );
		}	
	}
	
	private void Update()
	{
		// A duration that starts at zero or below never counts down, so only the range limit
		// recycles the projectile.
		if( m_duration > 0 )
		{
			m_duration -= Time.deltaTime;
		}
		
		Vector3 localStartPosition = m_startPosition;
		Vector3 localTransformPosition = Transform.position;
		
		//Process distance intervals
		if( m_distanceInterval > 0 )
		{
			float magnitude = Vector3.Distance( m_lastIntervalPosition, localTransformPosition );
			// The while loop fires one event per full interval, so a fast projectile moving 3
			// intervals in one frame fires 3 events at evenly spaced points.
			while( magnitude >= m_distanceInterval )
			{
				Vector3 direction = ( localTransformPosition - m_lastIntervalPosition ).normalized;
				m_lastIntervalPosition += m_distanceInterval * direction;
				magnitude -= m_distanceInterval;
				FireSkillEffectEvent( "OnDistanceInterval", m_actionHashtable, null, null, m_lastIntervalPosition );
				
				//Trigger the interval SFX if an SFX manager is present
				if ( SfxLibrary.Instance != null )
				{
					SfxLibrary.Instance.SfxProjectileInterval( m_skill, m_attackingCharacter, m_actionHashtable );
				}	
			}
		}
		
		// Range is measured on the horizontal plane only, so climbing or falling does not count
		// toward it.
		localStartPosition.y = 0;
		localTransformPosition.y = 0;
		float distance = Vector3.Distance( localStartPosition, localTransformPosition );
		
		//Recycle the object when out of duration or range
		if( distance >= m_range || m_duration < 0 )
		{
			RecycleEffect();
		}
	}
	
	private void OnTriggerEnter( Collider otherCollider )
	{
		//Do not apply damage if effect is disabled
		if( !gameObject.activeSelf )
		{
			return;
		}
		
		//Fire the event if the other object has a character
		Character hitCharacter = otherCollider.GetComponent< Character >();
		// Destructible projectiles fire the event even on non-character hits, with a null
		// character.
		if( hitCharacter != null || m_isDestructible )
		{
			//Do not apply damage if invulerable.
			if( hitCharacter != null && hitCharacter.IsInvulnerable ) 
				return;

			FireSkillEffectEvent( "OnTriggerEnter", m_actionHashtable, hitCharacter, transform, transform.position );
		}
		
		// Recycles after any contact, including with an invulnerable character, since the early
		// return above only applies to characters.
		if( m_isDestructible )
		{
			//Trigger the destruct SFX if an SFX manager is present
			if ( SfxLibrary.Instance != null )
			{
				SfxLibrary.Instance.SfxProjectileDestruction( m_skill, m_attackingCharacter );
			}
		
			RecycleEffect();
		}
	}
	
	private void RecycleEffect()
	{
		ProjectileSkillEffectPool.Instance.Recycle( this );
	}
}
