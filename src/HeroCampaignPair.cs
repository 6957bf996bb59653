/*
 * Serialized pairing of a hero with a HeroCampaign, set in the inspector and read-only from code.
 */
using UnityEngine;

[System.Serializable]
public class HeroCampaignPair
{
	[SerializeField]
	private CharacterManager.Characters m_hero;

	[SerializeField]
	private HeroCampaign m_campaign;

	public CharacterManager.Characters Hero
	{
		get
		{
			return m_hero;
		}
	}

	public HeroCampaign Campaign
	{
		get
		{
			return m_campaign;
		}
	}
}
