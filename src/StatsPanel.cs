/*
 * Lists upgrade items for the current hero's stats and rebuilds the list each time the panel is
 * shown. OnEnable creates one prefab item per stat, except Speed and ExperienceGained, adds it to
 * the grid and records it in m_listItems. OnDisable destroys every item and empties the list.
 * Instance returns the most recent object to run Awake, and GetListItemByStatId finds a shown item
 * by its stat.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsPanel : MonoBehaviour 
{
	private CharacterDefinition m_definition;
	
	[SerializeField] private UIGrid m_grid;
	[SerializeField] private GameObject m_upgradeListItemPrefab;
	
	private List<CharacterUpgradeListItem> m_listItems;
	
	private UIScrollView m_scrollView;
	public UIScrollView ScrollView
	{
		get
		{
			// The scroll view is looked up, and given a UICenterOnChild, only on first access, so
			// the centring behaviour is added once.
			if (m_scrollView == null)
			{
				m_scrollView = GetComponentInChildren<UIScrollView>();
				
				var scrollCenterBehavior = m_scrollView.gameObject.AddComponent<UICenterOnChild>();
				scrollCenterBehavior.springStrength = 8f;
			}
			
			return m_scrollView;
		}
	}
	
	
	public List<CharacterUpgradeListItem> ListItems
	{
		get
		{
			return m_listItems;
		}
	}
	
	private static StatsPanel m_instance;
	public static StatsPanel Instance
	{
		get
		{
			return m_instance;
		}
	}
	
	private void Awake() 
	{
		m_instance = this;
		m_listItems = new List<CharacterUpgradeListItem>();
	}
	
	private void OnEnable() 
	{
		m_definition = CharacterManager.GetCharacterDefinition(GameState.CurrentHero);
		if (m_definition != null)
		{
			foreach (KeyValuePair<string, UpgradeableDefinition> stat in m_definition.StatDefinitions)
			{
				// Skip Speed and ExperienceGained
				if (
					stat.Value.UpgradeType == CharacterDefinition.StatId.Speed.ToString() ||
					stat.Value.UpgradeType == CharacterDefinition.StatId.ExperienceGained.ToString()
				   )
					continue;
			
				GameObject itemGob = (GameObject) Instantiate(m_upgradeListItemPrefab, Vector3.zero, Quaternion.identity);
				m_grid.AddChild(itemGob.transform);
				// Scale and position are reset after parenting so each item starts at unit scale
				// at the grid origin until Reposition lays the items out.
				itemGob.transform.localScale = Vector3.one;
				itemGob.transform.localPosition = Vector3.zero;
				
				UpgradeableDefinition definition = stat.Value;
				CharacterUpgradeListItem item = itemGob.GetComponent<CharacterUpgradeListItem>();
				item.Definition = definition;
				item.SetIconSprite(IconHelper.GetSpriteNameForStatId(definition.UpgradeType));
				item.checkForUpgrades();
					
				m_listItems.Add(item);
			}
		}
		
		m_grid.Reposition();
	}
	
	private void OnDisable()
	{
		while (m_listItems.Count > 0)
		{
			Destroy(m_listItems[0].gameObject);
			m_listItems.RemoveAt(0);
		}
		
		m_grid.Reposition();
	}
	
	public CharacterUpgradeListItem GetListItemByStatId(CharacterDefinition.StatId statId)
	{
		for (int i = 0, count = m_listItems.Count; i < count; i++)
		{
			CharacterUpgradeListItem item = m_listItems[i];
			UpgradeableDefinition definition = item.Definition;
			// Each item's UpgradeType is parsed back into a StatId, so every listed UpgradeType
			// must name a StatId member or Enum.Parse throws.
			CharacterDefinition.StatId id = (CharacterDefinition.StatId) System.Enum.Parse(typeof(CharacterDefinition.StatId), definition.UpgradeType);
			if (id == statId)
			{
				return item;
			}
		}
		
		return null;
	}
}
