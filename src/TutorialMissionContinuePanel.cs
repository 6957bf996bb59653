/*
 * Continue button that swaps this panel for the gameplay panel, resumes the mission through
 * GameplayManager and plays the confirm sound.
 */
using UnityEngine;

public class TutorialMissionContinuePanel : MonoBehaviour 
{
	[SerializeField] private UIButton m_continueButton;
	
	private void Awake()
	{
		EventDelegate.Add(m_continueButton.onClick, OnContinueButtonPressed);
	}
	
	private void OnContinueButtonPressed() 
	{
		PanelManager.Instance.SwitchPanel(gameObject, "GameplayPanel");
		GameplayManager.Instance.ContinueMission();
		SfxLibrary.Instance.OnUiConfirm();
	}
}
