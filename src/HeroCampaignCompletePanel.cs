/*
 * Campaign-complete message that closes on continue by deactivating its own GameObject, not
 * through PanelManager.
 */
using UnityEngine;

public class HeroCampaignCompletePanel : MonoBehaviour {

    [SerializeField]
    private UIButton m_continueButton;

    private void Awake() {
        EventDelegate.Add(m_continueButton.onClick, OnContinueButtonPressed);
    }

    private void OnContinueButtonPressed() {
        gameObject.SetActive(false);
    }
}
