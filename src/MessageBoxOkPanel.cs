/*
 * A single OK dialog shared through Instance. Show fills the header and body and asks PanelManager
 * to add the panel. OK or Escape raises OnOk and, unless autoHide was false, removes the panel.
 */
using UnityEngine;

public class MessageBoxOkPanel : MonoBehaviour {

    public delegate void OkHandler();
    public event OkHandler OnOk;

    #region Exposed
    [SerializeField]
    private UILabel m_headerLabel;
    [SerializeField]
    private UILabel m_bodyLabel;
    [SerializeField]
    private UIButton m_okButton;
    #endregion

    #region Private
    private static MessageBoxOkPanel m_instance;
    private bool m_autoHide = true;
    #endregion

    #region Properties
    public static MessageBoxOkPanel Instance {
        get {
            if (m_instance == null) {
                // The getter returns m_instance as it stands after this call, which Awake fills in
                // when the panel's component wakes.
                PanelManager.Instance.AddPanel("MessageBoxOkPanel");
            }

            return m_instance;
        }
    }
    #endregion

    #region MonoBehaviour
    void Awake() {
        m_instance = this;

        EventDelegate.Set(m_okButton.onClick, OnOkClick);

    }
    #endregion

    #region Public
    public void Show(string header, string body, bool autoHide = true) {
        m_headerLabel.text = header;
        m_bodyLabel.text = body;

        m_autoHide = autoHide;

        PanelManager.Instance.AddPanel("MessageBoxOkPanel");
    }

    public void Hide() {
        PanelManager.Instance.RemovePanel("MessageBoxOkPanel");
    }
    #endregion

    #region DynamicCallbacks
    private void OnOkClick() {
        if (OnOk != null) {
            // The confirm sound plays only when something listens to OnOk.
            OnOk();
            SfxLibrary.Instance.OnUiConfirm();
        }

        if (m_autoHide) {
            Hide();
        }
    }
    #endregion

    #region update
    void Update() {
        // Update runs only while this component is active and enabled, so Escape acts as OK only
        // then.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OnOkClick();
        }
    }
    #endregion
}
