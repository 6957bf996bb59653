/*
 * Builds the pre-level skill picker for the current hero. On enable it puts up to four skills in a
 * selected grid and the rest in an unselected grid, and drops then shuffle buttons between the
 * two. Each grid reposition broadcasts a display refresh that writes selection flags into the
 * skill definitions. On disable, the edited hero definition is passed back to the player
 * character. Button events arrive through SkillSelectionButton's static events, which are
 * subscribed only while enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillSelectionWidget : MonoBehaviour {
	
	[SerializeField] private UIGrid m_selectedGrid;
	[SerializeField] private UIGrid m_unselectedGrid;
	[SerializeField] private GameObject m_skillDragItemPrefab;
	[SerializeField] private GameObject m_skillSelectionTipPrefab;
	
	/// <summary>
	/// The one tip popup currently shown, or null; pressing a button toggles it.
	/// </summary>
	private GameObject m_skillSelectionTip;
	
	/// <summary>
	/// Slots filled in the selected grid on enable; the drop handler uses the literal 4 for the
	/// same count.
	/// </summary>
	private const int MaxSelectableSkills = 4;
	private CharacterDefinition m_definition;
	
	private void OnEnable()
	{
		SkillSelectionButton.OnSkillSelectionButtonDropped += OnSkillButtonDropped;
		SkillSelectionButton.OnSkillSelectionButtonPressed += OnSkillButtonPressed;
		SkillSelectionButton.OnSkillSelectionButtonDragStart += OnSkillButtonDragStart;
		SkillSelectionButton.OnSkillSelectionButtonDragEnd += OnSkillButtonDragEnd;
		
		// Grid repositions trigger the display refresh, which is what sets IsSelected on each
		// definition.
		m_unselectedGrid.onReposition += OnGridRepositioned;
		m_selectedGrid.onReposition += OnGridRepositioned;
		
		// Clearing first removes buttons left from a previous enable before new ones are created.
		DestroyGridChildren(m_unselectedGrid);
		DestroyGridChildren(m_selectedGrid);
		
		m_definition = CharacterManager.GetCharacterDefinition(GameState.CurrentHero);
		
		List<UpgradeableDefinition> upgradeableDefinitions = new List<UpgradeableDefinition>();
		foreach (KeyValuePair<string, UpgradeableDefinition> kvp in m_definition.SkillDefinitions)
		{
			// Basic attacks and spawn skills are not offered for selection.
			if(kvp.Value.UpgradeType.Contains("BasicAttack") || kvp.Value.UpgradeType.Contains("Spawn"))
			{
				continue;   
			}
			upgradeableDefinitions.Add(kvp.Value);
		}
		
		// Sorted by level, highest first, then by selection state, selected first.
		upgradeableDefinitions.Sort((UpgradeableDefinition d1, UpgradeableDefinition d2) =>
			{
				return -1 * d1.Level.CompareTo(d2.Level);
			});
		
		upgradeableDefinitions.Sort((UpgradeableDefinition d1, UpgradeableDefinition d2) =>
			{
				return SortBySelected(d1, d2);
			});
		
		for (int i = 0; i < upgradeableDefinitions.Count; i ++)
		{
			UpgradeableDefinition definition = upgradeableDefinitions[i];
			
			Transform grid = m_selectedGrid.transform;
			// The first four after sorting go to the selected grid; with six skills, indices 0 to
			// 3 are selected and 4 and 5 unselected.
			if (i >= MaxSelectableSkills)
			{
				grid = m_unselectedGrid.transform;
			}
			
			// The x offset only spreads the instances until Reposition below lays them out.
			Vector3 position = new Vector3(i, 0, 0);
			GameObject skillDragItem = (GameObject)Instantiate(m_skillDragItemPrefab, position, Quaternion.identity);
			skillDragItem.transform.parent = grid;
			// Reparenting keeps world scale, so local scale is reset to one.
			skillDragItem.transform.localScale = Vector3.one;
			
			SkillSelectionButton skillSelectionButton = skillDragItem.GetComponent<SkillSelectionButton>();
			skillSelectionButton.Definition = definition;
		}
		
		m_selectedGrid.Reposition();
		m_unselectedGrid.Reposition();
	}
	
	private void HandleOnSkillSelectionButtonPressed(SkillSelectionButton button)
	{
		
	}

	/// <summary>
	/// Marks as selected only basic attacks and skills whose upgrade type contains the given name,
	/// and clears the rest; matching is by substring, so one name can select several skills.
	/// </summary>
	public void SelectSingleSkill(string skillName)
	{
		foreach (KeyValuePair<string, UpgradeableDefinition> kvp in m_definition.SkillDefinitions)
		{
			if(kvp.Value.UpgradeType.Contains("BasicAttack") || kvp.Value.UpgradeType.Contains(skillName))
			{
				kvp.Value.IsSelected = true;
			}
			else
			{
				kvp.Value.IsSelected = false;
			}
		}
	}
	
	/// <summary>
	/// Selected skills first; skills with the same selection state compare equal.
	/// </summary>
	private int SortBySelected(UpgradeableDefinition d1, UpgradeableDefinition d2)
	{
		// With d1 selected and d2 not, false.CompareTo(true) returns -1, so d1 sorts first.
		return d2.IsSelected.CompareTo(d1.IsSelected);
	}
	
	private void OnDisable()
	{
		SkillSelectionButton.OnSkillSelectionButtonDropped -= OnSkillButtonDropped;
		SkillSelectionButton.OnSkillSelectionButtonPressed -= OnSkillButtonPressed;
		SkillSelectionButton.OnSkillSelectionButtonDragStart -= OnSkillButtonDragStart;
		SkillSelectionButton.OnSkillSelectionButtonDragEnd -= OnSkillButtonDragEnd;
		
		m_unselectedGrid.onReposition -= OnGridRepositioned;
		m_selectedGrid.onReposition -= OnGridRepositioned;
		
		DestroyGridChildren(m_unselectedGrid);
		DestroyGridChildren(m_selectedGrid);
		
		// The definition, with its selection flags, goes to the player character only if a
		// gameplay manager exists.
		if (GameplayManager.Instance)
		{
			GameplayManager.Instance.PlayerCharacter.Initialize(m_definition, false, false);
		}
		
		m_definition = null;
	}
	
	private void OnGridRepositioned()
	{
		m_selectedGrid.BroadcastMessage("UpdateDisplaySelected", SendMessageOptions.DontRequireReceiver);
		m_unselectedGrid.BroadcastMessage("UpdateDisplayUnselected", SendMessageOptions.DontRequireReceiver);
	}
	
	private void OnSkillButtonDropped(SkillSelectionButton button)
	{
		if (m_skillSelectionTip != null)
		{
			Destroy(m_skillSelectionTip);
			m_skillSelectionTip = null;
		}
		
		// Rebalances after a drop. For example, with 4 selected and 3 unselected, the first
		// unselected moves up, making 5 and 2; then the fifth selected moves down, back to 4 and
		// 3.
		if (m_unselectedGrid.GetChildList().Count > 2)
		{
			Transform unselectedGridChild = m_unselectedGrid.GetChild(0);
			m_selectedGrid.AddChild(unselectedGridChild);
		}
			
		if (m_selectedGrid.GetChildList().Count > 4)
		{
			Transform selectedGridChild = m_selectedGrid.GetChild(4);
			m_unselectedGrid.AddChild(selectedGridChild);
		}
		
		m_selectedGrid.Reposition();
		m_unselectedGrid.Reposition();
	}
	
	private void OnSkillButtonDragStart(SkillSelectionButton button)
	{
		
	}
	
	private void OnSkillButtonPressed(SkillSelectionButton button)
	{
		// Pressing any button while a tip is open closes it instead of opening one for the pressed
		// button.
		if (m_skillSelectionTip != null)
		{
			Destroy(m_skillSelectionTip);
			m_skillSelectionTip = null;
			return;
		}
		
		m_skillSelectionTip = (GameObject)Instantiate(m_skillSelectionTipPrefab, button.transform.position, Quaternion.identity);
		// Parented to the button so it moves with it; the scale is reset because reparenting keeps
		// world scale.
		m_skillSelectionTip.transform.parent = button.transform;
		m_skillSelectionTip.transform.localScale = Vector3.one;
		
		UILabel label = m_skillSelectionTip.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = button.Definition.Name;
		}
	}
	
	private void OnSkillButtonDragEnd(SkillSelectionButton button)
	{
		
	}
	
	private void DestroyGridChildren(UIGrid grid)
	{
		// Destroy takes effect only at the end of the frame, so each child is unparented and
		// removed first, making the count shrink on each pass.
		while (grid.GetChildList().Count > 0)
		{
			Transform child = grid.GetChild(0);
			child.parent = null;
			grid.RemoveChild(child);
			Destroy(child.gameObject);
		}
		grid.Reposition();
	}
}
