/*
 * Generic pool of skill effects of type T. New items get the configured collider type, and new or
 * recycled items wait inactive under the pool's transform. InitializeItem reactivates an item when
 * it is handed out.
 */
using UnityEngine;

public class SkillEffectPool< T > : Pool< T > where T : SkillEffect
{
	/// <summary>
	/// Read only when items are instantiated, so it must be set before any are created.
	/// </summary>
	private SkillEffect.ColliderType m_colliderType = SkillEffect.ColliderType.Box; //Default collider is the box type
	
	public SkillEffect.ColliderType ColliderType
	{
		set
		{
			m_colliderType = value;
		}
	}
	
	protected override T InstantiateItem()
	{
		T skillEffect = SkillEffect.CreateSkillEffectObject< T >( m_colliderType );
		skillEffect.Transform.parent = cachedTransform;
		skillEffect.gameObject.SetActive( false );
		
		return skillEffect;
	}
	
	protected override void InitializeItem( T item )
	{
		item.gameObject.SetActive( true );
	}
	
	protected override void RecycleItem( T item )
	{
		item.Transform.parent = cachedTransform;
		item.gameObject.SetActive( false );
	}
}
