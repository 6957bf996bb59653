/*
 * Collects one report entry per mission into an NGUI grid and raises OnClose with itself when OK
 * is pressed, leaving the closing to whoever listens. Entries live only while the panel is
 * enabled: disabling destroys them all and starts an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroReportsPanel : MonoBehaviour 
{
	public delegate void CloseHandler( HeroReportsPanel heroReportsPanel );
	public event CloseHandler OnClose;

	[SerializeField] private UIGrid m_grid;
	[SerializeField] private GameObject m_heroReportEntryPrefab;
	[SerializeField] private UIButton m_okButton;

	private List<GameObject> m_heroReportEntries;

	void Awake() 
	{
		m_heroReportEntries = new List<GameObject>();

		// Set, unlike Add, replaces any handlers already on the button.
		EventDelegate.Set( m_okButton.onClick, OnOkButtonClick);
	}
	
	public void AddHeroReportEntryForMission( AvailableMission availableMission )
	{
		// The child is made under the grid and then registered with it, so it is positioned by the
		// grid.
		GameObject heroReportEntryGo = NGUITools.AddChild( m_grid.gameObject, m_heroReportEntryPrefab );
		m_grid.AddChild( heroReportEntryGo.transform );
		HeroReportEntry heroReportEntry = heroReportEntryGo.GetComponent<HeroReportEntry>();
		heroReportEntry.Mission = availableMission;

		m_heroReportEntries.Add( heroReportEntryGo );
	}

	private void DestroyAllEntries()
	{
		for ( int i = 0, count = m_heroReportEntries.Count; i < count; ++i )
		{
			GameObject heroReportEntryGo = m_heroReportEntries[ i ];
			NGUITools.Destroy( heroReportEntryGo );
		}
		// A fresh list is used so the destroyed objects are no longer referenced.
		m_heroReportEntries = new List<GameObject>();
	}

	void OnDisable()
	{
		DestroyAllEntries();
	}

	void OnOkButtonClick()
	{
		if ( OnClose != null )
			OnClose( this );
	}
}
