/*
 * Tracks timed upgrades and completes them when their time is up. The Instance getter creates the
 * manager on a persistent object on first use, and UpgradingItem entries are registered with it.
 * Each frame, Update checks every item against GameState's clock. finishUpgrade raises the level,
 * clears the start time, drops the item, raises the finished event and logs analytics, and the
 * per-frame check then saves the game state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeManager : MonoBehaviour {
	private List<UpgradingItem> m_upgradingItems = new List<UpgradingItem>();

	public delegate void OnUpgradeFinishedHandler(UpgradeableDefinition upgradeableDefinition, CharacterManager.Characters character);
	public static event OnUpgradeFinishedHandler OnUpgradeFinishedEvent;
	
	public delegate void OnUpgradeRegisteredHandler(UpgradeableDefinition upgradeableDefinition, CharacterManager.Characters character);
	public static event OnUpgradeRegisteredHandler OnUpgradeRegisteredEvent;
	
	private static UpgradeManager m_instance;
	/// <summary>
	/// m_instance is set only by this getter, so a manager created any other way is never returned
	/// here.
	/// </summary>
	public static UpgradeManager Instance {
		get {
			if(m_instance == null)
			{
				GameObject gob = new GameObject("UpgradeManager");
				gob.AddComponent<UpgradeManager>();
				m_instance = gob.GetComponent<UpgradeManager>();
				GameObject.DontDestroyOnLoad(gob);
			}
			
			return m_instance;
		}
	}
	
	public void registerItem(UpgradingItem upgradeItem) {
		m_upgradingItems.Add(upgradeItem);
		
		if(OnUpgradeRegisteredEvent != null) {
			OnUpgradeRegisteredEvent(upgradeItem.UpgradeableDefinition, upgradeItem.Character);
		}
	}
	
	public void unregisterItem(UpgradingItem upgradeItem) {
		if(upgradeItem == null)
			return;
		
		m_upgradingItems.Remove(upgradeItem);
	}
	
	public void unregisterAll()
	{
		if(m_upgradingItems.Count ==0)
			return;
		
		// RemoveAll with an always-true predicate empties the list, just as Clear would.
		m_upgradingItems.RemoveAll(c => true);			
	}
	
	/// <summary>
	/// Matches on the exact definition reference and the character, and returns the first
	/// registered match or null.
	/// </summary>
	public UpgradingItem getUpgradingItem(UpgradeableDefinition upgradeableDef, CharacterManager.Characters character) {
		for(int i = 0; i < m_upgradingItems.Count;i++) {
			UpgradingItem item = m_upgradingItems[i];
			
			if(item.UpgradeableDefinition == upgradeableDef && item.Character == character)
				return item;
		}
		return null;
	}
	
	public void Update() {
		checkForUpgrades();
	}
	
	public void checkForUpgrades() {		
		for(int i = 0; i < m_upgradingItems.Count; i++) {
			UpgradingItem upgradingItem =  m_upgradingItems[i];			
			// An item finishes once strictly more seconds than TimeForUpgrade have passed since
			// the definition's TimeUpgradeStarted. For example, a 60 s upgrade finishes at 60.5 s
			// elapsed but not at exactly 60 s.
			if(GameState.NowTimeDateTime.Subtract(upgradingItem.UpgradeableDefinition.TimeUpgradeStarted).TotalSeconds > upgradingItem.TimeForUpgrade) {
				finishUpgrade(upgradingItem, false);
                // finishUpgrade removes the item from the list, so i steps back to check the entry
                // that has shifted into this slot.
                i--;
                GameState.Save();
			}
		}
	}
	
	public void finishUpgrade(UpgradingItem upgradeItem, bool userInitiated = false) {
		// The level is raised before the analytics parameters are built, so FromLevel is recovered
		// as Level - 1. For example, going from 3 to 4 logs FromLevel 3 and ToLevel 4.
		upgradeItem.UpgradeableDefinition.Level = upgradeItem.UpgradeableDefinition.Level + 1;
		upgradeItem.UpgradeableDefinition.TimeUpgradeStarted = System.DateTime.MinValue;
		
		m_upgradingItems.Remove(upgradeItem);
		
		if(OnUpgradeFinishedEvent != null)
			OnUpgradeFinishedEvent(upgradeItem.UpgradeableDefinition, upgradeItem.Character);
		
		CharacterDefinition characterDef = CharacterManager.GetCharacterDefinition(upgradeItem.Character);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("UpgradeType", upgradeItem.UpgradeableDefinition.UpgradeType);
		parameters.Add("FromLevel", (upgradeItem.UpgradeableDefinition.Level - 1).ToString());
		parameters.Add("ToLevel", upgradeItem.UpgradeableDefinition.Level.ToString());
		parameters.Add("SpentPremium", userInitiated.ToString());
		
		// The event name is built from GameState.CurrentHero, not from the upgraded item's
		// Character.
		F84Flurry.LogEventWithParameters("On" + GameState.CurrentHero.ToString() + "UpgradeCompleted", parameters, false);
	}


}

/// <summary>
/// Record of one upgrade in progress, holding the definition being upgraded, its character and the
/// upgrade length in seconds, all set only in the constructor. Remaining time is worked out afresh
/// on each read from the definition's start time.
/// </summary>
public class UpgradingItem {
	private UpgradeableDefinition m_upgradeableDefinition;
	private CharacterManager.Characters m_chararacter;
	private float m_timeForUpgrade;
	private string m_timeLeftString;
	
	public UpgradingItem(UpgradeableDefinition upgradeableDefinition, CharacterManager.Characters character, float timeForUpgrade) {
		m_upgradeableDefinition = upgradeableDefinition;
		m_chararacter = character;
		m_timeForUpgrade = timeForUpgrade;
	}
	
	public UpgradeableDefinition UpgradeableDefinition {
		get 
		{
			return m_upgradeableDefinition; 
		}
	}
	
	public CharacterManager.Characters Character {
		get 
		{
			return m_chararacter; 
		}
	}
	
	public float TimeForUpgrade {
		get 
		{
			return m_timeForUpgrade; 
		}
	}
	
	public string TimeLeft {
		get {
			return GameState.convertTimeToString(TimeRemaining);
		}
	}
	
	public System.TimeSpan TimeRemaining {
		get
		{
			System.DateTime nowTime = GameState.NowTimeDateTime;			
			System.TimeSpan timeElapsed =  nowTime.Subtract(m_upgradeableDefinition.TimeUpgradeStarted);
			
			// Remaining time is the upgrade length minus the elapsed seconds, and it goes negative
			// once overdue. For example, a 300 s upgrade with 120 s elapsed gives 180 s.
			System.TimeSpan timeRemaining = System.TimeSpan.FromSeconds(m_timeForUpgrade - (float)timeElapsed.TotalSeconds);
			return timeRemaining;
		}
	}
}
