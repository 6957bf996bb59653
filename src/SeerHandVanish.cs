/*
 * Animates a "_Vanish" float on the hands material. Whenever the animator's base-layer state
 * changes, a new blend starts from the current value, heading to -1 on entering the Run state and
 * to 1 otherwise, and it eases linearly over the vanish time. The material is set to 1 on wake.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SeerHandVanish : MonoBehaviour
{
	private const string c_vanishProperty = "_Vanish";
	private const string c_vanishLayerName = "Base Layer.Run";
	private const float c_maxVanishValue = 1.0f;
	private const float c_minVanishValue = -1.0f;
	private Animator m_animator = null;
	
	[SerializeField] private Material m_handsMaterial = null;
	
	private float m_lerpTime = 0.0f;
	private float m_vanishStartValue = 0.0f;
	private float m_vanishEndValue = 0.0f;
	[SerializeField] private float m_vanishTime = 0.35f;
	private int m_lastStateName = -1;
	
    void Awake ()
	{
		m_animator = GetComponent< Animator >();
		m_handsMaterial.SetFloat( c_vanishProperty, c_maxVanishValue );
	}
	
	void Update ()
	{
		AnimatorStateInfo currentStateInfo = m_animator.GetCurrentAnimatorStateInfo( 0 );
		if ( currentStateInfo.nameHash != m_lastStateName )
		{
			m_lerpTime = 0.0f;
			m_vanishStartValue = m_handsMaterial.GetFloat( c_vanishProperty );
			if ( currentStateInfo.IsName( c_vanishLayerName ) )
			{
				m_vanishEndValue = c_minVanishValue;
			}
			else
			{
				m_vanishEndValue = c_maxVanishValue;
			}
		}
		
		float vanishValue = m_handsMaterial.GetFloat( c_vanishProperty );
		if ( vanishValue != m_vanishEndValue )
		{
			m_lerpTime += Time.deltaTime;
			// Clamping keeps the lerp factor at most 1, e.g. with a 0.35-second vanish time and
			// 0.4 seconds elapsed the value lands exactly on the end value, which stops further
			// updates.
			m_lerpTime = Mathf.Min( m_lerpTime, m_vanishTime );
			vanishValue = Mathf.Lerp( m_vanishStartValue, m_vanishEndValue, m_lerpTime / m_vanishTime );
			m_handsMaterial.SetFloat( c_vanishProperty, vanishValue );
		}
		
		m_lastStateName = currentStateInfo.nameHash;
	}
}
