/*
 * Draggable skill slot that forwards its press, drag-start, drag-end and drop messages to static
 * events for the selection widget. Its look is refreshed through broadcast UpdateDisplaySelected
 * or UpdateDisplayUnselected messages, which also write the selection state back to the skill's
 * definition.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragDropItem))]
public class SkillSelectionButton : MonoBehaviour
{
	public delegate void SkillSelectionButtonHandler(SkillSelectionButton button);
	
	public static event SkillSelectionButtonHandler OnSkillSelectionButtonDropped;
	public static event SkillSelectionButtonHandler OnSkillSelectionButtonDragStart;
	public static event SkillSelectionButtonHandler OnSkillSelectionButtonDragEnd;
	public static event SkillSelectionButtonHandler OnSkillSelectionButtonPressed;
	
	private UpgradeableDefinition m_definition;
	private UISprite m_sprite;
	
	[SerializeField] private UISprite m_skillIcon;
	[SerializeField] private UISprite m_lockSprite;
	
	public UpgradeableDefinition Definition
	{
		get { return m_definition; }
		set
		{
			m_definition = value;
			OnDefinitionSet();
		}
	}
	
	private void OnEnable()
	{
		// UpdateDisplay uses this sprite, so the object must carry a UISprite and have been
		// enabled first.
		m_sprite = GetComponent<UISprite>();
	}
	
	private void OnPress()
	{
		Debug.Log("OnPress");
		
		if (OnSkillSelectionButtonPressed != null)
		{
			OnSkillSelectionButtonPressed(this);
		}
	}
	
	private void OnDragStart()
	{
		Debug.Log("OnDragStart");
		
		if (OnSkillSelectionButtonDragStart != null)
		{
			OnSkillSelectionButtonDragStart(this);
		}
	}
	
	private void OnDragEnd()
	{
		Debug.Log("OnDragEnd");
		
		if (OnSkillSelectionButtonDragEnd != null)
		{
			OnSkillSelectionButtonDragEnd(this);
		}
	}
	
	private void OnDrop()
	{		
		Debug.Log("OnDrop");
		
		if (OnSkillSelectionButtonDropped != null)
		{
			OnSkillSelectionButtonDropped(this);
		}
	}
	
	private void OnDefinitionSet()
	{
	}
	
	private void UpdateDisplaySelected()
	{
		UpdateDisplay(true);
	}
	
	private void UpdateDisplayUnselected()
	{
		UpdateDisplay(false);
	}
	
	private void UpdateDisplay(bool selected)
	{
		// Level zero counts as locked: a locked skill is never marked selected, even in the
		// selected grid, and shows the lock sprite.
		bool isLocked = m_definition.Level == 0;
		
		m_definition.IsSelected = selected && !isLocked;
		
		m_skillIcon.spriteName = IconHelper.GetSpriteNameForSkillId(m_definition.UpgradeType);
		m_skillIcon.MakePixelPerfect();
		
		m_lockSprite.gameObject.SetActive(isLocked);
		
		// The slot background follows the grid, not the lock state.
		if (selected)
		{
			m_sprite.spriteName = "HC-UI-level-intro-stat-slot";
		}
		else
		{
			m_sprite.spriteName = "HC-UI-level-intro-stat-slot-red";
		}
	}
}
