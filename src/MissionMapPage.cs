/*
 * Page of the mission map whose Locked flag also shows or hides its lock overlay.
 */
using UnityEngine;

public class MissionMapPage : MonoBehaviour
{
	private bool m_locked;

	[SerializeField]
	private GameObject m_lockGameObject;

	public bool Locked
	{
		get
		{
			return m_locked;
		}
		set
		{
			m_locked = value;
			m_lockGameObject.SetActive(m_locked);
		}
	}
}
