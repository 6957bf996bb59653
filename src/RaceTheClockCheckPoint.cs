/*
 * When a Player-tagged collider enters, this sends its time bonus through the static event and
 * destroys itself, but only if a listener is subscribed.
 */
using UnityEngine;

public class RaceTheClockCheckPoint : MonoBehaviour 
{
	public delegate void OnAddTimeCheckPointHandler(float timeToAdd);
	public static event OnAddTimeCheckPointHandler OnAddTimeCheckPointEvent;

	[SerializeField] float m_timeToAdd = 10;

	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			if(OnAddTimeCheckPointEvent != null)
			{
				OnAddTimeCheckPointEvent(m_timeToAdd);
				Destroy(gameObject);
			}
		}
	}
}
