/*
 * Activates, from a list of hero and GameObject pairs, only the objects that belong to one hero.
 * That hero either follows the currently selected hero, when m_useSelectedHero is set, or is set
 * from outside through SetHero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroGameObjectEnabler : MonoBehaviour
{
	[Serializable]
	public struct HeroGameObjectPair
	{
		public CharacterManager.Characters Character;
		public GameObject GameObject;
	}

	[SerializeField]
	private bool m_useSelectedHero;
	[SerializeField]
	private List<HeroGameObjectPair> m_heroGameObjectPairs;
	private CharacterManager.Characters m_hero;

	private void OnEnable()
	{
		if(m_useSelectedHero)
		{
			// Refreshed on each enable, since a hero switch while disabled was not heard.
			m_hero = GameState.CurrentHero;
		}
		UpdateGameObjects();
		
		GameState.OnCurrentHeroChanged += OnHeroChanged;
	}
	
	private void OnDisable()
	{
		GameState.OnCurrentHeroChanged -= OnHeroChanged;
	}

	private void Start()
	{
		UpdateGameObjects();
	}

	private void OnHeroChanged(CharacterManager.Characters previousHero, CharacterManager.Characters newHero)
	{
		// Without m_useSelectedHero, hero switches are ignored and only SetHero changes what is
		// shown.
		if(m_useSelectedHero)
		{
			m_hero = newHero;
			UpdateGameObjects();
		}
	}

	private void UpdateGameObjects()
	{
		for(int i=0, iMax=m_heroGameObjectPairs.Count; i<iMax; i++)
		{
			// Every pair whose character matches is activated and all others are deactivated, so
			// several objects may belong to one hero.
			m_heroGameObjectPairs[i].GameObject.SetActive(m_heroGameObjectPairs[i].Character == m_hero);
		}
	}

	public void SetHero(CharacterManager.Characters hero)
	{
		m_hero = hero;
		UpdateGameObjects();
	}
}
