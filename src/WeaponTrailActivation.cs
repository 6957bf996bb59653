/*
 * Turns the weapon trail on each time this object is enabled and off when it is disabled. The
 * activation waits for the first LateUpdate after enabling.
 */
using UnityEngine;
using Xft;

public class WeaponTrailActivation : MonoBehaviour
{
	[SerializeField]
	private XWeaponTrail m_weaponTrail;

	private bool m_shouldActivate;
	
	private void Awake()
	{
		if (m_weaponTrail == null)
		{
			// If no trail is assigned in the inspector, the trail component on this same object is
			// used.
			m_weaponTrail = GetComponent<XWeaponTrail>();
		}
	}
	
	private void OnEnable()
	{
		m_shouldActivate = true;
	}
	
	private void LateUpdate()
	{
		if (m_shouldActivate)
		{
			m_weaponTrail.Activate();
			m_shouldActivate = false;
		}
	}
	
	private void OnDisable()
	{
		m_weaponTrail.Deactivate();
	}
}
