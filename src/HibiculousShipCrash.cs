/*
 * Hides the crash object on wake, then swaps the ship object for the crash object when OnShipCrash
 * is called.
 */
using UnityEngine;

public class HibiculousShipCrash : MonoBehaviour
{
	[SerializeField] private GameObject m_ship = null;
	[SerializeField] private GameObject m_crash = null;
	
    void Awake ()
	{
		m_crash.SetActive( false );	
	}
	
	void OnShipCrash()
	{
		Debug.Log( "Ship crashed!" );
		m_ship.SetActive( false );	
		m_crash.SetActive( true );	
	}
}
