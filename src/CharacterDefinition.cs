/*
 * Holds one character's stat and skill definitions, each an UpgradeableDefinition keyed by name,
 * along with progress flags and movement tuning values. LoadStatDataFromCharacterDefinitions and
 * LoadSkillDataFromSkillDefinitions must run first, because they create the two dictionaries.
 * LoadFromSaveData only updates entries that already exist in them, and every getter reads from
 * them. SaveData writes levels and upgrade start times as seconds under keys built from two fixed
 * prefixes and an id, and LoadFromSaveData turns those seconds back into ticks. Calculated values
 * pass a stored base and max through skillFormula, which grows with the square of the level.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;



public class CharacterDefinition {
	public delegate void ExperienceChangeHandler (int newValue);
	/// <summary>
	/// Raised only through the ExperiencePoints setter, with the new total. LoadFromSaveData writes
	/// the field directly, so loading a save does not raise it.
	/// </summary>
	public event ExperienceChangeHandler OnExperienceChange;
		
	/// <summary>
	/// Together with the id passed in, this prefix forms the key for the stats table in a save, so
	/// SaveData and LoadFromSaveData must be called with the same id.
	/// </summary>
	private const string CharacterSaveKey		= "CharacterStats_";
	private const string SkillSaveKey			= "SkillDefinitions_";
	public static int MaxSelectablePlayerSkills = 4;
	
	public const float MaxLevel				= 100f;
	/// <summary>
	/// Divisor in skillFormula, so a level of 10 yields exactly the max value.
	/// </summary>
	public const float MaxStatLevel			= 10f;
	
	private bool m_isPlayerControlled;
	
	private CharacterManager.Characters m_characterClass;
	
	private float m_raySecondsOffset;
	private float m_height;
	
	// STAN STUFF, value should be set in character_definitions.json
	private float m_patrolSpeed;
	/// <summary>
	/// These three stay 0 when the definitions table has no matching key.
	/// </summary>
	private float m_stanAggroRadius;
	private float m_stanWakeUpRadius;
	private float m_stanMaxChaseDistance;
	
	
	public enum StatId {
		Health,
		Attack,
		Defense,
		Speed,
		CriticalHitChance,
		ExperienceGained
		
	}
	
	public float RaySecondsOffset {
		get {
			return m_raySecondsOffset;
		}
	}
	
	public float Height {
		get {
			return m_height;
		}
	}
	
	public float PatrolSpeed {
		get {
			return m_patrolSpeed;
		}
	}
	
	public float StanAggroRadius {
		get {
			return m_stanAggroRadius;
		}
	}
	
	public float StanWakeUpRadius {
		get {
			return m_stanWakeUpRadius;
		}
	}
	
	public float StanMaxChaseDistance {
		get {
			return m_stanMaxChaseDistance;
		}
	}
	
			
	private Dictionary<string, UpgradeableDefinition> m_statDefinitions;	
	private Dictionary<string, UpgradeableDefinition> m_skillDefinitions;
	
	public Dictionary<string, UpgradeableDefinition> StatDefinitions {
		get {
			return m_statDefinitions;
		}
	}
	
	public Dictionary<string, UpgradeableDefinition> SkillDefinitions {
		get {
			return m_skillDefinitions;
		}
	}
	
	public bool isPlayerControlled {
		get {
			return m_isPlayerControlled;
		}
	}
	
	public CharacterManager.Characters CharacterClass {
		get {
			return m_characterClass;
		}
		set {
			m_characterClass = value;
		}
	}
	
	
	// GAME INFO
	
	private int m_experiencePoints;
	private bool m_isRecruited;
	private bool m_hasCompletedStory;

	public int ExperiencePoints {
		get {
			return m_experiencePoints;
		}
		set {
			m_experiencePoints = value;
			
			if (OnExperienceChange!=null) 	{
				OnExperienceChange(m_experiencePoints);
			}	
		}
	}
	
	public bool IsRecruited {
		get
		{ 
			return m_isRecruited; 
		}
		set 
		{ 
			m_isRecruited = value; 
		}
	}

	public bool HasCompletedStory {
		get {
			return m_hasCompletedStory; 
		}
		set {
			m_hasCompletedStory = value;
		}
	}
	
	// We want this to never be NULL
	private ArrayList m_videosPlayed = new ArrayList();
	public ArrayList VideosPlayed {
		get {
			return m_videosPlayed; 
		}
	}
	
	/// <summary>
	/// Looked up from the MissionTracker singleton on every access, not stored here.
	/// </summary>
	public AvailableMission DispatchedToAiMission {
		get {
			return MissionTracker.Instance.GetMissionAssignedToDispatchedHero(m_characterClass);	
		}
	}
	
	/* * * *
	 * This will load in our character stats (char definitions) as well as our
	 * skills
	 */ 
	public void LoadFromSaveData(Hashtable saveData, string id) {
		if (saveData != null) {
			// Stat entries map a stat name to a table with Level and UpgradeTime, the same layout
			// that SaveData writes.
			Hashtable characterHashtable = (Hashtable)saveData[CharacterSaveKey+id];
			if (characterHashtable != null) {
				foreach(DictionaryEntry entry in characterHashtable) {
					Hashtable statContent	  = (Hashtable)entry.Value;				
					
					UpgradeableDefinition def;
					
					// Only stats already created by LoadStatDataFromCharacterDefinitions are
					// updated. A saved name with no definition is logged and ignored.
					m_statDefinitions.TryGetValue((string)entry.Key, out def);
					if (def != null) {
						// The saved level must be boxed as a double, as parsed numbers are here,
						// or this unboxing cast throws.
						def.Level = (int)(double)statContent["Level"];	
						long ticks	= long.Parse(statContent["UpgradeTime"].ToString());
						// The value is parsed as a whole number of seconds and multiplied by
						// 10,000,000 ticks per second. For example, 5 becomes 50,000,000 ticks.
						def.TimeUpgradeStarted = new DateTime(ticks * 10000000L);
						m_statDefinitions[(string)entry.Key] = def;
					} else {
						Debug.LogWarning("STAT DEFINITION EXISTS IN SAVE DATA BUT NOT IN XML: " + (string)entry.Key);
					}
				}
			}
					
					
			Hashtable skillsHashtable = (Hashtable)saveData[SkillSaveKey+id];
			if (skillsHashtable != null) {
				foreach(DictionaryEntry entry2 in skillsHashtable) {
					string key				  = (string)entry2.Key;
					Hashtable skillContent	  = (Hashtable)entry2.Value;
	
					
					UpgradeableDefinition skillDef;
					m_skillDefinitions.TryGetValue(key, out skillDef);
					if (skillDef != null) {
						skillDef.Level = (int)(double)skillContent["Level"];	
						long ticks	= long.Parse(skillContent["UpgradeTime"].ToString());
						skillDef.TimeUpgradeStarted = new DateTime(ticks *10000000L);
						// Entries without isSelected keep the value set at definition load, where
						// BasicAttack skills start selected.
						if (skillContent.ContainsKey("isSelected")) {
							skillDef.IsSelected = (bool)skillContent["isSelected"];	
						}
						m_skillDefinitions[key] = skillDef;
					} else {
						Debug.LogWarning("SKILL DEFINITION EXISTS IN SAVE DATA BUT NOT IN XML: "+key);
					}
				}
			}
							
			// Extras
			if (saveData.ContainsKey("ExperiencePoints")) {
				// These extras sit at the top level of the save table, beside the prefixed stat
				// and skill tables, which matches the layout SaveData produces.
				m_experiencePoints = (int)(double)saveData["ExperiencePoints"];
			}
			
			if (saveData.ContainsKey("IsRecruited")) {
				m_isRecruited = (bool)saveData["IsRecruited"];
			}
			
			if (saveData.ContainsKey("HasCompletedStory")) {
				m_hasCompletedStory = (bool)saveData["HasCompletedStory"];
			}
		
			m_videosPlayed = saveData.GetArrayList("videosplayed");
		}
	}
	
	/// <summary>
	/// Builds a fresh table in the layout that LoadFromSaveData reads back with the same id. Levels
	/// are stored as ints and times as seconds.
	/// </summary>
	public Hashtable SaveData(string id) {
		Hashtable characterHashtable	= new Hashtable();
		Hashtable characterDefs		= new Hashtable();
		characterHashtable[CharacterSaveKey + id] = characterDefs;
		
		foreach(KeyValuePair<string, UpgradeableDefinition> stat in m_statDefinitions) {
			Hashtable statHashtable = new Hashtable();
			characterDefs[stat.Key] = statHashtable;
			statHashtable["Level"] = stat.Value.Level;
			// Converts the start time to seconds, since LoadFromSaveData multiplies by ticks per
			// second. For example, 50,000,000 ticks is saved as 5.0.
			statHashtable["UpgradeTime"] = new TimeSpan(stat.Value.TimeUpgradeStarted.Ticks).TotalSeconds;
		}
		
		Hashtable skillHashtable	= new Hashtable();
		characterHashtable[SkillSaveKey + id]	= skillHashtable;
		
		foreach(KeyValuePair<string, UpgradeableDefinition> skill in m_skillDefinitions) {
			string key 			   = skill.Key;
			UpgradeableDefinition ud = skill.Value;

			Hashtable skillHashTable = new Hashtable();
			skillHashtable[key]		= skillHashTable;
			skillHashTable["Level"] = ud.Level;
			skillHashTable["UpgradeTime"] = new TimeSpan(ud.TimeUpgradeStarted.Ticks).TotalSeconds;	
			skillHashTable["isSelected"] = ud.IsSelected;
		}
		
		// Extras
		characterHashtable["ExperiencePoints"] = m_experiencePoints;
		characterHashtable["IsRecruited"] = m_isRecruited;
		characterHashtable["HasCompletedStory"] = m_hasCompletedStory;
		characterHashtable["videosplayed"] = m_videosPlayed;
		
		return characterHashtable;
	}
	
	/// <summary>
	/// Replaces every stat definition, so any levels loaded earlier are lost and LoadFromSaveData
	/// must run after this. The keys isPlayerControlled, and base and max for Health, Attack,
	/// Defense and Speed, are required. If any is missing, its lookup returns null and the unboxing
	/// cast throws.
	/// </summary>
	public void LoadStatDataFromCharacterDefinitions(Hashtable characterDefinitions) {
		m_statDefinitions = new Dictionary<string, UpgradeableDefinition>();
		
		m_isPlayerControlled = (bool)characterDefinitions["isPlayerControlled"];
		
		if (characterDefinitions.Contains("raySecondsOffset")) {
			m_raySecondsOffset = (float)(double)characterDefinitions["raySecondsOffset"];
		}
		
		if (characterDefinitions.Contains("height")) {
			m_height = (float)(double)characterDefinitions["height"];
		}
		
		UpgradeableDefinition definition = null;
		
		
		definition = new UpgradeableDefinition(StatId.Health.ToString());
		// Values are stored as floats under the same base and max names that
		// getCalculatedStatValue builds from the stat name.
		float baseHealth = (float)(double)characterDefinitions["baseHealth"];
		float maxHealth  = (float)(double)characterDefinitions["maxHealth"];
		definition.DefinitionData["baseHealth"] = baseHealth;
		definition.DefinitionData["maxHealth"] = maxHealth;
		m_statDefinitions[StatId.Health.ToString()] =  definition;
				
		definition = new UpgradeableDefinition(StatId.Attack.ToString());
		float baseAttack = (float)(double)characterDefinitions["baseAttack"];
		float maxAttack  = (float)(double)characterDefinitions["maxAttack"];
		definition.DefinitionData["baseAttack"] = baseAttack;
		definition.DefinitionData["maxAttack"] = maxAttack;
		m_statDefinitions[StatId.Attack.ToString()] =  definition;
		
		definition = new UpgradeableDefinition(StatId.Defense.ToString());
		float baseDefense = (float)(double)characterDefinitions["baseDefense"];
		float maxDefense  = (float)(double)characterDefinitions["maxDefense"];
		definition.DefinitionData["baseDefense"] = baseDefense;
		definition.DefinitionData["maxDefense"] = maxDefense;
		m_statDefinitions[StatId.Defense.ToString()] =  definition;
		
		definition = new UpgradeableDefinition(StatId.Speed.ToString());
		float baseSpeed = (float)(double)characterDefinitions["baseSpeed"];
		float maxSpeed  = (float)(double)characterDefinitions["maxSpeed"];
		definition.DefinitionData["baseSpeed"] = baseSpeed;
		definition.DefinitionData["maxSpeed"] = maxSpeed;
		m_statDefinitions[StatId.Speed.ToString()] =  definition;
		
		// Critical hit chance is created only when both its base and max keys exist. Otherwise it
		// has no entry, and the calculated getters return 0 for it.
		if (characterDefinitions.Contains("baseCriticalHitChance") && characterDefinitions.Contains("maxCriticalHitChance")) {
			definition = new UpgradeableDefinition(StatId.CriticalHitChance.ToString());
			float baseCriticalHitChance = (float)(double)characterDefinitions["baseCriticalHitChance"];
			float maxCriticalHitChance  = (float)(double)characterDefinitions["maxCriticalHitChance"];
			definition.DefinitionData["baseCriticalHitChance"] = baseCriticalHitChance;
			definition.DefinitionData["maxCriticalHitChance"] = maxCriticalHitChance;
			m_statDefinitions[StatId.CriticalHitChance.ToString()] =  definition;	
		}
		
		// Only the base key is checked here, so a table holding baseExperienceGained without
		// maxExperienceGained throws on the next line.
		if (characterDefinitions.Contains("baseExperienceGained")) {
			definition = new UpgradeableDefinition(StatId.ExperienceGained.ToString());
			float baseExperienceGained = (float)(double)characterDefinitions["baseExperienceGained"];
			float maxExperienceGained  = (float)(double)characterDefinitions["maxExperienceGained"];
			definition.DefinitionData["baseExperienceGained"] = baseExperienceGained;
			definition.DefinitionData["maxExperienceGained"] = maxExperienceGained;
			m_statDefinitions[StatId.ExperienceGained.ToString()] =  definition;
		}
		
		if (characterDefinitions.Contains("patrolSpeed")) {
			m_patrolSpeed			= (float)(double)characterDefinitions["patrolSpeed"];
		} else {
			// No patrol speed defined, fall back to the base speed
			m_patrolSpeed = baseSpeed;
		}
		
		if (characterDefinitions.Contains("stanAggroRadius")) {
			m_stanAggroRadius			= (float)(double)characterDefinitions["stanAggroRadius"];
		}
		
		if (characterDefinitions.Contains("stanWakeUpRadius")) {
			m_stanWakeUpRadius			= (float)(double)characterDefinitions["stanWakeUpRadius"];
		}
		
		if (characterDefinitions.Contains("stanMaxChaseDistance")) {
			m_stanMaxChaseDistance			= (float)(double)characterDefinitions["stanMaxChaseDistance"];
		}
		
	}
	
	/// <summary>
	/// Replaces every skill definition. A null table leaves an empty dictionary, so later skill
	/// lookups fail rather than throw.
	/// </summary>
	public void LoadSkillDataFromSkillDefinitions(Hashtable skillsHashtable) {
		m_skillDefinitions = new Dictionary<string, UpgradeableDefinition>();

		if (skillsHashtable==null) { 
			return;
		}

		foreach (DictionaryEntry entry in skillsHashtable) {
			string key	 = (string)entry.Key;
			UpgradeableDefinition ud = new UpgradeableDefinition(key);
			// Any skill whose name contains BasicAttack starts selected, and it uses up one of the
			// five slots counted by SelectSkillIfOpenSlot.
			if (key.Contains("BasicAttack")) {
				ud.IsSelected = true;	
			}
			
			Hashtable defs = (Hashtable)entry.Value;
			ud.DefinitionData = defs;
			m_skillDefinitions[key] = ud;
		}
	}
	

	/// <summary>
	/// Returns 0 when the stat or the value name is missing. The stored values are floats from the
	/// stat loader, so the cast unboxes cleanly.
	/// </summary>
	public float getStatValueByName(StatId statId, string valueName) {
		UpgradeableDefinition def;
		
		if (!m_statDefinitions.TryGetValue(statId.ToString(), out def)
			|| !def.DefinitionData.Contains(valueName)) {
			return 0.0f;	
		}
		
		return (float)def.DefinitionData[valueName];
	}
	
	public float getCalculatedStatValue(StatId statId) {
		string key = statId.ToString();
		
		if (!m_statDefinitions.ContainsKey(key)) {
			return 0.0f;
		}

		UpgradeableDefinition def = m_statDefinitions[key];

		// The keys are built from the enum name. For example, Health reads baseHealth and
		// maxHealth.
		float baseValue = def.getFloatValue("base" + key);
		float maxValue = def.getFloatValue("max" + key);

		return skillFormula(baseValue, maxValue, def.Level);
	}
	
	// This is used by the level up screen
	public float getCalculatedStatValueByLevel(StatId statId, int level) {
		string key = statId.ToString();
		
		if (!m_statDefinitions.ContainsKey(key)) {
			Debug.Log("CharacterDefinitions - Stat " + key + " was not found. Returning 0");
			return 0.0f;
		}
		
		UpgradeableDefinition def = m_statDefinitions[key];
		
		string baseKey = "base" + key;
		string maxKey  = "max" + key;
		float baseValue = def.getFloatValue(baseKey);
		float maxValue = def.getFloatValue(maxKey);

		// Uses the level passed in rather than the stored level, so the result can be previewed
		// for any level.
		return skillFormula(baseValue, maxValue, level);
	}
	
	public float getSkillValueByName(string skillName, string valueName) {
		if (!m_skillDefinitions.ContainsKey(skillName)) {
			Debug.Log("CharacterDefinitions - Skill Name was not found. Returning 0");
			return 0.0f;
		}
		
		return m_skillDefinitions[skillName].getFloatValue(valueName);
	}
	
	
	/// <summary>
	/// The value name gets base and max prefixes. For example, Damage reads baseDamage and
	/// maxDamage, and a missing skill returns 0.
	/// </summary>
	public float getCalculatedSkillValue(string skillName, string valueName) {
		UpgradeableDefinition def;

		if (!m_skillDefinitions.TryGetValue(skillName, out def)) {
			return 0.0f;	
		}
		
		float baseValue = def.getFloatValue("base" + valueName);
		float maxValue = def.getFloatValue("max" + valueName);
		
		float skillValue = skillFormula(baseValue, maxValue, def.Level);
				
		return skillValue;
	}

	// you stole this off of StatHolder, but we set the level max to be 10, not 100. I had to flip
	// the numbers around to make it work
	private float skillFormula(float baseValue, float maxValue, int level) {
		// Computes (max - base) * (level / 10)^2 + base in float math. For example, with base 10
		// and max 50, level 0 gives 10, level 5 gives 40 * 0.25 + 10 = 20, and level 10 gives 50.
		float skillValue = (maxValue - baseValue) * (level/MaxStatLevel) * (level/MaxStatLevel) + baseValue;
		return skillValue;
	}
	
	public UpgradeableDefinition getSkillByName(string skillName) {
		if (!m_skillDefinitions.ContainsKey(skillName)) {
			Debug.Log("CharacterDefinitions - Skill " +skillName + " not found. Returning null");
			return null;	
		}
		
		return m_skillDefinitions[skillName];	
	}
	
	public UpgradeableDefinition getStatByName(StatId statId) {
		string key = statId.ToString();
		if (!m_statDefinitions.ContainsKey(key)) {
			Debug.Log("CharacterDefinitions - Stat " + key + " not found. Returning null");
			return null;	
		}
		
		return m_statDefinitions[key];	
	}
	
	/// <summary>
	/// Counts the selected skills across the whole dictionary, then selects the named skill if
	/// fewer than five are selected. The indexer throws if skillName is not a key.
	/// </summary>
	public void SelectSkillIfOpenSlot(string skillName) {
		int numSkillsSelected = 0;
		foreach (KeyValuePair<string, UpgradeableDefinition> skillDefKeyValuePair in m_skillDefinitions) {
			
			UpgradeableDefinition ud = skillDefKeyValuePair.Value;
			if (ud.IsSelected) 				numSkillsSelected++;
		}
		
		// With 4 selected, the named skill is marked as well. With 5 selected, the call does
		// nothing. A skill that is already selected still counts toward the total.
		if (numSkillsSelected < 5) { // basic attack plus 4
			m_skillDefinitions[skillName].IsSelected = true;
		}
	}
	
	
	
	/// <summary>
	/// Speed and ExperienceGained are skipped. The loop stops at the first other stat below max
	/// level, and it returns true when there are no stats.
	/// </summary>
	public bool AreAllStatsMaxedOut() {
		bool all_maxed = true;
		
		// this is the dumbest thing ever
		foreach(KeyValuePair<string,UpgradeableDefinition> kvp in this.StatDefinitions) {
			UpgradeableDefinition stat = kvp.Value;

			if (stat.UpgradeType==StatId.Speed.ToString()||stat.UpgradeType==StatId.ExperienceGained.ToString()) {
				continue;	
			} else {
				if (!stat.HasReachedMaxLevel) {
					all_maxed = false;	
					break;
				}
			}
		}	
		
		return all_maxed;
	}
	
	
	public static CharacterDefinition.StatId GetStatIdFromString(string value) {
		// The match is case-sensitive, and a name not in StatId throws ArgumentException.
		return (CharacterDefinition.StatId)Enum.Parse(typeof(CharacterDefinition.StatId), value);
	}
}
