/*
 * Holds a list of panel GameObjects and switches between them by activating and deactivating them,
 * looked up by reference or by name. The last instance to wake becomes the static Instance. On
 * wake, the initial panel is activated and announced and every other listed panel is deactivated.
 * Each add or switch-in raises OnPanelAdded and logs an event, and each removal or switch-out
 * raises OnPanelRemoved. AddPanel leaves other panels active so panels can stack, while
 * SwitchPanel hides the source panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelManager : MonoBehaviour
{
	private static PanelManager m_instance;
	public static PanelManager Instance
	{
		get {return m_instance;}
	}
	
	public List<GameObject> m_managedPanels;
	
	public GameObject m_initialPanel;
	
	public delegate void PanelManagerHandler(GameObject panel);
	public static event PanelManagerHandler OnPanelAdded;
	public static event PanelManagerHandler OnPanelRemoved;
	
	private void FireEventPanelAdded(GameObject panel)
	{
		if(OnPanelAdded != null)
		{
			OnPanelAdded(panel);
		}
		
		bool hasLiked = GameState.Instance.HasLikedOnFacebook;
		// Example: a panel named "AchievementsPanel" logs "OnAchievementsPanelAdded".
		F84Flurry.LogEvent(string.Format("On{0}Added", panel.name), false);
	}

	private void FireEventPanelRemoved(GameObject panel)
	{
		if(OnPanelRemoved != null)
		{
			OnPanelRemoved(panel);
		}
	}

	private void Awake()
	{
		m_instance = this;
		
		int numPanels = m_managedPanels.Count;
		for(int i = 0; i < numPanels; i++)
		{
			GameObject panel = m_managedPanels[i];
			
			if(panel == m_initialPanel)
			{
				panel.SetActive(true);
				FireEventPanelAdded(panel);
			}
			else
			{
				panel.SetActive(false);
			}
		}
		
		if(GameState.Instance == null)
		{
			new GameState();
		}
	}
	
	private void OnEnable()
	{
	}
	
	public GameObject SwitchPanel(GameObject from, GameObject to)
	{
		// The source is disabled before the target is enabled, and the removal event comes before
		// the added event, so listeners see the old panel leave first.
		from.SetActive(false);
		to.SetActive(true);
		
		FireEventPanelRemoved(from);
		FireEventPanelAdded(to);
		
		return to;
	}

	public GameObject SwitchPanel(string from, string to)
	{
		GameObject fromPanel = null;
		GameObject toPanel = null;
		
		int numPanels = m_managedPanels.Count;
		for(int i = 0; i < numPanels; i++)
		{
			GameObject panel = m_managedPanels[i];
			
			// The loop does not stop early, so with duplicate names the last match wins. Because
			// of the else-if, a panel that matches from is never also taken as to, so two equal
			// names end in the error below.
			if(panel.name == from)
			{
				fromPanel = panel;
			}
			else if(panel.name == to)
			{
				toPanel = panel;
			}
		}
		
		// Both panels must be found. Otherwise nothing changes, the error is logged and null is
		// returned.
		if(fromPanel && toPanel)
		{
			return SwitchPanel(fromPanel, toPanel);
		}
		
		Debug.LogError("Couldn't switch panels. One of them is null. Make sure they're in the m_managedPanels List");
		return null;
	}
	
	public void SwitchPanel(GameObject from, string to)
	{
		int numPanels = m_managedPanels.Count;
		for(int i = 0; i < numPanels; i++)
		{
			GameObject panel = m_managedPanels[i];
			
			if(panel.name == to)
			{
				SwitchPanel(from, panel);
				return;
			}
		}
		
		Debug.LogError("Couldn't switch panels. One of them is null. Make sure they're in the m_managedPanels List");
	}
	
	public GameObject AddPanel(GameObject panel)
	{
		panel.SetActive(true);
		
		FireEventPanelAdded(panel);
		
		return panel;
	}
	
	public GameObject AddPanel(string panelName)
	{
		int numPanels = m_managedPanels.Count;
		for(int i = 0; i < numPanels; i++)
		{
			GameObject panel = m_managedPanels[i];
			
			if(panel.name == panelName)
			{
				return AddPanel(panel);
			}
		}
		
		// An unknown name returns null without logging or activating anything.
		return null;
	}
	
	public void RemovePanel(GameObject panel)
	{
		panel.SetActive(false);
		
		FireEventPanelRemoved(panel);
	}
	
	public void RemovePanel(string panelName)
	{
		GameObject panel = GetManagedPanelByName(panelName);
		
		if(panel)
		{
			RemovePanel(panel);
		}
		else
		{
			Debug.LogError(string.Concat("Couldn't remove panel: ", panelName, ". One of them is null. Make sure it's in the m_managedPanels List"));
		}
	}
	
	/// <summary>
	/// Every listed panel is deactivated and raises OnPanelRemoved, whether or not it was active.
	/// </summary>
	public void RemoveAllPanels()
	{
		int numPanels = m_managedPanels.Count;
		for(int i = 0; i < numPanels; i++)
		{
			RemovePanel(m_managedPanels[i]);
		}
	}
	
	private GameObject GetManagedPanelByName(string panelName)
	{
		int numPanels = m_managedPanels.Count;
		for(int i = 0; i < numPanels; i++)
		{
			GameObject panel = m_managedPanels[i];
			
			if(panel.name == panelName)
			{
				return panel;
			}
		}
		
		return null;
	}
	
	public GameObject GetPanel(string panelName)
	{
		return GetManagedPanelByName(panelName);
	}
}
