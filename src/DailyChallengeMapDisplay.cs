/*
 * Shows the current hero's daily challenge with its progress, reward and a countdown to local
 * midnight. The display redraws on enable and whenever new challenges arrive. A coroutine
 * refreshes the countdown every half second while the object is enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DailyChallenges;

public class DailyChallengeMapDisplay : MonoBehaviour
{
	[SerializeField]
	private UILabel m_descriptionLabel;
	[SerializeField]
	private UILabel m_rewardLabel;
	[SerializeField]
	private UILabel m_timeLeftLabel;
	[SerializeField]
	private UIProgressBar m_progressBar;
	
	private void OnEnable()
	{
		UpdateDisplay();
		
		// Started by name so that StopCoroutine with the same string in OnDisable can stop it.
		StartCoroutine("RefreshTimeLeft");
		
		DailyChallengeManager.OnNewChallengesAvailable += OnNewChallengesAvailable;
	}
	
	private void OnDisable()
	{
		StopCoroutine("RefreshTimeLeft");
		
		DailyChallengeManager.OnNewChallengesAvailable -= OnNewChallengesAvailable;
	}
	
	private void OnNewChallengesAvailable()
	{
		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		DailyChallenges.DailyChallenge currentChallenge = DailyChallengeManager.Instance.GetChallengeForCharacter(GameState.CurrentHero);
		
		// Progress is Value divided by Goal. For example, 3 of 10 fills 0.3 of the bar.
		m_progressBar.value = (float)currentChallenge.Value/(float)currentChallenge.Goal;
		m_rewardLabel.text = "+" + currentChallenge.RewardAmount.ToString("n0");
		m_descriptionLabel.text = currentChallenge.Description;
		
		UpdateTimeLeft();
	}
	
	private IEnumerator RefreshTimeLeft()
	{
		while(true)
		{
			yield return new WaitForSeconds(.5f);
			UpdateTimeLeft();
		}
	}
	
	private void UpdateTimeLeft()
	{
		// The next refresh is taken as the coming local midnight. At 21:15:30 the label reads
		// 02:44:30; the remaining time is under a day, so Hours alone is enough.
		DateTime timeAtRefresh = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		timeAtRefresh = timeAtRefresh.AddDays(1.0);
		
		TimeSpan remainingTime = timeAtRefresh - DateTime.Now;
		
		m_timeLeftLabel.text = string.Format("{0:00}:{1:00}:{2:00}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
	}
}
