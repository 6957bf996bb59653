/*
 * Tracks one daily goal: its type, a progress count, a target and a reward amount. Setting Value
 * raises a static completion event the first time progress reaches the goal. The challenge saves
 * itself to a Hashtable under string keys. CreateFromHashTable reads the saved type, builds the
 * matching subclass with default arguments, and then lets the virtual ReadFromHashTable overwrite
 * that object's fields from the table.
 */
using UnityEngine;
using System.Collections;
using System;

namespace DailyChallenges
{
	public class DailyChallenge
	{
		public delegate void DailyChallengeHandler(DailyChallenge challenge);
		
		/// <summary>
		/// Static, so one subscription hears every challenge instance, and the handler is given the
		/// challenge that completed.
		/// </summary>
		public static event DailyChallengeHandler OnDailyChallengeComplete;
		
		public enum ChallengeType
		{
			DefeatEnemy,
			DefeatSpecificEnemy,
			CompleteMission,
			UseSkill
		}
		
		protected ChallengeType m_type;
		protected int m_value = 0;
		protected int m_goal = 0;
		protected int m_rewardAmount = 0;
		
		public DailyChallenge(ChallengeType type, int goal = 0, int rewardAmount = 0)
		{
			m_type = type;
			m_goal = goal;
			m_rewardAmount = rewardAmount;
		}
		
		/// <summary>
		/// Only CompleteMission and DefeatEnemy have text here. Other types return an empty string
		/// unless a subclass overrides this. %N becomes the goal, so a goal of 10 puts "10" into
		/// the localized text.
		/// </summary>
		public virtual string Description
		{
			get 
			{ 
				switch(m_type)
				{
					case DailyChallenge.ChallengeType.CompleteMission:
					{
						return Localization.Get("DAILY_CHALLENGE_COMPLETE_MISSIONS_DESC").Replace("%N", m_goal.ToString());
					}
					case DailyChallenge.ChallengeType.DefeatEnemy:
					{
						return Localization.Get("DAILY_CHALLENGE_DEFEAT_ENEMIES_DESC").Replace("%N", m_goal.ToString());
					}
				}
				
				return string.Empty;
			}
		}
		
		public ChallengeType Type
		{
			get { return m_type; }
		}
		
		public int Value
		{
			get { return m_value; }
			// Reaching the goal raises OnDailyChallengeComplete once, which pays the reward.
			set
			{
				// The old state is taken before the assignment, so the event fires only when
				// progress crosses from below the goal to at or above it. With goal 100, going
				// from 99 to 100 fires it, but 100 to 101 does not. A goal of 0 counts as complete
				// from the start and never fires.
				bool wasComplete = (m_value >= m_goal);
				m_value = value;
				if (!wasComplete && m_value >= m_goal && OnDailyChallengeComplete != null)
				{
					OnDailyChallengeComplete(this);
				}
			}
		}
		
		public int Goal{
			get { return m_goal; }
		}
		
		public int RewardAmount
		{
			get { return m_rewardAmount; }
		}
		
		public virtual Hashtable WriteToHashTable()
		{
			Hashtable chalHashTable = new Hashtable();
			// The type is stored as its enum name so ReadFromHashTable can turn it back with
			// Enum.Parse.
			chalHashTable["type"] = m_type.ToString();
			chalHashTable["value"] = m_value;
			chalHashTable["goal"] = m_goal;
			chalHashTable["reward"] = m_rewardAmount;
			return chalHashTable;
		}
		
		public virtual void ReadFromHashTable(Hashtable hashTable)
		{
			// Each value is read through ToString, so a missing key throws a
			// NullReferenceException rather than leaving a default.
			m_type = (ChallengeType)Enum.Parse(typeof(ChallengeType), hashTable["type"].ToString());
			m_value = int.Parse(hashTable["value"].ToString());
			m_goal = int.Parse(hashTable["goal"].ToString());
			m_rewardAmount = int.Parse(hashTable["reward"].ToString());
		}
		
		/// <summary>
		/// Loading goes through here rather than a constructor so that each subclass's own
		/// ReadFromHashTable override restores its extra fields.
		/// </summary>
		public static DailyChallenge CreateFromHashTable(Hashtable hashTable)
		{
			DailyChallenge.ChallengeType type = (ChallengeType)Enum.Parse(typeof(ChallengeType), hashTable["type"].ToString());
			
			DailyChallenge challenge;
			
			switch(type)
			{
				case DailyChallenge.ChallengeType.DefeatSpecificEnemy:
				challenge = new DefeatSpecificEnemyChallenge(type, CharacterManager.Characters.AssassinGnome, 0, 0);
				break;
				case DailyChallenge.ChallengeType.UseSkill:
				challenge = new UseSkillChallenge(type, string.Empty, 0, 0);
				break;
				default:
					challenge = new DailyChallenge(type, 0, 0);
				break;
			}
			
			// Virtual dispatch runs the subclass override, which overwrites the constructor
			// arguments given above.
			challenge.ReadFromHashTable(hashTable);
			
			return challenge;
		}
	}//ends DailyChallenge
}
