/*
 * Shows one skill's icon and cooldown fill on a button. Setup binds the button to a skill and
 * subscribes to the global activation event and to that skill's availability event, detaching
 * first from any previous skill. Activation starts a cooldown, Update counts it down and sets the
 * fill, and availability clears it. IsReady reports whether the cooldown has run out.
 */
using UnityEngine;

public class SkillButton : MonoBehaviour 
{
	public UISprite m_icon;
	public UIBasicSprite m_cooldownFillSprite;
	[SerializeField] private bool m_invertCooldownFill;
	
	private Skill m_skill;
	public Skill Skill
	{
		get
		{
			return m_skill;
		}
	}
	
	private int m_index;
	public int Index
	{
		get
		{
			return m_index;
		}
		set
		{
			m_index = value;
		}
	}
	
	private float m_cooldown;
	private float m_initialCooldown;
	
	public bool IsReady() 
	{
		return m_cooldown <= 0.0f;
	}
	
	/// <summary>
	/// Calling OnSkillAvailable before subscribing puts the button straight into its ready state,
	/// with the fill full, or empty when inverted.
	/// </summary>
	public void Setup(Skill skill, int index)
	{
		if (m_skill != null)
		{
			global::Skill.SkillActivatedEvent -= OnSkillActivated;
			m_skill.SkillAvailableEvent -= OnSkillAvailable;
		}

		m_skill = skill;
		m_index = index;
		
		if (m_icon != null)
		{
			m_icon.spriteName = IconHelper.GetSmallSpriteNameForSkillId(m_skill.SkillDefinition.UpgradeType);
			m_icon.MakePixelPerfect();
		}
		
		OnSkillAvailable(m_skill);
		global::Skill.SkillActivatedEvent += OnSkillActivated;
		m_skill.SkillAvailableEvent += OnSkillAvailable;
	}
	
	private void Update() 
	{
		// Only a positive cooldown updates the fill. ResetCooldown gives m_initialCooldown
		// a positive value when it is 0, so the division stays finite.
		if (m_cooldown > 0.0f)
		{
			// Update cooldown.
			m_cooldown -= Time.deltaTime;
			if (m_cooldown < 0.0f)
			{
				m_cooldown = 0.0f;
			}
			
			// Update fillAmount of sprite.
			if (m_invertCooldownFill) 
			{
				// m_initialCooldown holds the full cooldown length, so the ratio falls from 1 to
				// 0. For example, a 4 s recharge with 1 s left gives 0.25 here, or 0.75 when not
				// inverted.
				m_cooldownFillSprite.fillAmount = m_cooldown / m_initialCooldown;
			}
			else 
			{
				m_cooldownFillSprite.fillAmount = 1.0f - m_cooldown / m_initialCooldown;
			}
		}
	}
	
	public void ResetCooldown()
	{
		// Set a small cooldown to help debouncing
		m_cooldown = 0.15f;
		if (m_initialCooldown <= 0.0f)
		{
			m_initialCooldown = m_cooldown;
		}
	}
	
	private void OnSkillActivated(Skill skill, float recharge) 
	{
		if (skill != m_skill)
			return;

		// Update cooldown.
		m_cooldown = m_initialCooldown = recharge;
		Debug.Log("OnSkillActivated: " + skill.SkillName + " - " + m_cooldown);
	}
	
	private void OnSkillAvailable(Skill skill) 
	{
		if (skill != m_skill)
			return;

		// Update cooldown.
		m_cooldown = m_initialCooldown = 0.0f;
		
		// Update fillAmount of sprite.
		m_cooldownFillSprite.fillAmount = m_invertCooldownFill ? 0.0f : 1.0f;
		Debug.Log("OnSkillAvailable: " + skill.SkillName + " - " + m_cooldownFillSprite.fillAmount);
	}
}
