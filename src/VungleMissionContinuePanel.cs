/*
 * A timed "continue?" panel shown when a mission fails. Enabling it pauses gameplay and music and
 * starts a real-time countdown from m_maxContinueSeconds. It subscribes to the video-ad events
 * only while enabled. Pressing continue stops the countdown and plays an ad. A fully watched ad
 * resumes and continues the mission. Running out of time or pressing end unloads the mission and
 * returns to the mission map. Both outcomes log an OnMissionContinue analytics event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VungleMissionContinuePanel : MonoBehaviour
{
	[SerializeField]
	private UILabel m_countdownLabel;
	[SerializeField]
	private UIButton m_continueButton;
	[SerializeField]
	private UIButton m_endButton;

	[SerializeField]
	private int m_maxContinueSeconds = 5;
	
	private float m_timeLeft;
	
	private float m_lastFrameTime;
	
	/// <summary>
	/// These keep the last ad-viewed report, so HandleVungleComplete can judge completion even when
	/// it is called later from the product-sheet close event.
	/// </summary>
	private double m_timeWatched;
	private double m_totalDuration;
	
	private void Awake()
	{
		EventDelegate.Add(m_continueButton.onClick, new EventDelegate.Callback(this.OnContinueButtonPressed));
		EventDelegate.Add(m_endButton.onClick, new EventDelegate.Callback(this.OnEndButtonPressed));
	}
	
	private void OnEnable()
	{
		m_timeLeft = m_maxContinueSeconds;
		m_countdownLabel.text = string.Empty;
		
		// The clock is reset on enable so that time spent while the panel was disabled is not
		// counted against the countdown.
		m_lastFrameTime = Time.realtimeSinceStartup;
		
		Vungle.onAdViewedEvent += OnVungleVideoViewed;
		Vungle.onCloseProductSheetEvent += HandleVungleComplete;
		
		if (GameplayManager.Instance != null)
		{
			GameplayManager.Instance.PauseGameplay();
			
			AudioMgr.Instance.PauseMixGroup(MixedAudioSource.ChannelType.Music);
		}
	}
	
	private void OnDisable()
	{
		Vungle.onAdViewedEvent -= OnVungleVideoViewed;
		Vungle.onCloseProductSheetEvent -= HandleVungleComplete;
	}
	
	private void Update()
	{
		if (m_timeLeft > 0f)
		{
			// Real time is used because it keeps running whatever Time.timeScale is, so the
			// countdown still moves while gameplay is paused.
			m_timeLeft -= (Time.realtimeSinceStartup - m_lastFrameTime);
			
			string oldText = m_countdownLabel.text;
			// Ceil shows 5 for 4.7 seconds left and drops to "4" at 3.99. The Max keeps a long
			// frame, for example -1.3 to -1, from showing a negative number.
			m_countdownLabel.text = Mathf.Max(0, Mathf.CeilToInt(m_timeLeft)).ToString();
			
			if (oldText != m_countdownLabel.text)
			{
				// The scale pulse runs only when the shown digit changes, once per second, and
				// starts again from full size each time.
				m_countdownLabel.gameObject.transform.localScale = Vector3.one;

				Go.to(m_countdownLabel.gameObject.transform, 1f, new GoTweenConfig()
					.scale(0.6f)
					.setEaseType(GoEaseType.QuadOut)
					.setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
				);
			}
			
			if (m_timeLeft <= 0f)
			{
				// The timeout takes the same path as the end button.
				OnEndButtonPressed();
			}
		}
		
		// Updated on every frame, even after the countdown has finished, so the next delta covers
		// just one frame.
		m_lastFrameTime = Time.realtimeSinceStartup;
	}
	
	private void OnVungleVideoViewed(double timeWatched, double totalDuration, bool willPresentProductSheet)
	{
		Debug.Log("VungleMissionContinuePanel - timeWatched:" + timeWatched + " totalDuration:" + totalDuration);
		m_timeWatched = timeWatched;
		m_totalDuration = totalDuration;
		
		// When a product sheet follows the ad, completion waits for the sheet-close event instead.
		if (!willPresentProductSheet)
		{
			HandleVungleComplete();
		}
	}
	
	private void HandleVungleComplete()
	{
		// Music resumes whether or not the ad was finished.
		AudioMgr.Instance.UnPauseMixGroup(MixedAudioSource.ChannelType.Music);
		
		// No reward unless the video was watched to the end.
		if (m_timeWatched < m_totalDuration)
		{
			return;
		}
		
		Debug.Log("Watched video. Continuing!");
		
		F84VungleManager.SetRewardTime(DateTime.Now);
		
		PanelManager.Instance.SwitchPanel(this.gameObject, "GameplayPanel");
		
		GameplayManager.Instance.ResumeGameplay();
		GameplayManager.Instance.ContinueMission();
		
		SfxLibrary.Instance.OnUiConfirm();
		
		Dictionary<string, string> videoParameters = new Dictionary<string, string>();
		videoParameters.Add("Hero", GameState.CurrentHero.ToString());
		videoParameters.Add("Continued via Vungle", "Yes");
		F84Flurry.LogEventWithParameters("OnMissionContinue", videoParameters);
	}
	
	private void OnContinueButtonPressed()
	{
		// Zeroing the timer stops Update from counting down, so the mission does not end on its
		// own while the ad plays.
		m_timeLeft = 0f;
		
		Vungle.playAd(true, string.Empty);
		
		SfxLibrary.Instance.OnUiConfirm();
	}
	
	private void OnEndButtonPressed()
	{
		// The time scale goes back to normal and pooled and unused resources are released before
		// the empty scene loads.
		Time.timeScale = 1f;
		ResourceFactory.ClearPools();
		LoadManager.Instance.LoadLevel("EmptyScene");
		Resources.UnloadUnusedAssets();
		GC.Collect();
		SfxLibrary.Instance.PlayTitleMusic();
		SfxLibrary.Instance.CleanupEndMission();
		
		// The panels are switched inside the transition callback, so the swap to the mission map
		// happens under the transition.
		TransitionPanel.Instance.Enter(() => {
			PanelManager.Instance.RemovePanel(this.gameObject);
			PanelManager.Instance.SwitchPanel("GameplayPanel", "MissionMapPanel");
		});
		
		if (Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
		}

		Dictionary<string, string> videoParameters = new Dictionary<string, string>();
		videoParameters.Add("Hero", GameState.CurrentHero.ToString());
		videoParameters.Add("Continued via Vungle", "No");
		F84Flurry.LogEventWithParameters("OnMissionContinue", videoParameters);
	}
}
