/*
 * A how-to-play panel that pauses gameplay while it is enabled and resumes it when disabled. Each
 * time it is shown, its tweens restart from the beginning. OK removes it through PanelManager.
 */
using UnityEngine;

public class LiteVersionHowToPlayPanel : MonoBehaviour
{
	[SerializeField]
	private UIButton m_okayButton;
	
	[SerializeField]
	private UITweener[] m_tweens;
	
	private void Awake()
	{
		EventDelegate.Add(m_okayButton.onClick, OnOkayButtonPressed);
	}
	
	private void OnEnable()
	{
		// Pause
		GameplayManager.Instance.PauseGameplay();
		
		foreach(UITweener tween in m_tweens)
		{
			// Resetting first makes the tweens replay from the start rather than continue from
			// where they ended.
			tween.ResetToBeginning();
			tween.Play();
		}
	}
	
	private void OnDisable()
	{
		// Un-pause
		GameplayManager.Instance.ResumeGameplay();
	}
	
	private void OnOkayButtonPressed()
	{
		PanelManager.Instance.RemovePanel(gameObject);
	}
}
