using System;
using UnityEngine;

//
// An Achievement is composed of chapters
// Each time you complete a chapter you earn a reward
// After completing all the chapters in achievement, you are considered complete with the achievement

public class Achievement {

	// Define an AchievementHandler type delegate

	public delegate void AchievementHandler(Achievement achievement);

	// Define static event
	
	public static event AchievementHandler OnAchievementComplete;
	
	private string 	m_id;
	private string 	m_nameLocId;
	private string 	m_descriptionLocId;
	private string	m_descriptionLocIdPlural;
	private int[]	m_rewardAmounts;
	private float[] m_goals;

	private float	m_value;
	private int		m_currentTier;
	
	/// <summary>
	/// id must be non-null. rewardAmounts needs at least as many entries as goals.
	/// </summary>
	public Achievement(string id, float[] goals, int[] rewardAmounts) {
		m_id = id;
		m_goals = goals;
		m_rewardAmounts = rewardAmounts;
		m_nameLocId = "ACHIEVEMENT_" + m_id.ToUpper() + "_NAME";
		m_descriptionLocId = "ACHIEVEMENT_" + m_id.ToUpper() + "_DESCRIP";
		m_descriptionLocIdPlural = "ACHIEVEMENT_" + m_id.ToUpper() + "_DESCRIP_PLURAL";
	}

	public string Id {
		get {
			return m_id;
		}
	}

	public string Name {
		get {
			string achievementName = Localization.Get(m_nameLocId);
			return achievementName;
		}
	}

	public string Description {
		get {
			// A plural text equal to its own key counts as missing, and the singular text is used
			// instead.
			if(Goal > 1)
			{
				string pluralLocalization = Localization.Get(m_descriptionLocIdPlural);
				if(pluralLocalization == m_descriptionLocIdPlural) 
				{	
					string achievementDescription = Localization.Get(m_descriptionLocId);
					return achievementDescription.Replace("%N", Goal.ToString("n0"));
				}
				else
				{
					return pluralLocalization.Replace ("%N", Goal.ToString("n0"));
				}
			}
			else
			{
				string achievementDescription = Localization.Get(m_descriptionLocId);
				return achievementDescription.Replace("%N", Goal.ToString("n0"));
			}
		}
	}

	public int RewardAmount {
		get {
			// Past the last tier the last reward and goal are read.
			return m_rewardAmounts[Mathf.Min(m_currentTier, MaxTier)];
		}
	}
	
	public float Goal {
		get {
			return m_goals[Mathf.Min(m_currentTier, MaxTier)];
		}
	}
	
	public float Value {
		get {
			return m_value;
		}

		set {
			// since we can overset the value, set the it to the goal if the value exceeds it
			m_value = Mathf.Min(value, Goal);

			if(m_value >= Goal && m_currentTier <= MaxTier) 
			{
				// Push out the event handler
				if(OnAchievementComplete != null) {
					OnAchievementComplete(this);
				}

				// The reward is read before the tier is advanced, so it pays for the tier just
				// finished.
				GemTracker.Instance.updateGemCount(RewardAmount, true, 0);
					
				// Handle Tier
				++m_currentTier;

				// After the last tier, m_currentTier sits at MaxTier + 1 and Value stays at Goal.
				// That makes Complete true and stops further payouts.
				if(m_currentTier <= MaxTier)
				{
					// Reset if there is another tier to track
					// Otherwise the achievement is complete!
					m_value = 0;
				}
			}
		}
	}
	
	public int CurrentTier {
		get {
			return m_currentTier;
		}

		set {
			m_currentTier = value;
		}
	}

	/// <summary>
	/// goals must be non-empty.
	/// </summary>
	public int MaxTier {
		get {
			return m_goals.Length - 1;
		}
	}

	public bool Complete {
		get {
			return ((Value >= Goal) && (m_currentTier >= MaxTier));
		}
	}

	public float PercentComplete {
		get {
			// A fraction, not a percent: 5 of a goal of 10 gives 0.5.
			return Mathf.Min(Value / Goal, 100.0f);
		}
	}
}
