using System;
using UnityEngine;

/// <summary>
/// One spoken line: speaker, localization key and how many seconds it stays up.
/// </summary>
[System.Serializable]
public class Dialogue
{
	public CharacterManager.CharacterType m_characterType;
	public CharacterManager.Characters m_character;
	public string m_localizationId;
	public float m_duration = 3;
	
	
	public Dialogue(CharacterManager.Characters character, string localizationId = "", float duration = 3f)
	{
		m_character = character;
		m_localizationId = localizationId;
		m_duration = duration;
		
	}
	
	/// <summary>
	/// The name of the person who's speaking
	/// </summary>
	public string Speaker
	{
		get{ return  CharacterManager.GetCharacterName(m_character); }
	}
	
	/// <summary>
	/// What the character is saying
	/// </summary>
	public string Text
	{
		// Text is looked up on each read, so it follows the current language.
		get{ return Localization.Get(m_localizationId); }
	}
	
}
