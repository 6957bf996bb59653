/*
 * A test scene for skills. It spawns one chosen character class and one fixed target at
 * inspector-set positions, then draws an immediate-mode GUI to change the class, scale time and
 * fire any of the character's skills at the target. Start spawns both characters. Every later
 * change of class goes through SpawnCharacter, which tears down the previous character before
 * creating the new one, while the target stays the same for the whole session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillViewer : MonoBehaviour
{
	[SerializeField]
	private CharacterManager.Characters m_characterClass;
	private Character m_character;
	[SerializeField]
	private Transform m_characterSpawnPosition;
	[SerializeField]
	private CharacterManager.Characters m_targetClass;
	private Character m_target;
	[SerializeField]
	private Transform m_targetSpawnPosition;

	/// <summary>
	/// Start overwrites this with the inspector class, and after that the GUI text field edits it
	/// freely.
	/// </summary>
	private string m_characterClassName = "CaptainSteamhammer";
	
	private void Awake()
	{
		GameState gameState = new GameState();
	}
	
	private void Start()
	{
		m_characterClassName = m_characterClass.ToString();
		
		SpawnCharacter();
		
		// The target is spawned only once here, so every respawned character fires at this same
		// target.
		m_target = Character.SpawnCharacter(m_targetClass, m_targetSpawnPosition.position, Quaternion.identity, false, false, true, false, false);
	}
	
	private void OnGUI()
	{
		m_characterClassName = GUI.TextField(new Rect(5f, 5f, 200f, 25f), m_characterClassName);
		
		GUI.Label(new Rect(250f, 5f, 200f, 25f), "TimeScale: " + Time.timeScale);
		// The slider is limited to 0..1, so it can slow the game down or freeze it but never speed
		// it up.
		Time.timeScale = GUI.HorizontalSlider(new Rect(250f, 30f, 100f, 15f), Time.timeScale, 0f, 1f);
		
		if (GUI.Button(new Rect(5f, 30f, 100f, 25f), "Spawn"))
		{
			// The typed text must match an enum member name exactly; otherwise Enum.Parse throws
			// and no spawn happens.
			m_characterClass = (CharacterManager.Characters)Enum.Parse(typeof(CharacterManager.Characters), m_characterClassName);
			SpawnCharacter();
		}
		if (GUI.Button(new Rect(105f, 30f, 30f, 25f), "<"))
		{
			int iClass = (int)m_characterClass;
			iClass--;
			if (iClass < 0)
			{
				// Stepping back from index 0 wraps to the last member. This wrap, and the one for
				// ">", relies on the enum's values running 0 to count-1.
				iClass = Enum.GetValues(typeof(CharacterManager.Characters)).Length - 1;
			}
			
			m_characterClass = (CharacterManager.Characters)iClass;
			m_characterClassName = m_characterClass.ToString();
			SpawnCharacter();
		}
		if (GUI.Button(new Rect(135f, 30f, 30f, 25f), ">"))
		{
			int iClass = (int)m_characterClass;
			iClass++;
			if (iClass > Enum.GetValues(typeof(CharacterManager.Characters)).Length - 1)
			{
				iClass = 0;
			}
			
			m_characterClass = (CharacterManager.Characters)iClass;
			m_characterClassName = m_characterClass.ToString();
			SpawnCharacter();
		}
		
		if (m_character != null)
		{
			int i = 0;
			float x = 5f;
			float y = 60f;
			float height = 25f;
			float width = 125f;
			
			// Buttons stack downward in dictionary order at y = 60 + 25*i, so the third skill (i =
			// 2) sits at y = 110.
			Dictionary<string, UpgradeableDefinition> skills = m_character.CharacterDefinition.SkillDefinitions;
			foreach (KeyValuePair<string, UpgradeableDefinition> pair in skills)
			{
				UpgradeableDefinition skill = pair.Value;
				
				if (GUI.Button(new Rect(x, y + (height * i), width, height), skill.UpgradeType))
				{
					m_character.ActivateSkill(skill.UpgradeType, m_target);
				}
				
				++i;
			}
		}
	}
	
	private void SpawnCharacter()
	{
		if (m_character != null)
		{
			// The old character is taken off its team before its object is destroyed, so the team
			// no longer lists it.
			GameplayManager.Instance.TeamManager.GetTeamById(m_character.TeamId).RemoveMember(m_character);
			
			UnityEngine.Object.Destroy(m_character.gameObject);
			
			// Objects named TwinA and TwinB are looked up by name across the scene and removed
			// along with the old character.
			GameObject twinA = GameObject.Find("TwinA");
			GameObject twinB = GameObject.Find("TwinB");
			if (twinA)
			{
				GameObject.Destroy(twinA);
			}
			if (twinB)
			{
				GameObject.Destroy(twinB);
			}
		}
		
		// If there is no prefab, m_character still points at the destroyed object, and Unity's
		// null check then hides the skill buttons.
		if (CharacterManager.GetCharacterPrefab(m_characterClass) == null)
		{
			// Character doesn't exist, stop here
			
			return;
		}
		
		m_character = Character.SpawnCharacter(m_characterClass, m_characterSpawnPosition.position, Quaternion.identity, false, true, true, false, false);
		AiController aiController = m_character.GetComponent<AiController>();
		if (aiController)
		{
			// With its AI off, the character acts only through the skill buttons.
			aiController.enabled = false;
		}
	}
}
