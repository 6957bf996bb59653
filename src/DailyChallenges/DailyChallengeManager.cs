/*
 * Keeps one daily challenge per hero in a lazily created singleton that survives scene loads. It
 * rolls a fresh random set whenever the local calendar day changes. Start launches a coroutine
 * that checks the date every half second. ReadFromHashTable restores a saved set, or rerolls the
 * set if the save is from an earlier day. OnEnable hooks game events that add progress to the
 * current hero's challenge through DailyChallenge.Value. The completion event that Value raises
 * comes back to OnChallengeComplete, which grants the reward and saves. m_challenges is null until
 * Initialize, ReadFromHashTable or CreateChallenges runs.
 */
using UnityEngine;
using System.Collections;
using DailyChallenges;
using System;
using System.Collections.Generic;

namespace DailyChallenges
{
	public class DailyChallengeManager : MonoBehaviour
	{
		public delegate void DailyChallengeSystemHandler();
		
		public static event DailyChallengeSystemHandler OnNewChallengesAvailable;
		
		private static DailyChallengeManager m_instance = null;
		
		private System.DateTime m_lastChallengeTime;
		private Dictionary<CharacterManager.Characters, DailyChallenge> m_challenges;
		
		public static DailyChallengeManager Instance
		{
			get 
			{
				// The first access creates the host GameObject, and DontDestroyOnLoad keeps it and
				// its coroutine alive across scene loads.
				if(m_instance == null)
				{
					GameObject go = new GameObject("DailyChallengeManager");
					m_instance = go.AddComponent<DailyChallengeManager>();
					GameObject.DontDestroyOnLoad(go);
				}
				
				return m_instance;
			}
		}
		
		private bool ChallengesExpired
		{
			get
			{
				// Compares calendar dates in local time, not elapsed hours, so 23:59 followed by
				// 00:01 counts as expired. An unset m_lastChallengeTime is year 1, so it reads as
				// expired on the first check and the coroutine creates challenges.
				return(m_lastChallengeTime.Day != DateTime.Now.Day || m_lastChallengeTime.Month != DateTime.Now.Month || m_lastChallengeTime.Year != DateTime.Now.Year);
			}
		}
		
		public DailyChallenge GetChallengeForCharacter(CharacterManager.Characters character)
		{
			// Returns null for a hero with no entry, for example after Initialize alone, which
			// leaves the dictionary empty.
			if(m_challenges.ContainsKey(character))
			{
				return m_challenges[character];
			}
			
			return null;
		}
		
		public void Initialize()
		{
			m_challenges = new Dictionary<CharacterManager.Characters, DailyChallenge>();
		}
		
		
		private void CreateChallenges()
		{
			Debug.Log("DailyChallengeManager::CreateChallenges");
			// Replaces the whole dictionary rather than updating it, so no progress carries over
			// from the previous day.
			m_challenges = new Dictionary<CharacterManager.Characters, DailyChallenge>();
			
			CharacterManager.Characters[] heroes = CharacterManager.GetHeroCharacters();
			
			foreach(CharacterManager.Characters hero in heroes)
			{
				DailyChallenge challenge = RollChallengeForCharacter(hero);
				m_challenges.Add(hero, challenge);
			}
			
			// The time is stamped after rolling, so ChallengesExpired stays false until the next
			// calendar day.
			m_lastChallengeTime = System.DateTime.Now;
			
			if(OnNewChallengesAvailable != null)
				OnNewChallengesAvailable.Invoke();
		}
		
		private DailyChallenge RollChallengeForCharacter(CharacterManager.Characters character)
		{
			// Random.Range with ints excludes the maximum, so four enum names give an index from 0
			// to 3. The cast relies on the enum values running 0..n-1.
			int numChallenges = System.Enum.GetNames(typeof(DailyChallenge.ChallengeType)).Length;
			DailyChallenge.ChallengeType neededChallenge = (DailyChallenge.ChallengeType)UnityEngine.Random.Range(0, numChallenges);
			
			
			Debug.Log(character.ToString() + ": " + neededChallenge.ToString());
			
			DailyChallenge challenge = null;
			
			switch(neededChallenge)
			{
				case DailyChallenge.ChallengeType.CompleteMission:
					// Ten missions for a reward of 2, while DefeatEnemy below needs 100 kills for
					// the same reward.
					challenge = new DailyChallenge(neededChallenge, 10, 2);
				break;
				case DailyChallenge.ChallengeType.DefeatEnemy:
					challenge = new DailyChallenge(neededChallenge, 100, 2);
				break;
				case DailyChallenge.ChallengeType.DefeatSpecificEnemy:
					challenge = DefeatSpecificEnemyChallenge.CreateChallengeForCharacter(character);
				break;
				case DailyChallenge.ChallengeType.UseSkill:
					challenge = UseSkillChallenge.CreateChallengeForCharacter(character);
				break;
			}
			
			return challenge;
		}
		
