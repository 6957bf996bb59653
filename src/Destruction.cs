/*
 * Tracks a destruction objective. Awake finds the destructible characters under this object and
 * subscribes to their deaths. It scales the target count by destructionPercent. Each death lowers
 * the count, and completion fires when it reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Hero Command/Maps/Objectives/Destruction")]
public class Destruction : Objective
{
	public List<Character> DestructibleObjects
	{
		get{ return m_destructibleObjects; }
	}
	
	public override float Progress
	{
		get{ return (float)(m_totalObjectsToDestroy - m_numObjectsToDestroy) / (float)m_totalObjectsToDestroy; }	
	}
	
	public override string ProgressDescription
	{
		get{ return base.ProgressDescription + " (" + (m_totalObjectsToDestroy - m_numObjectsToDestroy) + " / " + m_totalObjectsToDestroy + ")"; }
	}
	
	public override ObjectiveType Type
	{
		get{ return ObjectiveType.Destruction; }
	}

	/// <summary>
	/// Fraction of the found destructibles that must die, from 0 to 1.
	/// </summary>
	[Range(0.0f, 1.0f)] public float destructionPercent = 1.0f;
	
	private List<Character> m_destructibleObjects;
	private int m_numObjectsToDestroy;
	private int m_totalObjectsToDestroy;
	
	private void Awake()
	{
		m_destructibleObjects = new List<Character>();
		
		Character[] allCharacters = gameObject.GetComponentsInChildren<Character>();
		for (int i= 0, charCount = allCharacters.Length; i < charCount; i++)
		{
			Character character = allCharacters[i];

			if (CharacterManager.IsDestructible(character.CharacterClass))
			{
				m_destructibleObjects.Add(character);
				character.OnCharacterDeath += OnDestroyDestructibleObject;
				m_numObjectsToDestroy++;
			}
		}

		// Worked example: 7 destructibles at 0.5 gives floor(3.5) = 3 to destroy.
		m_numObjectsToDestroy = (int) Mathf.Floor(m_numObjectsToDestroy * destructionPercent);
		m_totalObjectsToDestroy = m_numObjectsToDestroy;
	}
	
	private void OnDestroyDestructibleObject(Character destructibleObject)
	{
		// Unsubscribing means each object can count at most once.
		destructibleObject.OnCharacterDeath -= OnDestroyDestructibleObject;
		// Deaths after the target is met are ignored, so the count never goes below zero.
		if (m_numObjectsToDestroy <= 0)
		{
			return;
		}
		m_numObjectsToDestroy--;
		if (m_numObjectsToDestroy <= 0)
		{
			FireCompleteEvent();
		}
		FireProgressUpdateEvent();
	}
	
	protected override void OnGameplayContinue (GameplayManager gameplayManager)
	{
		base.OnGameplayContinue(gameplayManager);
		
		// Re-fires completion after a continue if the target had already been met.
		if (m_numObjectsToDestroy <= 0)
		{
			FireCompleteEvent();			
		}
	}
}
