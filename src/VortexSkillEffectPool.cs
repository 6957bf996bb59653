/*
 * Lazily created singleton pool of VortexSkillEffect. ColliderType is set before Initialize(2), so
 * its items get sphere colliders.
 */
using UnityEngine;

public class VortexSkillEffectPool : SkillEffectPool< VortexSkillEffect >
{
	private static VortexSkillEffectPool m_instance;
	
	public static VortexSkillEffectPool Instance
	{
		get
		{
			if( m_instance == null )
			{
				GameObject gameObject = new GameObject();
				gameObject.name = "VortexSkillEffectPool";
				
				m_instance = gameObject.AddComponent< VortexSkillEffectPool >();
				m_instance.ColliderType = SkillEffect.ColliderType.Sphere;
				m_instance.Initialize(2);
			}
			return m_instance;
		}
	}
}