		public Hashtable WriteToHashTable()
		{
			Hashtable hashTable = new Hashtable();
			// The time is written as culture-formatted text, and DateTime.Parse in
			// ReadFromHashTable reads it back under the current culture.
			hashTable["Time"] = m_lastChallengeTime.ToString();
			
			foreach(KeyValuePair<CharacterManager.Characters, DailyChallenge> pair in m_challenges)
			{
				DailyChallenge challenge = pair.Value;
				
				if(challenge != null)
				{
					// Each hero's challenge goes under its enum name, the same key that
					// ReadFromHashTable looks up.
					hashTable[pair.Key.ToString()] = challenge.WriteToHashTable();
				}
			}
			
			return hashTable;
		}
		
		public void ReadFromHashTable(Hashtable hashTable)
		{
			m_lastChallengeTime = System.DateTime.Parse(hashTable["Time"].ToString());
			
			// An old save rerolls everything, and its stored challenges are discarded.
			if(ChallengesExpired)
			{
				CreateChallenges();
			}
			else
			{
				m_challenges = new Dictionary<CharacterManager.Characters, DailyChallenge>();
				CharacterManager.Characters[] heroes = CharacterManager.GetHeroCharacters();
				
				for(int i = 0; i < heroes.Length; ++i)
				{
					// The cast returns null for a missing key, and a hero with no saved entry gets
					// a freshly rolled challenge. This branch does not raise
					// OnNewChallengesAvailable.
					Hashtable challengeHashTable = (Hashtable)hashTable[heroes[i].ToString()];
					
					if(challengeHashTable != null)
					{
						DailyChallenge challenge = DailyChallenge.CreateFromHashTable(challengeHashTable);
						m_challenges.Add(heroes[i], challenge);
					}
					else
					{
						DailyChallenge challenge = RollChallengeForCharacter(heroes[i]);
						m_challenges.Add(heroes[i], challenge);
					}
				}
			}
		}
		
		void Start()
		{
			StartCoroutine(UpdateDailies());
		}
		
		IEnumerator UpdateDailies()
		{
			while(true)
			{
				// The date is polled twice a second, so a day change shows up within about half a
				// second.
				yield return new WaitForSeconds(0.5f);
				
				if(ChallengesExpired)
				{
					CreateChallenges();
				}
			}
		}
		
		void OnEnable()
		{
			// Every subscription here is undone in OnDisable, so the static events do not call
			// into a disabled manager.
			DailyChallenge.OnDailyChallengeComplete += OnChallengeComplete;
			Character.CharacterDeathEvent += OnCharacterDeath;
			Character.OnActivateSkill += OnActivateSkill;
			MissionManager.OnPrimaryObjectiveComplete += OnPrimaryObjectiveComplete;
		}
		
		void OnDisable()
		{
			DailyChallenge.OnDailyChallengeComplete -= OnChallengeComplete;
			Character.CharacterDeathEvent -= OnCharacterDeath;
			Character.OnActivateSkill -= OnActivateSkill;
			MissionManager.OnPrimaryObjectiveComplete -= OnPrimaryObjectiveComplete;
		}
		
		void OnChallengeComplete(DailyChallenge challenge)
		{
			// The reward is added to the gem count and saved at once, before the analytics event
			// and the sound.
			GemTracker.Instance.Gems += challenge.RewardAmount;
			GameState.Save();
			
			Dictionary<string, string> flurryParams = new Dictionary<string, string>();
			flurryParams.Add("ChallengeType", challenge.Type.ToString());
			flurryParams.Add("Hero", GameState.CurrentHero.ToString());
			F84Flurry.LogEventWithParameters("OnDailyChallengeComplete", flurryParams, false);
			
			SfxLibrary.Instance.OnShieldCollect();
		}
		
		void OnCharacterDeath(Character character)
		{
			// Only deaths on the "enemy" team count, and they are credited only to the current
			// hero's challenge.
			if(character.TeamId == "enemy")
			{
				DailyChallenge challenge = GetChallengeForCharacter(GameState.CurrentHero);
				
				if(challenge.Type == DailyChallenge.ChallengeType.DefeatEnemy)
				{
					challenge.Value++;
				}
				else if(challenge.Type == DailyChallenge.ChallengeType.DefeatSpecificEnemy)
				{
					// The cast relies on the type tag matching the subclass, which
					// CreateFromHashTable and RollChallengeForCharacter both keep.
					DefeatSpecificEnemyChallenge specificChallenge = (DefeatSpecificEnemyChallenge)challenge;
					
					if(character.CharacterClass == specificChallenge.EnemyType)
					{
						challenge.Value++;
					}
				}
			}
		}
		
		void OnPrimaryObjectiveComplete(Objective objective)
		{
			DailyChallenge challenge = GetChallengeForCharacter(GameState.CurrentHero);
			
			if(challenge.Type == DailyChallenge.ChallengeType.CompleteMission)
			{
				challenge.Value++;
			}
		}
		
		void OnActivateSkill(Skill skill)
		{
			DailyChallenge challenge = GetChallengeForCharacter(GameState.CurrentHero);
			
			if(challenge != null && challenge.Type == DailyChallenge.ChallengeType.UseSkill)
			{
				UseSkillChallenge useSkillChallenge = (UseSkillChallenge)challenge;
				
				// Progress counts only when the activated skill's name equals the stored skill id.
				if(skill.SkillName == useSkillChallenge.SkillId)
				{
					useSkillChallenge.Value++;
				}
			}
		}
	}//ends DailyChallengeManager
}
