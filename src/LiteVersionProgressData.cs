/*
 * Holds one character's lite-version mission counts and converts them to and from a hashtable with
 * the keys "character", "missionsComplete" and "numMissions". The character is stored as its enum
 * name.
 */
using UnityEngine;
using System.Collections;

public class LiteVersionProgressData : MonoBehaviour
{
	public CharacterManager.Characters character;
	public int missionsComplete;
	public int numMissions;

	public LiteVersionProgressData(CharacterManager.Characters character, int missionsComplete, int numMissions)
	{
		this.character = character;
		this.missionsComplete = missionsComplete;
		this.numMissions = numMissions;
	}

	public static LiteVersionProgressData Decode(Hashtable hashtable)
	{
		// Enum.Parse throws when the name is missing or not a member of Characters. Missing counts
		// fall back to 0.
		CharacterManager.Characters char_ = (CharacterManager.Characters)System.Enum.Parse(typeof(CharacterManager.Characters), hashtable.GetString("character", string.Empty));
		int missionsComplete = hashtable.GetInt("missionsComplete", 0);
		int numMissions = hashtable.GetInt("numMissions", 0);
		
		return new LiteVersionProgressData(char_, missionsComplete, numMissions);
	}

	public static Hashtable Encode(LiteVersionProgressData liteVersionProgressData)
	{
		Hashtable hashTable = new Hashtable();
		
		// Storing the enum's name instead of its number keeps this string in the form that Decode
		// parses back.
		hashTable["character"] = liteVersionProgressData.character.ToString();
		hashTable["missionsComplete"] = liteVersionProgressData.missionsComplete;
		hashTable["numMissions"] = liteVersionProgressData.numMissions;
		
		return hashTable;
	}
}
