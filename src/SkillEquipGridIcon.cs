/*
 * Shows which equipped skill, if any, sits in one slot of an equip grid. UpdateDisplay counts the
 * current character's selected skills, leaving out basic attacks and spawns, and shows the icon of
 * the one whose count matches m_index. When none matches, it hides the icon and shows the
 * unequipped background. It runs again on enable and whenever any definition's selection changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEquipGridIcon : MonoBehaviour 
{
	[SerializeField] private UISprite m_skillIcon;
	[SerializeField] private UISprite m_backgroundIcon;
	[SerializeField] private string m_equippedBackgroundSpriteName;
	[SerializeField] private string m_unequippedBackgroundSpriteName;
	
	[SerializeField] private int m_index;
	/// <summary>
	/// Set only in Start, so the OnEnable call that Unity makes before Start draws nothing, and
	/// Start then does the first draw.
	/// </summary>
	private bool m_initialized;
    
    private void Start() 
	{
		m_initialized = true;
		UpdateDisplay();
    }

    private void OnEnable() 
	{
		UpdateDisplay();
		UpgradeableDefinition.OnSelectionUpdated += OnDefinitionSelectionUpdated;
	}
	
	private void OnDisable()
	{
		UpgradeableDefinition.OnSelectionUpdated -= OnDefinitionSelectionUpdated;
	}
	
	private void OnDefinitionSelectionUpdated(UpgradeableDefinition definition, bool selected) 
	{
		UpdateDisplay();
	}
	
	private void UpdateDisplay() 
	{
		if (!m_initialized)
			return;
		
		if (GameState.CurrentCharacterDefinition == null)
			return;
		
		int selectedIndex = -1;
		foreach (KeyValuePair<string, UpgradeableDefinition> skill in GameState.CurrentCharacterDefinition.SkillDefinitions) 
		{
			UpgradeableDefinition skillDefinition = skill.Value;
			
            if (skillDefinition.UpgradeType.Contains("BasicAttack") || skillDefinition.UpgradeType.Contains("Spawn"))
                continue;
            
            if(skillDefinition.IsSelected) 
            {
                // selectedIndex moves only on selected skills, in dictionary enumeration order.
                // For example, with the second and fourth skills selected, slot 0 shows the second
                // and slot 1 shows the fourth.
                selectedIndex++;
            }
			
			if (selectedIndex == m_index) 
			{
				m_skillIcon.alpha = 1.0f;
				m_skillIcon.spriteName = IconHelper.GetSmallSpriteNameForSkillId(skillDefinition.UpgradeType);
				m_skillIcon.MakePixelPerfect();
				
				m_backgroundIcon.spriteName = m_equippedBackgroundSpriteName;
				return;
			}
		}
		
		// Hide skill icon display since no match was found.
		m_skillIcon.alpha = 0.0f;
		
		// Update the background icon to its unequipped state.
		m_backgroundIcon.spriteName = m_unequippedBackgroundSpriteName;
	}
}
