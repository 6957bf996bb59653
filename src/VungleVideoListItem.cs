/*
 * A store entry that gives m_amount energy for watching a video ad. On enable it refreshes its
 * labels and button every half second through a coroutine and listens for the ad events. A press
 * plays an ad if a reward is available. A fully watched ad adds energy, records the reward time
 * and logs an analytics event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VungleVideoListItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_header;
	[SerializeField]
	private UILabel m_amountLabel;
	[SerializeField]
	private UILabel m_unavailableLabel;
	[SerializeField]
	private UIButton m_button;

	[SerializeField]
	private int m_amount = 1;
	
	private double m_timeWatched;
	private double m_totalDuration;
	
	private void Awake()
	{
		EventDelegate.Add(m_button.onClick, new EventDelegate.Callback(this.OnButtonPressed));
	}
	
	private void OnEnable()
	{
		UpdateDisplay();
		
		Vungle.onAdViewedEvent += OnVungleVideoViewed;
		Vungle.onCloseProductSheetEvent += HandleVungleComplete;
		
		// The coroutine is started by name so that OnDisable can stop it by the same name.
		StartCoroutine("UpdateDisplayCoroutine");
	}
	
	private void OnDisable()
	{
		Vungle.onAdViewedEvent -= OnVungleVideoViewed;
		Vungle.onCloseProductSheetEvent -= HandleVungleComplete;
		
		StopCoroutine("UpdateDisplayCoroutine");
	}
	
	private IEnumerator UpdateDisplayCoroutine()
	{
		while (true)
		{
			UpdateDisplay();
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	/// <summary>
	/// The checks run in priority order. A reward cooldown shows the wait time first; only if
	/// rewards are available does a missing ad show the second message. Both states disable the
	/// button and hide the amount.
	/// </summary>
	private void UpdateDisplay()
	{
		m_header.text = "Free Energy";
		m_amountLabel.text = m_amount.ToString("n0");
		
		if (!F84VungleManager.HasAvailableRewards())
		{
			m_unavailableLabel.text = "More Videos available in " + F84VungleManager.GetTimeStringUntilNextAvailableReward();
			m_button.isEnabled = false;
			m_amountLabel.gameObject.SetActive(false);
		}
		else if (!Vungle.isAdvertAvailable())
		{
			m_unavailableLabel.text = "A video is currently not available, come back later!";
			m_button.isEnabled = false;
			m_amountLabel.gameObject.SetActive(false);
		}
		else
		{
			m_unavailableLabel.text = string.Empty;
			m_button.isEnabled = true;
			m_amountLabel.gameObject.SetActive(true);
		}
	}
	
	private void OnButtonPressed()
	{
		// A press with no reward left only refreshes the display, which then disables the button.
		if (F84VungleManager.HasAvailableRewards())
		{
			AudioMgr.Instance.PauseMixGroup(MixedAudioSource.ChannelType.Music);
			
			Vungle.playAd(true, string.Empty);
		}
		
		UpdateDisplay();
	}
	
	private void OnVungleVideoViewed(double timeWatched, double totalDuration, bool willPresentProductSheet)
	{
		Debug.Log("VungleVideoListItem - timeWatched:" + timeWatched + " totalDuration:" + totalDuration);
		m_timeWatched = timeWatched;
		m_totalDuration = totalDuration;
		
		// When a product sheet follows the ad, the close event calls HandleVungleComplete instead
		// of this path.
		if (!willPresentProductSheet)
		{
			HandleVungleComplete();
		}
	}
	
	private void HandleVungleComplete()
	{
		AudioMgr.Instance.UnPauseMixGroup(MixedAudioSource.ChannelType.Music);
		
		// No reward unless the video was watched to the end.
		if (m_timeWatched < m_totalDuration)
		{
			// An unfinished video gives no energy and only refreshes the display.
			UpdateDisplay();
			return;
		}
		
		GameStateUpdater.Instance.Energy += m_amount;
		
		// The reward time is recorded right after the energy is granted.
		F84VungleManager.SetRewardTime(DateTime.Now);
		
		Dictionary<string, string> videoParameters = new Dictionary<string, string>();
		videoParameters.Add("Hero", GameState.CurrentHero.ToString());
		videoParameters.Add("From Store", "Yes");
		F84Flurry.LogEventWithParameters("OnVungleRechargeEnergy", videoParameters);
		
		UpdateDisplay();
	}
}
