/*
 * Ad screen with a next button that leads to MissionMapPanel and a download button that opens an
 * external store page.
 */
using UnityEngine;

public class FullscreenAdPanel : MonoBehaviour {

    [SerializeField]
	private UIButton m_nextButton;

    [SerializeField]
    private UIButton m_downloadAppButton;

    /// <summary>
    /// Either button may be left unassigned in the inspector; only assigned buttons get handlers.
    /// </summary>
    private void Start () {

        if (m_nextButton != null) {
            EventDelegate.Add(m_nextButton.onClick, OnNextButtonClick);
        }

        if (m_downloadAppButton != null) {
            EventDelegate.Add(m_downloadAppButton.onClick, OnDownloadAppButtonClick);
        }
	}
	
	private void Update () {
	
	}

    private void OnNextButtonClick() {
        PanelManager.Instance.SwitchPanel(gameObject, "MissionMapPanel");
    }

    private void OnDownloadAppButtonClick() {
        Application.OpenURL("https://itunes.apple.com/us/app/sample-hero-app/id000000000?mt=8&at=AFFILIATE_TOKEN");
    }
}
