/*
 * Moves this object to the line renderer point whose index matches m_index. The parent
 * RaySkillEffect is first found in Start, so the OnEnable subscription only takes effect on later
 * re-enables.
 */
using UnityEngine;

public class RayVertexPositioner : MonoBehaviour
{
	private void OnEnable()
	{
		if (m_raySkillEffect)
			m_raySkillEffect.OnLineRendererPositionSet += OnLineRendererPositionSet;
	}
	
	private void Start()
	{
		m_raySkillEffect = GetComponentInParent<RaySkillEffect>();
		
		if (m_raySkillEffect)
			m_raySkillEffect.OnLineRendererPositionSet += OnLineRendererPositionSet;
	}
	
	private void OnDisable()
	{
		if (m_raySkillEffect)
			m_raySkillEffect.OnLineRendererPositionSet -= OnLineRendererPositionSet;
	}
	
	private void OnLineRendererPositionSet(int index, Vector3 position)
	{
		if (index != m_index)
		{
			return;
		}
		
		transform.localPosition = position;
	}
	
	private RaySkillEffect m_raySkillEffect;
	
	[SerializeField] private int m_index = 0;
}
