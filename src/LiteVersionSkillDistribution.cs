/*
 * Pairs characters with skill ids set in the inspector and, in Start, marks each listed skill as
 * selected on that character's definition.
 */
using UnityEngine;

[System.Serializable]
public class LiteVersionSkillDistributionData
{
	public CharacterManager.Characters character;
	public string[] skillIds;
}

/// <summary>
/// This is so we can hard lock the skill selection for lite_version
/// </summary>
public class LiteVersionSkillDistribution : MonoBehaviour
{
	[SerializeField]
	private LiteVersionSkillDistributionData[] m_skillDistributionData;
	
	private void Start()
	{
		foreach(LiteVersionSkillDistributionData skillDistribution in m_skillDistributionData)
		{
			CharacterDefinition characterDefinition = CharacterManager.GetCharacterDefinition(skillDistribution.character);
			
			for (int i = 0; i < skillDistribution.skillIds.Length; i++)
			{
				// Each id is used directly as a key into SkillDefinitions, so every listed id must
				// exist there. Only IsSelected is set, and the skill's level is left unchanged.
				characterDefinition.SkillDefinitions[skillDistribution.skillIds[i]].IsSelected = true;
			}
		}
	}
}
