/*
 * The options menu. Some buttons switch to the redeem-code or credits panels, some only play a
 * sound, and back or Escape removes the panel. The version label and grid layout are rebuilt on
 * each enable. Three optional Everyplay buttons choose one recording mode, stored in
 * GameState.Instance.RecordType, and the chosen button is drawn white while the other two are
 * nearly transparent black. Choosing audio-only or face cam without permission stores the choice
 * in m_desiredRecordType and asks for permission; the permission event then applies the choice or
 * falls back to no face cam.
 */
using UnityEngine;

public class OptionsPanel : MonoBehaviour
{
    public UIButton m_backButton;
    public UIButton m_redeemCodeButton;
    public UIButton m_creditsButton;
    public UIButton m_soundButton;
    public UIButton m_restorePurchasesButton;
    public UIButton m_moreGamesButton;
    // Everyplay
    public UIButton m_replaysButton;
    public UILabel m_versionLabel;
    public UIButton m_noFaceCamButton;
    public UIButton m_audioOnlyButton;
    public UIButton m_faceCamButton;
    public UIWidget m_everyplayContainer;
    /// <summary>
    /// Holds the mode the player asked for while a permission request is pending; it is reset to
    /// NoFaceCam on every enable.
    /// </summary>
    GameState.EveryplayRecordType m_desiredRecordType = GameState.EveryplayRecordType.NoFaceCam; // Initial value, used after requesting microphone/video recording permissions
    public UIGrid m_optionsGrid;

    string m_fromPanel;
    public string FromPanel
    {
        set
        {
            m_fromPanel = value;
        }
    }

    void Awake()
    {
        EventDelegate.Add(m_backButton.onClick, onBackButtonPressed);
        EventDelegate.Add(m_restorePurchasesButton.onClick, onRestorePurchasesPressed);
        EventDelegate.Add(m_redeemCodeButton.onClick, onRedeemCodeButtonPressed);
        EventDelegate.Add(m_creditsButton.onClick, onCreditsButtonPressed);
        EventDelegate.Add(m_soundButton.onClick, onSoundButtonPressed);
        EventDelegate.Add(m_moreGamesButton.onClick, onMoreGamesButtonPressed);

        // Everyplay
        if (m_replaysButton != null)
        {
            EventDelegate.Add(m_replaysButton.onClick, onReplaysButtonPressed);
        }
        if (m_audioOnlyButton != null)
        {
            EventDelegate.Add(m_audioOnlyButton.onClick, onAudioOnlyButtonPressed);
        }
        if (m_noFaceCamButton != null)
        {
            EventDelegate.Add(m_noFaceCamButton.onClick, onNoFaceCamButtonPressed);
        }
        if (m_faceCamButton != null)
        {
            EventDelegate.Add(m_faceCamButton.onClick, onFaceCamButtonPressed);
        }
        // Subscribed once in Awake, so a permission reply is handled even if it arrives after the
        // panel was hidden.
        Everyplay.FaceCamRecordingPermission += OnFaceCamRecordingPermission;
    }

    void OnEnable()
    {
        // Hidden on every enable, so its click handler cannot be reached from this panel.
        m_moreGamesButton.gameObject.SetActive(false);
        if (m_everyplayContainer != null)
        {
            // The recording controls are shown only where Everyplay reports recording support.
            m_everyplayContainer.gameObject.SetActive(Everyplay.IsRecordingSupported());
        }
        m_versionLabel.text = "Version " + F84PlatformUtilities.GetAppVersion() + ":" + F84PlatformUtilities.GetAppBuildNumber();
        // Repositioning after children were shown or hidden lets the grid close any gaps.
        m_optionsGrid.Reposition();

        m_desiredRecordType = GameState.EveryplayRecordType.NoFaceCam;

        // Everyplay
        UpdateEveryplayRecordingButtons();
    }

    /// <summary>
    /// A refusal forces NoFaceCam whatever was asked for. For example, tapping face cam without
    /// permission sets the desired mode to FaceCam and sends a request, and a grant then sets
    /// RecordType to FaceCam.
    /// </summary>
    void OnFaceCamRecordingPermission(bool granted)
    {
        if (!granted)
        {
            GameState.Instance.RecordType = GameState.EveryplayRecordType.NoFaceCam;
        }
        else
        {
            GameState.Instance.RecordType = m_desiredRecordType;
        }

        // Everyplay
        UpdateEveryplayRecordingButtons();
    }

