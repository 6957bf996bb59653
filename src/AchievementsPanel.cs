/*
 * Shows one list row for each achievement in AchievementManager and returns to whichever panel
 * opened it when Back or Escape is pressed. Display records that return target.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsPanel : MonoBehaviour
{
	public UIButton m_backButton;
	public UIGrid m_grid;
	
	public GameObject m_achievementListItemPrefab;
	
	private string m_fromPanel;
	public string FromPanel { set { m_fromPanel = value; } }
	
	/// <summary>
	/// Activates the managed panel named "AchievementsPanel" through PanelManager. It stores
	/// fromPanel, the name that onBackButtonPressed later passes to SwitchPanel to go back.
	/// </summary>
	public static void Display(string fromPanel)
	{
		GameObject panel = PanelManager.Instance.AddPanel("AchievementsPanel");
		AchievementsPanel script = panel.GetComponent<AchievementsPanel>();
		script.FromPanel = fromPanel;
	}
	
	private void Awake()
	{
		EventDelegate.Add(m_backButton.onClick, onBackButtonPressed);
		
		// Rows are built only here, and Awake runs once per object, so the list holds the
		// achievements present when the panel first activates.
		List<Achievement> achievements = AchievementManager.Instance.Achievements;
		int achievementCount = achievements.Count;
		for(int i = 0; i < achievementCount; i++)
		{
			GameObject go = (GameObject)Instantiate(m_achievementListItemPrefab, Vector3.zero, Quaternion.identity);
			m_grid.AddChild(go.transform);
			go.transform.localScale = Vector3.one;
			
			AchievementListItem script = go.GetComponent<AchievementListItem>();
			script.SetAchievement(achievements[i]);
		}
		
		// Lays out all rows in one pass after they have been added.
		m_grid.Reposition();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			onBackButtonPressed();
		}
	}
	
	private void onBackButtonPressed()
	{
		PanelManager.Instance.SwitchPanel(this.gameObject, m_fromPanel);
		
		SfxLibrary.Instance.OnUiBack();
	}
}
