/*
 * Lazily created singleton pool of BasicSkillEffect, living on a new GameObject and initialized
 * with 7 on first access to Instance.
 */
using UnityEngine;

public class BasicSkillEffectPool : SkillEffectPool<BasicSkillEffect>
{
	private static BasicSkillEffectPool m_instance;
	
	public static BasicSkillEffectPool Instance
	{
		get
		{
			if( m_instance == null )
			{
				GameObject gameObject = new GameObject();
				gameObject.name = "BasicSkillEffectPool";
				
				m_instance = gameObject.AddComponent< BasicSkillEffectPool >();
				m_instance.Initialize( 7 );
			}
			return m_instance;
		}
	}
}
