/*
 * Shows the credits and returns to OptionsPanel when the back button is clicked or Escape is
 * pressed.
 */
using UnityEngine;

public class CreditsPanel : MonoBehaviour
{
	[SerializeField]
	private UIButton m_backButton;

	private void Awake() {
		EventDelegate.Add (m_backButton.onClick, onBackButtonPressed);
	}

	private void onBackButtonPressed() {
		PanelManager.Instance.SwitchPanel (gameObject, "OptionsPanel");
	}

	private void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			onBackButtonPressed();
		}
	}
}
