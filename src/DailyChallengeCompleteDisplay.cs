/*
 * Shows a completed daily challenge by filling its labels and playing the entry tweens forward.
 * The longest tween's finish callback waits m_displayDelay seconds and then plays every tween in
 * reverse. It listens to the static challenge-complete event only while enabled.
 */
using UnityEngine;

public class DailyChallengeCompleteDisplay : MonoBehaviour
{
	[SerializeField]
	private UILabel m_descriptionLabel;
	[SerializeField]
	private UILabel m_rewardLabel;
	[SerializeField]
	private UITweener[] m_enterTweens;
	[SerializeField]
	private float m_displayDelay = 3.0f;
	
	private UITweener m_longestTween;
		
	private void Awake()
	{
		// Found once in Awake because only the longest tween's finish marks the end of the whole
		// entry animation.
		m_longestTween = GetLongestTween(m_enterTweens);
	}

	private void OnEnable()
	{
		for(int i=0, iMax=m_enterTweens.Length; i<iMax; i++)
		{
			UITweener tween = m_enterTweens[i];
			// Each tween is set forward and rewound to its start, then disabled, so the panel sits
			// in its hidden starting pose until a challenge completes.
			tween.Play(true);
			tween.ResetToBeginning();
			tween.enabled = false;
		}
		
		DailyChallenges.DailyChallenge.OnDailyChallengeComplete += OnDailyChallengeComplete;
	}
	
	private void OnDisable()
	{
		DailyChallenges.DailyChallenge.OnDailyChallengeComplete -= OnDailyChallengeComplete;
	}

	private void OnDailyChallengeComplete(DailyChallenges.DailyChallenge challenge)
	{
		// Fill in labels
		m_descriptionLabel.text = challenge.Description;
		m_rewardLabel.text = challenge.RewardAmount.ToString("n0");
		
		for(int i=0, iMax=m_enterTweens.Length; i<iMax; i++)
		{
			UITweener tween = m_enterTweens[i];
			tween.ResetToBeginning();
			tween.Play(true);
			tween.enabled = true;
		}
		
		m_longestTween.SetOnFinished(delegate {
			// The exit is scheduled only after the slowest entry tween ends, then delayed by
			// m_displayDelay.
			Invoke("TweenOut", m_displayDelay);
		});
		
		SfxLibrary.Instance.OnChallengeComplete();
		SfxLibrary.Instance.OnUiTweenIn();
	}
	
	private void TweenOut()
	{
		for(int i=0, iMax=m_enterTweens.Length; i<iMax; i++)
		{
			UITweener tween = m_enterTweens[i];
			tween.Play(false);
			tween.enabled = true;
		}
		
		// Cleared so that finishing the reverse play does not schedule another TweenOut.
		m_longestTween.SetOnFinished(delegate {});
		
		SfxLibrary.Instance.OnUiTweenOut();
	}

	
	private UITweener GetLongestTween(UITweener[] tweens)
	{
		// Needs at least one tween, since it starts from tweens[0]. Length is compared as duration
		// plus delay. For example, 0.4 + 0.5 = 0.9 beats 0.5 + 0.2 = 0.7.
		UITweener longestTween = tweens[0];
		for(int i=0, iMax=tweens.Length; i<iMax; i++)
		{
			UITweener tween = tweens[i];
			if(longestTween.duration + longestTween.delay < tween.duration + tween.delay)
			{
				longestTween = tween;
			}
		}
		
		return longestTween;
	}
}
