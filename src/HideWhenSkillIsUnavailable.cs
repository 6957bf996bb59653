/*
 * Shows or hides a target object as the listed player skills cycle: activating a listed skill
 * hides it, and that skill becoming available again shows it. Activation is a static event for all
 * skills, while availability is subscribed per skill of the player character on enable.
 */
using UnityEngine;

public class HideWhenSkillIsUnavailable : MonoBehaviour
{
	[SerializeField] private GameObject m_gameObject;
	[SerializeField] private System.Collections.Generic.List<string> m_skillIds;
	
	private void OnEnable()
	{
		Skill.SkillActivatedEvent += OnSkillActivatedEvent;
		
		// Unlike OnDisable, nothing is null-checked here, so the gameplay manager and its player
		// character must exist when this is enabled.
		System.Collections.Generic.List<Skill> skillList = GameplayManager.Instance.PlayerCharacter.Skills;
		for (int i = 0, ilen = skillList.Count; i < ilen; i++)
		{
			skillList[i].SkillAvailableEvent += OnSkillAvailableEvent;
		}
	}
	
	private void OnDisable()
	{
		Skill.SkillActivatedEvent -= OnSkillActivatedEvent;
		
		GameplayManager gameplayManager = GameplayManager.Instance;
		// When the manager instance is null, the per-skill handlers are left attached; the static
		// activation handler is still removed above.
		if (gameplayManager != null)
		{
			System.Collections.Generic.List<Skill> skillList = gameplayManager.PlayerCharacter.Skills;
			for (int i = 0, ilen = skillList.Count; i < ilen; i++)
			{
				skillList[i].SkillAvailableEvent -= OnSkillAvailableEvent;
			}
		}
	}
	
	private void OnSkillActivatedEvent(Skill skill, float recharge)
	{
		int id = m_skillIds.IndexOf(skill.SkillName);
		
		if (id == -1)
			return;
		
		m_gameObject.SetActive(false);
	}
	
	private void OnSkillAvailableEvent(Skill skill)
	{
		if (m_skillIds.IndexOf(skill.SkillName) == -1)
			return;
		
		m_gameObject.SetActive(true);
	}
}
