/*
 * Keeps each character's lite-version mission progress in a singleton that is created on first
 * use, keyed by the name of the character's enum value. GetCharacterProgress creates a default
 * entry of 0 completed out of DefaultNumMissions on first request. SetCharacterProgress adds an
 * entry or updates one in place. Encode and Decode convert the whole map to and from a hashtable
 * that holds a "liteVersionProgress" list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LiteVersionManager
{
	public const int DefaultNumMissions = 5;
	
	private static LiteVersionManager m_instance;
	
	/// <summary>
	/// Keyed by character.ToString(), the same string that Decode uses to re-key entries.
	/// </summary>
	private Dictionary<string, LiteVersionProgressData> m_liteVersionProgressData;
	
	//-------------------------------------------------------------
	public LiteVersionManager()
	{
		m_liteVersionProgressData = new Dictionary<string, LiteVersionProgressData>();
	}
	
	//-------------------------------------------------------------
	public static LiteVersionManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new LiteVersionManager();
			}
			
			return m_instance;
		}
	}
	
	//-------------------------------------------------------------
	public Dictionary<string, LiteVersionProgressData> LiteVersionProgressData
	{
		get
		{
			return m_liteVersionProgressData;
		}
	}
	
	//-------------------------------------------------------------
	public LiteVersionProgressData GetCharacterProgress(CharacterManager.Characters character)
	{
		if (!m_liteVersionProgressData.ContainsKey(character.ToString()))
		{
			// Missing characters get a default entry first, so the lookup below always finds a
			// key.
			SetCharacterProgress(character, 0, DefaultNumMissions);
		}
		
		return m_liteVersionProgressData[character.ToString()];
	}
	
	//-------------------------------------------------------------
	public void SetCharacterProgress(CharacterManager.Characters character, int missionsComplete, int numMissions)
	{
		LiteVersionProgressData progressData;
		
		if (!m_liteVersionProgressData.ContainsKey(character.ToString()))
		{
			progressData = new LiteVersionProgressData(character, missionsComplete, numMissions);
			m_liteVersionProgressData.Add(character.ToString(), progressData);
		}
		else
		{
			// An existing entry is changed in place rather than replaced, so objects returned
			// earlier by GetCharacterProgress see the new counts.
			progressData = m_liteVersionProgressData[character.ToString()];
			progressData.missionsComplete = missionsComplete;
			progressData.numMissions = numMissions;
		}
		
		// The logged value uses integer division, so 3 of 5 logs 0 and 5 of 5 logs 1. numMissions
		// 0 logs 0 instead of dividing.
		Debug.Log("Set " + character + " lite version percentage to " + (numMissions > 0 ? missionsComplete / numMissions : 0));
	}

	//-------------------------------------------------------------
	public Hashtable Encode()
	{
		Debug.Log("LiteVersionManager::Encode()");
		
		Hashtable hashTable = new Hashtable();
		
		hashTable.Add("liteVersionProgress", new ArrayList());
		ArrayList liteVersionProgressTable = (ArrayList)hashTable["liteVersionProgress"];
		
		foreach(KeyValuePair<string, LiteVersionProgressData> progressData in m_liteVersionProgressData)
		{
			// global:: is needed because this class's LiteVersionProgressData property hides the
			// type of the same name.
			liteVersionProgressTable.Add(global::LiteVersionProgressData.Encode(progressData.Value));
		}
		
		Debug.Log(MiniJSON.jsonEncode(hashTable));
		return hashTable;
	}

	//-------------------------------------------------------------
	public void Decode(Hashtable hashtable)
	{
		Debug.Log("LiteVersionManager::Decode()");
		ArrayList liteVersionProgressTable = (ArrayList)hashtable["liteVersionProgress"];
		
		int count = liteVersionProgressTable.Count;
		for (int i = 0; i < count; i++)
		{
			LiteVersionProgressData progressData = global::LiteVersionProgressData.Decode((Hashtable)liteVersionProgressTable[i]);
			// Decoded entries overwrite by key. Characters not in the table keep their current
			// data, and when a character appears twice the last entry wins.
			m_liteVersionProgressData[progressData.character.ToString()] = progressData;
		}
	}
}
