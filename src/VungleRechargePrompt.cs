/*
 * Prompt offering energy for watching a Vungle rewarded video. While enabled, it refreshes once a
 * second, choosing the available, limit-reached or service-unavailable view from the reward limit
 * and ad availability, and enables the watch button only when a video can play. Pressing the
 * button pauses music and plays an ad. When the ad ends or its product sheet closes, music
 * resumes. If the full duration was watched, energy is granted, the reward time recorded, an
 * analytics event logged and the panel removed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class VungleRechargePrompt : MonoBehaviour
{
	private enum DisplayType
	{
		VideoServiceUnavailable,
		VideoLimitReached,
		VideoAvailable
	}
	
	private DisplayType m_displayType;
	
	[SerializeField] private UIButton m_watchButton;
	[SerializeField] private UILabel m_amountLabel;
	[SerializeField] private GameObject m_videoAvailableContainer;
	[SerializeField] private GameObject m_videoUnavailableContainer;
	[SerializeField] private GameObject m_videoLimitReachedContainer;
	[SerializeField] private UILabel m_timeUntilVideoCountdown;
	[SerializeField] private int m_energyAmount = 3;
	
	void Awake()
	{
		EventDelegate.Add(m_watchButton.onClick, OnWatchButtonPressed);
	}
	
	private void OnEnable()
	{
		Vungle.onAdViewedEvent += OnVungleVideoViewed;
		Vungle.onCloseProductSheetEvent += HandleVungleComplete;
		
		UpdateDisplay();
		// Started by name so that OnDisable can stop it with StopCoroutine(string).
		StartCoroutine("UpdateDisplay");
	}
	
	private void OnDisable()
	{
		Vungle.onAdViewedEvent -= OnVungleVideoViewed;
		Vungle.onCloseProductSheetEvent -= HandleVungleComplete;
		
		StopCoroutine("UpdateDisplay");
	}
	
	private IEnumerator UpdateDisplay()
	{
		while(true)
		{
			// The limit check comes before ad availability: with no rewards left, the limit view
			// shows even if an ad is ready, and service-unavailable means rewards remain but no ad
			// is available.
			if(F84VungleManager.HasAvailableRewards() && Vungle.isAdvertAvailable())
			{
				m_displayType = DisplayType.VideoAvailable;	
			}
			else if(!F84VungleManager.HasAvailableRewards())
			{
				m_displayType = DisplayType.VideoLimitReached;
			}
			else
			{
				m_displayType = DisplayType.VideoServiceUnavailable;
			}
			
			m_videoAvailableContainer.SetActive(m_displayType == DisplayType.VideoAvailable);
			m_videoUnavailableContainer.SetActive(m_displayType == DisplayType.VideoServiceUnavailable);
			m_videoLimitReachedContainer.SetActive(m_displayType == DisplayType.VideoLimitReached);
			
			m_watchButton.isEnabled = (m_displayType == DisplayType.VideoAvailable);
			
			if(m_displayType == DisplayType.VideoAvailable)
			{
			}
			else if(m_displayType == DisplayType.VideoLimitReached)
			{
				m_timeUntilVideoCountdown.text = ("More Videos available in "+F84VungleManager.GetTimeStringUntilNextAvailableReward());
			}
			else if(m_displayType == DisplayType.VideoServiceUnavailable)
			{
			}
			// Refreshing once a second keeps the countdown text current.
			yield return new WaitForSeconds(1);
		}
	}
	
	private void OnWatchButtonPressed()
	{
		AudioMgr.Instance.PauseMixGroup(MixedAudioSource.ChannelType.Music);
		Vungle.playAd(true, string.Empty);
	}
	
	/// <summary>
	/// Set by the ad-viewed callback and read by HandleVungleComplete, which may run later when the
	/// product sheet closes.
	/// </summary>
	private double m_timeWatched;
	private double m_totalDuration;
	
	private void OnVungleVideoViewed(double timeWatched, double totalDuration, bool willPresentProductSheet)
	{
		Debug.Log("VungleRechargePrompt - timeWatched:"+timeWatched+" totalDuration:"+totalDuration);
		m_timeWatched = timeWatched;
		m_totalDuration = totalDuration;
		
		// When a product sheet will be shown, completion waits for its close event instead.
		if(!willPresentProductSheet)
		{
			HandleVungleComplete();
		}
	}
	void HandleVungleComplete()
	{
		AudioMgr.Instance.UnPauseMixGroup(MixedAudioSource.ChannelType.Music);
		
		// No reward unless the video was watched to the end.
		if (m_timeWatched < m_totalDuration)
		{
			return;
		}
		
		// The amount comes from the serialized m_energyAmount, 3 unless set otherwise in the
		// inspector.
		GameStateUpdater.Instance.Energy += m_energyAmount;
		F84VungleManager.SetRewardTime(DateTime.Now);
		
		Dictionary<string, string> vungleDictionary = new Dictionary<string, string>();
		
		vungleDictionary.Add("Hero", GameState.CurrentHero.ToString());
		vungleDictionary.Add("From Store", "No");
		
		F84Flurry.LogEventWithParameters("OnVungleRechargeEnergy", vungleDictionary, false);
		
		// The panel is removed by name only after a rewarded completion; an unfinished video
		// leaves the prompt open.
		PanelManager.Instance.RemovePanel("RechargeEnergyPanel");
	}
}
