/*
 * A yes/no confirmation panel reached through Instance, which adds the panel when none exists yet
 * and relies on Awake to set the static reference. Show fills in the header and body text. Clicks
 * and Escape raise OnYes or OnNo, and the panel does not hide itself on either answer.
 */
using UnityEngine;

public class GemActionPanel : MonoBehaviour {

    public delegate void YesHandler();
    public event YesHandler OnYes;

    public delegate void NoHandler();
    public event NoHandler OnNo;

    [SerializeField]
    private UIButton m_yesButton;

    [SerializeField]
    private UIButton m_noButton;

    [SerializeField]
    private UILabel m_headerLabel;

    [SerializeField]
    private UILabel m_bodyLabel;

    private static GemActionPanel m_instance;
    public static GemActionPanel Instance {
        get {
            if (m_instance == null) {
                PanelManager.Instance.AddPanel("GemActionPanel");
            }
            return m_instance;
        }
    }

    private void Awake() {
        m_instance = this;

        EventDelegate.Set(m_yesButton.onClick, OnYesButtonClick);
        EventDelegate.Set(m_noButton.onClick, OnNoButtonClick);
    }

    /// <summary>
    /// Adds the panel by its own object name, so the GameObject's name must match the panel id that
    /// PanelManager uses.
    /// </summary>
    public void Show(string header, string body) {
        PanelManager.Instance.AddPanel(gameObject.name);
        m_headerLabel.text = header;
        m_bodyLabel.text = body;
    }

    public void Hide() {
        PanelManager.Instance.RemovePanel(gameObject.name);
    }

    private void OnYesButtonClick() {
        if (OnYes != null) {
            OnYes();
        }
    }

    private void OnNoButtonClick() {
        if (OnNo != null) {
            OnNo();
        }
    }

    private void Update() {
        // Escape counts as answering No.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnNoButtonClick();
        }
    }
}
