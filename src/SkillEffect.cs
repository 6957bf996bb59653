/*
 * Base for pooled skill effects. It holds the attacker, attack value, status durations, a cached
 * transform, one collider viewable as a box or a sphere, and the AttackProperties handed to hit
 * characters. CreateSkillEffectObject builds the GameObject that pools instantiate.
 * FireSkillEffectEvent runs Skill.ProcessEvent as a coroutine on GameplayManager, so deactivating
 * a recycled effect does not stop an event already started.
 */
using System.Collections;
using UnityEngine;

public class SkillEffect : MonoBehaviour
{
	public enum ColliderType
	{
		None,
		Box,
		Sphere 
	}
	
	protected Character m_attackingCharacter;
	protected float m_attack;
	protected float m_stunDuration;
	protected float m_blindDuration;
	protected float m_burningDuration;

	private Collider m_collider;
	
	protected Transform m_transform;
	
	protected string m_hitPrefabName;
	protected Hashtable m_actionHashtable;
	protected Skill m_skill;
	
	protected bool m_isEnvironmentalAttack;
	
	private AttackProperties m_attackProperties;
	public AttackProperties AttackProperties
	{
		get
		{
			return m_attackProperties;
		}
		set
		{
			m_attackProperties = value;
		}
	}
	
	public Transform Transform
	{
		get
		{
			return m_transform;
		}
		set
		{
			m_transform = value;
		}
	}
	
	public Collider Collider
	{
		get
		{
			return m_collider;
		}
		set
		{
			m_collider = value;
		}
	}
	
	public BoxCollider BoxCollider
	{
		get
		{
			// Casting a SphereCollider here throws InvalidCastException; with no collider the
			// result is null.
			return ( (BoxCollider)m_collider );
		}
		set
		{
			m_collider = value;
		}
	}
	
	public SphereCollider SphereCollider
	{
		get
		{
			return ( (SphereCollider)m_collider );
		}
		set
		{
			m_collider = value;
		}
	}
	
	public static T CreateSkillEffectObject< T >( ColliderType colliderType ) where T : SkillEffect
	{
		GameObject skillEffectObject = new GameObject();
		// The object is named after the concrete effect type and tagged "Weapon".
		skillEffectObject.name = typeof( T ).Name;
		skillEffectObject.tag = "Weapon";
		
		T skillEffect = skillEffectObject.AddComponent< T >();
		// Caches the transform that subclasses use through m_transform.
		skillEffect.Transform = skillEffect.transform;
		// ColliderType.None adds no collider, leaving m_collider null.
		switch( colliderType )
		{
		case SkillEffect.ColliderType.Box:
			skillEffect.BoxCollider = skillEffectObject.AddComponent< BoxCollider >();
			skillEffect.BoxCollider.isTrigger = true;
			break;
		case SkillEffect.ColliderType.Sphere:
			skillEffect.SphereCollider = skillEffectObject.AddComponent< SphereCollider >();
			skillEffect.SphereCollider.isTrigger = true;
			break;
		}
		
		// Gravity is off by default; subclasses change it where they need it.
		Rigidbody rigidbody = skillEffectObject.AddComponent< Rigidbody >();
		rigidbody.useGravity = false;
		
		return skillEffect;
	}
	
	protected void FireSkillEffectEvent( string eventName, Hashtable actionHashtable, Character targetCharacter, Transform targetTransform, Vector3 eventWorldPosition )
	{
		// Supplies this effect's own skill and attacker to the static overload.
		FireSkillEffectEvent( eventName, m_skill, actionHashtable, m_attackingCharacter, targetCharacter, targetTransform, eventWorldPosition );
	}
	
	public static void FireSkillEffectEvent( string eventName, Skill skill, Hashtable actionHashtable, Character attackingCharacter, Character targetCharacter, Transform targetTransform, Vector3 eventWorldPosition )
	{
		GameplayManager.Instance.StartCoroutine(
			Skill.ProcessEvent( eventName, skill, actionHashtable, attackingCharacter, targetCharacter, targetTransform, eventWorldPosition, 0 ) );
	}
}
