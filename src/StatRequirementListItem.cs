/*
 * Requirement row for one stat of the current character: SetLevel compares a given level with the
 * stat's current level, shows a recommended, required or met icon, and spins an icon while that
 * stat is being upgraded. When an upgrade finishes, the row stops the spin and recomputes itself
 * with its stored level and required flag. Presses go out through a static event.
 */
using UnityEngine;

public class StatRequirementListItem : MonoBehaviour
{
	public delegate void StatRequirementListItemHandler(StatRequirementListItem listItem);

	public enum State
	{
		Unmet,
		Met
	}

	/// <summary>
	/// Set in the inspector, so each row is fixed to one stat.
	/// </summary>
	[SerializeField]
	private CharacterDefinition.StatId m_statId;

	private UpgradeableDefinition m_definition;

	private int m_level;

	private bool m_required;

	private State m_state;

	[SerializeField]
	private UIButton m_button;

	[SerializeField]
	private GameObject m_recommendedIcon;

	[SerializeField]
	private GameObject m_requiredIcon;

	[SerializeField]
	private GameObject m_metIcon;

	[SerializeField]
	private GameObject m_upgradeRotatable;

	private GoTween m_upgradeRotationTween;

	public CharacterDefinition.StatId StatId
	{
		get
		{
			return m_statId;
		}
	}

	public UpgradeableDefinition Definition
	{
		get
		{
			return m_definition;
		}
	}

	public int Level
	{
		get
		{
			return m_level;
		}
	}

	public bool Required
	{
		get
		{
			return m_required;
		}
	}

	public State ItemState
	{
		get
		{
			return m_state;
		}
	}

	public static event StatRequirementListItemHandler OnStatRequirementListItemPressed;

	private void Awake()
	{
		EventDelegate.Add(m_button.onClick, OnButtonPressed);
	}

	private void OnEnable()
	{
		UpgradeManager.OnUpgradeFinishedEvent += OnStatFinishedUpgrading;
	}

	/// <summary>
	/// Stopping the spin and resetting the rotation on disable lets a re-enabled row start upright
	/// without a leftover tween.
	/// </summary>
	private void OnDisable()
	{
		UpgradeManager.OnUpgradeFinishedEvent -= OnStatFinishedUpgrading;
		if (m_upgradeRotationTween != null)
		{
			Go.removeTween(m_upgradeRotationTween);
			m_upgradeRotationTween = null;
		}
		m_upgradeRotatable.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// A missing definition counts as level 0. With value 4 and the stat at level 3, the row is
	/// Unmet and shows the required icon if isRequired is set, and the recommended icon otherwise.
	/// With the stat at 4 or higher it is Met.
	/// </summary>
	public void SetLevel(int value, bool isRequired = false)
	{
		m_level = value;
		m_required = isRequired;
		m_definition = GameState.CurrentCharacterDefinition.getStatByName(m_statId);
		int num = ((m_definition == null) ? 0 : m_definition.Level);
		if (m_level > num)
		{
			m_state = State.Unmet;
		}
		else
		{
			m_state = State.Met;
		}
		m_recommendedIcon.SetActive(m_state == State.Unmet && !m_required);
		m_requiredIcon.SetActive(m_state == State.Unmet && m_required);
		m_metIcon.SetActive(m_state == State.Met);
		// The spin starts only once and repeats forever, turning 360 degrees relative to the
		// current rotation every 6 seconds.
		if (UpgradeManager.Instance.getUpgradingItem(m_definition, GameState.CurrentHero) != null)
		{
			if (m_upgradeRotationTween == null)
			{
				m_upgradeRotationTween = Go.to(m_upgradeRotatable.transform, 6f, new GoTweenConfig().localRotation(new Vector3(0f, 0f, 360f), true).setIterations(-1));
			}
		}
		else
		{
			RemoveRotatingTween();
		}
	}

	private void OnButtonPressed()
	{
		if (StatRequirementListItem.OnStatRequirementListItemPressed != null)
		{
			StatRequirementListItem.OnStatRequirementListItemPressed(this);
		}
	}

	private void OnStatFinishedUpgrading(UpgradeableDefinition upgradeDef, CharacterManager.Characters character)
	{
		// Matches by definition name only, for any character.
		if (m_definition != null && upgradeDef.Name == m_definition.Name)
		{
			RemoveRotatingTween(true);
			SetLevel(m_level, m_required);
		}
	}

	/// <summary>
	/// With tweenRotation set and a spin running, the icon eases back to zero over one second.
	/// Without tweenRotation it snaps to identity at once.
	/// </summary>
	private void RemoveRotatingTween(bool tweenRotation = false)
	{
		if (m_upgradeRotationTween != null)
		{
			Go.removeTween(m_upgradeRotationTween);
			m_upgradeRotationTween = null;
			if (tweenRotation)
			{
				Go.to(m_upgradeRotatable.transform, 1f, new GoTweenConfig().localRotation(new Vector3(0f, 0f, 0f), false).setEaseType(GoEaseType.QuadOut));
			}
		}
		if (!tweenRotation)
		{
			m_upgradeRotatable.transform.localRotation = Quaternion.identity;
		}
	}
}