    void UpdateEveryplayRecordingButtons()
    {
        // If any of the three buttons is missing, none is recolored.
        if (m_faceCamButton == null || m_audioOnlyButton == null || m_noFaceCamButton == null) { return; }

        // Alpha 1/255 makes unselected buttons nearly invisible, so only the current mode stands
        // out.
        SetAllButtonColors(m_faceCamButton, GameState.Instance.RecordType == GameState.EveryplayRecordType.FaceCam ? Color.white : new Color(0.0f, 0.0f, 0.0f, 1.0f/255.0f));
        SetAllButtonColors(m_audioOnlyButton, GameState.Instance.RecordType == GameState.EveryplayRecordType.AudioOnly ? Color.white : new Color(0.0f, 0.0f, 0.0f, 1.0f/255.0f));
        SetAllButtonColors(m_noFaceCamButton, GameState.Instance.RecordType == GameState.EveryplayRecordType.NoFaceCam ? Color.white : new Color(0.0f, 0.0f, 0.0f, 1.0f/255.0f));
    }

    /// <summary>
    /// Every state gets the same color, so hover, press and disabled never change the highlight;
    /// UpdateColor(true) applies it at once rather than tweening.
    /// </summary>
    void SetAllButtonColors(UIButton button, Color color)
    {
        button.defaultColor = color;
        button.hover = color;
        button.pressed = color;
        button.disabledColor = color;
        button.UpdateColor(true);
    }

    void onNoFaceCamButtonPressed()
    {
        // No face cam needs no permission, so it applies immediately.
        GameState.Instance.RecordType = GameState.EveryplayRecordType.NoFaceCam;
        UpdateEveryplayRecordingButtons();
    }

    void onAudioOnlyButtonPressed()
    {
        // On a device without audio support the press is ignored and the current mode stays.
        if (!Everyplay.FaceCamIsAudioRecordingSupported()) { return; }

        m_desiredRecordType = GameState.EveryplayRecordType.AudioOnly;
        // If permission is already granted the mode applies now; otherwise
        // OnFaceCamRecordingPermission applies it once the reply arrives.
        if (!Everyplay.FaceCamIsRecordingPermissionGranted())
        {
            Everyplay.FaceCamRequestRecordingPermission();
        }
        else
        {
            GameState.Instance.RecordType = m_desiredRecordType;
            UpdateEveryplayRecordingButtons();
        }
    }

    void onFaceCamButtonPressed()
    {
        if (!Everyplay.FaceCamIsVideoRecordingSupported()) { return; }

        m_desiredRecordType = GameState.EveryplayRecordType.FaceCam;
        if (!Everyplay.FaceCamIsRecordingPermissionGranted())
        {
            Everyplay.FaceCamRequestRecordingPermission();
        }
        else
        {
            GameState.Instance.RecordType = m_desiredRecordType;
            UpdateEveryplayRecordingButtons();
        }
    }

    void onBackButtonPressed()
    {
        PanelManager.Instance.RemovePanel(gameObject);
        SfxLibrary.Instance.OnUiBack();
    }

    void onRedeemCodeButtonPressed()
    {
        PanelManager.Instance.SwitchPanel(gameObject, "RedeemCodePanel");
        SfxLibrary.Instance.OnUiConfirm();
    }

    void onCreditsButtonPressed()
    {
        PanelManager.Instance.SwitchPanel(gameObject, "CreditsPanel");
        SfxLibrary.Instance.OnUiConfirm();
    }

    void onSoundButtonPressed()
    {
        SfxLibrary.Instance.OnUiConfirm();
    }

    void onReplaysButtonPressed()
    {
        Everyplay.Show();
    }

    void onRestorePurchasesPressed()
    {

        HotspotDebugScreen hotspotDebugScreen = gameObject.GetComponent<HotspotDebugScreen>();
        if (hotspotDebugScreen == null)
        {
            gameObject.AddComponent<HotspotDebugScreen>();
        }
        else
        {
            hotspotDebugScreen.enabled = !hotspotDebugScreen.enabled;
        }

        SfxLibrary.Instance.OnUiConfirm();
    }

    void onMoreGamesButtonPressed()
    {
        SfxLibrary.Instance.OnUiConfirm();
    }
    
    void Update()
    {
        // Escape acts like the back button.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            onBackButtonPressed();
        }
    }
}
