/*
 * A challenge to use one particular skill of a hero a set number of times. It adds that skill's id
 * to the base data, to the description and to the save data.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using DailyChallenges;

namespace DailyChallenges
{
	public class UseSkillChallenge : DailyChallenge
	{
		private string m_skillId;
		
		public UseSkillChallenge(ChallengeType type, string skillId, int goal  = 0, int rewardAmount = 0) : base(type, goal, rewardAmount)
		{
			m_skillId = skillId;
		}
		
		public override string Description
		{
			get 
			{
				// The key is the uppercased id plus "_NAME", so "Fireball" looks up
				// "FIREBALL_NAME". %N becomes the skill name and %M the goal.
				string skillName = Localization.Get(m_skillId.ToUpper() + "_NAME");
				return Localization.Get("DAILY_CHALLENGE_USE_SKILL_DESC").Replace("%N", skillName).Replace("%M", m_goal.ToString());
			}
		}
		
		public string SkillId
		{
			get { return m_skillId; }
		}
		
		public static UseSkillChallenge CreateChallengeForCharacter(CharacterManager.Characters character)
		{
			CharacterDefinition characterDef = CharacterManager.GetCharacterDefinition(character);
			
			string skillId = string.Empty;
			
			// Draws skill ids until it finds one that is neither "Spawn" nor contains
			// "BasicAttack". The character must have at least one other skill, or the loop never
			// ends.
			do
			{
				int idx = Random.Range(0, characterDef.SkillDefinitions.Count);
				skillId = characterDef.SkillDefinitions.Keys.ElementAt(idx);
			} while(skillId.Equals("Spawn") || skillId.IndexOf("BasicAttack") != -1);
			
			// The challenge needs 50 uses for a reward of 2.
			UseSkillChallenge challenge = new UseSkillChallenge(ChallengeType.UseSkill, skillId, 50, 2);
			
			return challenge;
		}
		
		public override Hashtable WriteToHashTable()
		{
			Hashtable hashTable = base.WriteToHashTable();
			hashTable["Skill"] = m_skillId;
			return hashTable;
		}
		
		public override void ReadFromHashTable(Hashtable hashTable)
		{
			// The base fields are restored first, then the "Skill" entry. A save without that key
			// throws.
			base.ReadFromHashTable(hashTable);
			m_skillId = hashTable["Skill"].ToString();
		}
	}//ends UseSkillChallenge
}
