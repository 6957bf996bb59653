/*
 * A pooled trigger volume that damages characters it touches on behalf of an attacking character.
 * Initialize parents it under the skill's transform and picks a physics layer. It also builds the
 * one AttackProperties used for every hit, sizes the box collider and schedules its own return to
 * BasicSkillEffectPool. OnTriggerEnter then applies that damage and fires the skill's
 * "OnTriggerEnter" event.
 */
using UnityEngine;
using System.Collections;

public class BasicSkillEffect : SkillEffect
{
	public BasicSkillEffect()
	{
	}

	/// <summary>
	/// Relies on m_transform and BoxCollider, which CreateSkillEffectObject sets when the pool
	/// creates the object with its default box collider.
	/// </summary>
	public void Initialize( Skill skill, Hashtable actionHashtable, float effectDuration, Character attackingCharacter, Transform skillParent, float attack, float localPositionX, float localPositionY, float localPositionZ, float colliderBoxSizeX, float colliderBoxSizeY, float colliderBoxSizeZ, string layer, float stunDuration, float blindDuration, float burningDuration )
	{
		m_skill = skill;
		m_actionHashtable = actionHashtable;
		m_transform.parent = skillParent;
		m_transform.localPosition = new Vector3( localPositionX, localPositionY, localPositionZ );
		m_transform.localRotation = Quaternion.identity;
		m_isEnvironmentalAttack = m_actionHashtable.GetBool( "isenvironmentalattack" );
		//Assign attacker's layer to this effect
		bool isHero = CharacterManager.IsHero( attackingCharacter.CharacterClass );
		bool isCivilian = CharacterManager.IsCivilian( attackingCharacter.CharacterClass );
		bool isExplodable = CharacterManager.IsExplodable( attackingCharacter.CharacterClass );
		bool isEnvironmental = CharacterManager.IsEnvironmental( attackingCharacter.CharacterClass );
		// A null or empty layer makes the side follow the attacker: heroes, civilians, explodables
		// and environmental characters get "PlayerWeapon", all others "EnemyWeapon".
		if( string.IsNullOrEmpty( layer ) )
		{
			gameObject.layer = ( isHero || isCivilian || isExplodable || isEnvironmental ) ? LayerMask.NameToLayer( "PlayerWeapon" ) : LayerMask.NameToLayer( "EnemyWeapon" );
		}
		else
		{
			gameObject.layer = LayerMask.NameToLayer( layer );
		}
		
		m_attackingCharacter = attackingCharacter;
		
		m_attack = attack;
		// This single AttackProperties instance is passed to every character hit during this
		// activation.
		AttackProperties = new AttackProperties( m_attack );
		AttackProperties.Attacker = attackingCharacter;
		AttackProperties.SkillUsed  = skill;
		AttackProperties.IsEnvironmentalAttack = m_isEnvironmentalAttack;
		
		m_stunDuration = stunDuration;
		m_blindDuration = blindDuration;
		m_burningDuration = burningDuration;

		BoxCollider.size = new Vector3( colliderBoxSizeX, colliderBoxSizeY, colliderBoxSizeZ );
		// With an effectDuration of 0 or less no recycle is scheduled, so the effect stays out of
		// the pool until recycled elsewhere.
		if( effectDuration > 0 )
		{
			Invoke( "RecycleEffect", effectDuration );
		}
	}
	
	private void OnTriggerEnter( Collider otherCollider )
	{
		//Apply damage to the other object if it has a character
		Character hitCharacter = otherCollider.GetComponent< Character >();
		if( hitCharacter != null )
		{
			//Do not apply damage if invulerable.
			if( hitCharacter.IsInvulnerable ) 
				return;
			
			//Immune to environmental attacks
			if ( hitCharacter.IsImmuneToEnvironmentalAttacks && true == m_isEnvironmentalAttack )
				return;
			
			hitCharacter.ApplyDamage( AttackProperties );
			
			// Reached only after damage was applied, so colliders without a Character and skipped
			// characters fire no event.
			FireSkillEffectEvent( "OnTriggerEnter", m_actionHashtable, hitCharacter, transform, transform.position );
		}
	}

 	private void RecycleEffect()
	{
		// Called by name through Invoke from Initialize.
		BasicSkillEffectPool.Instance.Recycle( this );
	}
}
