using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager {

	// Define an AchievementHandler type delegate

	public delegate void AchievementHandler(Achievement achievement);

	// Define static event
	
	public static event AchievementHandler OnAchievementComplete;

	// Singleton

	static private AchievementManager m_instance = null;
	List<Achievement> m_achievements = new List<Achievement>();

	//
	// Accessors
	//

	public List<Achievement> Achievements {
		get {
			return m_achievements;
		}
	}
	
	public static AchievementManager Instance {
		get {
			// Created on first access.
			if(m_instance == null) {
				m_instance = new AchievementManager();
			}
			
			return m_instance;
		}
	}
	
	//
	// Public Methods
	//
	
	// Create a new achievement
	
	public void RegisterAchievement(string id, float[] goals, int[] rewards) {
		Achievement achievement = new Achievement(id, goals, rewards);
		m_achievements.Add(achievement);
	}

	//
	// Different ways to access an achievement
	//

	public Achievement GetAchievement(string id) {
		// The first match wins, so a duplicate id is never reached. Returns null if absent.
		for(int i = 0, iCount = m_achievements.Count; i < iCount; ++i) {
			if(m_achievements[i].Id == id) {
				return m_achievements[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Throws on an out-of-range index rather than returning null.
	/// </summary>
	public Achievement GetAchievement(int index) {
		return m_achievements[index];
	}

	//
	// Different ways to increment an achievement's value
	//

	public void IncrementAchievementValue(string achievementId, float increment) {
		Achievement achievement = GetAchievement(achievementId);
		if (achievement != null)
		{
			IncrementAchievementValue(achievement, increment);
		}
	}

	public void IncrementAchievementValue (int achievementIndex, float increment)
	{
		Achievement achievement = GetAchievement(achievementIndex);
		if (achievement != null)
		{
			IncrementAchievementValue(achievement, increment);
		}
	}

	public void IncrementAchievementValue (Achievement achievement, float increment)
	{
		// E.g. goals {10, 50}, value 8, +15: tier 0 pays out, the tier becomes 1 and the value is
		// 0, not 13.
		SetAchievementValue(achievement, achievement.Value + increment);
	}

	//
	// Different ways to set an achievement's value
	//

	public void SetAchievementValue(string achievementId, float value) {
		Achievement achievement = GetAchievement(achievementId);
		if (achievement != null)
		{
			SetAchievementValue(achievement, value);
		}
	}
	
	public void SetAchievementValue (int achievementIndex, float value)
	{
		Achievement achievement = GetAchievement(achievementIndex);
		SetAchievementValue(achievement, value);
	}

	public void SetAchievementValue (Achievement achievement, float value)
	{
		// cache this so we can detect OnAchievementComplete event
		bool wasComplete = achievement.Complete;

		// don't modify achievements that are complete
		if(wasComplete == true) return;

		// Per-tier rewards and Achievement.OnAchievementComplete fire inside this setter. This
		// event fires only once the final tier is done.
		achievement.Value = value;

		// Our definition of OnAchievementComplete is - we received a achievement value update that simulated 
		// an achievement complete event. We don't want to fire this off every time though so we can't
		// check for Complete, because when we receive a Complete event, we are pre-calculating the next tier
		// for the achievement AND we receive non achievement-completing value event updates - so we're not in 
		// a complete state but we haven't received notification that a chapter was completed. So cahce it off, 
		// do update, check for completeness, and then do event if conditions were met.

		if(wasComplete == false && achievement.Complete == true)
		{
			if(OnAchievementComplete != null) {
				OnAchievementComplete(achievement);
			}
		}
	}

	public Hashtable WriteToHashTable() {
		Hashtable achievements = new Hashtable();

		for(int i = 0, iCount = m_achievements.Count; i < iCount; ++i) {
			Achievement achievement = m_achievements[i];
			Hashtable achievementJSON = new Hashtable();

			achievementJSON["Value"] = achievement.Value;
			achievementJSON["Tier"] = achievement.CurrentTier;
			// Each value is a JSON string keyed by id, not a nested table. ReadFromHashTable
			// expects that form.
			achievements[achievement.Id] = MiniJSON.jsonEncode(achievementJSON);
		}

		return achievements;
	}

	/// <summary>
	/// Ids with no registered achievement are skipped. A missing Tier or Value key throws.
	/// </summary>
	public void ReadFromHashTable(Hashtable hashTable) {

		foreach(DictionaryEntry entry in hashTable)
		{
			Debug.Log (entry.Key);
			Debug.Log (entry.Value);
			string achievementId = entry.Key.ToString();
			Achievement achievement = GetAchievement(achievementId);

			if(achievement != null) {
				Hashtable achievementJSON = (Hashtable) MiniJSON.jsonDecode(entry.Value.ToString());
				// Tier must be set before Value. The setter clamps to the current tier's goal, and
				// a restored finished value then neither pays again nor advances.
				achievement.CurrentTier = int.Parse(achievementJSON["Tier"].ToString());
				// This bypasses SetAchievementValue, so the manager event never fires on load.
				achievement.Value = float.Parse(achievementJSON["Value"].ToString());
			}
		}
	}
}
