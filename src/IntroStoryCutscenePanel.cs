/*
 * Intro cutscene whose skip button switches from this panel to the initial hero selection panel
 * and plays the confirm sound.
 */
using UnityEngine;

public class IntroStoryCutscenePanel : MonoBehaviour 
{
    [SerializeField] private UIButton m_skipButton;


    private void Awake()
    {
        EventDelegate.Add(m_skipButton.onClick, OnSkipButtonPressed);
    }

    private void OnSkipButtonPressed()
    {
        PanelManager.Instance.SwitchPanel(gameObject, "InitialHeroSelectPanel");
        SfxLibrary.Instance.OnUiConfirm();
    }
}
