/*
 * Requirement row for one skill: SetSkillId looks the skill up on the current character, marks it
 * met when its level is above 0 and shows the matching icon. A press raises a static event that
 * carries the item.
 */
using UnityEngine;

public class SkillRequirementListItem : MonoBehaviour
{
	public delegate void SkillRequirementListItemHandler(SkillRequirementListItem listItem);

	public enum State
	{
		Unmet,
		Met
	}

	private State m_state;

	[SerializeField]
	private UISprite m_skillIconSprite;

	[SerializeField]
	private UIButton m_button;

	[SerializeField]
	private GameObject m_requiredIcon;

	[SerializeField]
	private GameObject m_metIcon;

	private string m_skillId;

	private UpgradeableDefinition m_definition;

	public State ItemState
	{
		get
		{
			return m_state;
		}
	}

	public string SkillId
	{
		get
		{
			return m_skillId;
		}
	}

	public UpgradeableDefinition Definition
	{
		get
		{
			return m_definition;
		}
	}

	public static event SkillRequirementListItemHandler OnSkillRequirementListItemPressed;

	private void Awake()
	{
		EventDelegate.Add(m_button.onClick, OnButtonPressed);
	}

	/// <summary>
	/// Must run before Definition or ItemState is read. A skill at level 0 is Unmet and shows only
	/// the required icon.
	/// </summary>
	public void SetSkillId(string id)
	{
		m_skillId = id;
		m_definition = GameState.CurrentCharacterDefinition.SkillDefinitions[m_skillId];
		if (m_definition.Level > 0)
		{
			m_state = State.Met;
		}
		else
		{
			m_state = State.Unmet;
		}
		m_requiredIcon.SetActive(m_state == State.Unmet);
		m_metIcon.SetActive(m_state == State.Met);
		m_skillIconSprite.spriteName = IconHelper.GetSmallSpriteNameForSkillId(m_skillId);
		m_skillIconSprite.MakePixelPerfect();
	}

	private void OnButtonPressed()
	{
		if (SkillRequirementListItem.OnSkillRequirementListItemPressed != null)
		{
			// The item passes itself, so the handler can read its state and definition.
			SkillRequirementListItem.OnSkillRequirementListItemPressed(this);
		}
	}
}
