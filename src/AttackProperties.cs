/*
 * Holds one attack's damage, its critical, environmental and hit-stun flags, and the attacking
 * character and skill. Assigning Attacker rerolls IsCriticalHit, so any IsCriticalHit value set
 * before that is overwritten.
 */
using UnityEngine;

public class AttackProperties
{
	float m_damage = 0.0f;
	bool m_isCriticalHit = false;

	bool m_isEnvironmentalAttack = false;
	bool m_causeHitStun = true;

	Character m_attacker = null;
	Skill m_skillUsed = null;

	public AttackProperties(float damage)
	{
		m_damage = damage;
	}
	
	public float Damage
	{
		get
		{
			return m_damage;
		}
		set
		{
			m_damage = value;
		}
	}

	public bool IsCriticalHit
	{
		get
		{
			return m_isCriticalHit;
		}
		set
		{
			m_isCriticalHit = value;
		}
	}

	public bool IsEnvironmentalAttack
	{
		get
		{
			return m_isEnvironmentalAttack;
		}
		set
		{
			m_isEnvironmentalAttack = value;
		}
	}

	public bool CauseHitStun
	{
		get
		{
			return m_causeHitStun;
		}
		set
		{
			m_causeHitStun = value;
		}
	}

	public Character Attacker
	{
		get
		{
			return m_attacker;
		}
		set
		{
			m_attacker = value;
			RollForCriticalHitBasedOnCharacter();
		}
	}

	public Skill SkillUsed
	{
		get
		{
			return m_skillUsed;
		}
		set
		{
			m_skillUsed = value;
		}
	}

	public void RollForCriticalHitBasedOnCharacter()
	{
		if(m_attacker == null)
		{
			return;
		}
		
		// The integer overload of Random.Range excludes its maximum, so rolls run 0 to 99; a
		// CriticalChance of 25 crits on rolls 0 to 24, one time in four.
		bool isCriticalHit = Random.Range(0, 100) < m_attacker.CriticalChance;
		IsCriticalHit = isCriticalHit; 
	}
}
