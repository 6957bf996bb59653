/*
 * Builds one HeroListItem row per hero name returned by CharacterManager.GetHeroes each time the
 * panel is enabled, and destroys every row on disable. Assigning Definition makes each row draw
 * itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroesPanel : MonoBehaviour 
{
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private GameObject m_heroListItemPrefab;

	private List<GameObject> m_listItems;

	void Awake() 
	{
		m_listItems = new List<GameObject>();
	}

	void OnEnable() 
	{
		string[] heroes = CharacterManager.GetHeroes();
		for( int i = 0, iLen = heroes.Length; i < iLen; ++i )
		{
			GameObject listItemGo = (GameObject)Instantiate( m_heroListItemPrefab, Vector3.zero, Quaternion.identity );
			listItemGo.transform.parent = m_grid.transform; 
			// Scale is reset after reparenting because setting the parent keeps the world scale.
			listItemGo.transform.localScale = Vector3.one;

			CharacterManager.Characters hero = CharacterManager.GetCharacterFromString( heroes[i] );
			HeroListItem heroListItem = listItemGo.GetComponent<HeroListItem>();
			heroListItem.Definition = CharacterManager.GetCharacterDefinition( hero );

			m_listItems.Add( listItemGo );
		}

		m_grid.Reposition();
	}
	
	void OnDisable() 
	{
		// Destroying and removing index 0 each pass empties the list and leaves nothing to rebuild
		// on the next enable.
		while (m_listItems.Count > 0)
		{
            GameObject.Destroy( m_listItems[ 0 ] );
			m_listItems.RemoveAt( 0 );
		}
		
		m_grid.Reposition();
	}
}
