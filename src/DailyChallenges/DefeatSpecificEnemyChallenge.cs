/*
 * Defines a daily challenge to defeat a set number of one kind of minion. It adds the enemy type
 * to the base challenge's description text and to its hashtable save data.
 */
using System;
using System.Collections;

namespace DailyChallenges
{
	public class DefeatSpecificEnemyChallenge : DailyChallenge
	{
		private CharacterManager.Characters m_enemyType;

		public DefeatSpecificEnemyChallenge (ChallengeType type, CharacterManager.Characters enemyType, int goal = 0, int rewardAmount = 0) : base(type, goal, rewardAmount)
		{
			m_enemyType = enemyType;
		}

		public override string Description
		{
			get
			{
				// %N becomes the goal count and %M becomes the localized enemy name.
				return Localization.Get("DAILY_CHALLENGE_DEFEAT_SPECIFIC_ENEMY_DESC").Replace("%N", m_goal.ToString()).Replace("%M", CharacterManager.GetCharacterName(m_enemyType));
			}
		}

		public CharacterManager.Characters EnemyType
		{
			get
			{
				return m_enemyType;
			}
		}

		public static DefeatSpecificEnemyChallenge CreateChallengeForCharacter(CharacterManager.Characters character)
		{
			//pick a minion of the character's arch villain
			CharacterManager.Characters archVillian = CharacterManager.GetArchVillainOfCharacter(character);
			System.Collections.Generic.List<CharacterManager.Characters> minions = CharacterManager.GetMinionsOfVillain(archVillian);
			// The integer Random.Range excludes its upper bound, so any index can be picked. For
			// example, CaptainSteamhammer maps to SandWitch, whose nine minions give indexes 0 to
			// 8.
			CharacterManager.Characters theCharacter = minions[UnityEngine.Random.Range(0, minions.Count)];
			int quantity = 50;

			// A rare minion needs 5 defeats instead of 50. The reward amount is 2 in both cases.
			if (CharacterManager.IsRareMinion(theCharacter))
			{
				quantity = 5;
			}

			DefeatSpecificEnemyChallenge aDefeatSpecificEnemyChallenge = new DefeatSpecificEnemyChallenge (DailyChallenge.ChallengeType.DefeatSpecificEnemy, theCharacter, quantity, 2);
			return aDefeatSpecificEnemyChallenge;
		}


		public override Hashtable WriteToHashTable ()
		{
			Hashtable retVal = base.WriteToHashTable ();
			retVal["Enemy"] = m_enemyType.ToString();
			return retVal;
		}

		public override void ReadFromHashTable (Hashtable hashTable)
		{
			base.ReadFromHashTable (hashTable);
			// The enemy is saved by its enum name, so Enum.Parse throws if the saved name no
			// longer matches a Characters member.
			m_enemyType = (CharacterManager.Characters)Enum.Parse (typeof(CharacterManager.Characters), hashTable["Enemy"].ToString());
		}
	}
}
