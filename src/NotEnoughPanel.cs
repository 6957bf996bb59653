/*
 * A popup telling the player they lack one of two currencies. Callers use the static Display,
 * which adds the panel through the panel manager and sets its display type; the setter then
 * rewrites the message. Close or Escape removes the popup with a back sound, and Get More swaps it
 * for the store popup.
 */
using UnityEngine;

public class NotEnoughPanel : MonoBehaviour
{
    public enum DisplayType
    {
        Premium,
        Experience
    }

    /// <summary>
    /// The default Premium does not touch the label, so the label keeps its prefab text until
    /// PanelDisplayType is assigned.
    /// </summary>
    DisplayType m_panelDisplayType = DisplayType.Premium;
    public DisplayType PanelDisplayType
    {
        get
        {
            return m_panelDisplayType;
        }
        set
        {
            m_panelDisplayType = value;
            OnPanelDisplayTypeSet();
        }
    }

    [SerializeField]
    UILabel m_descriptionLabel = null;
    [SerializeField]
    UIButton m_closeButton = null;
    [SerializeField]
    UIButton m_getMoreButton = null;

    void Awake()
    {
        EventDelegate.Add(m_closeButton.onClick, OnCloseButtonPressed);
        EventDelegate.Add(m_getMoreButton.onClick, OnGetMoreButtonPressed);
    }

    /// <summary>
    /// The panel's root must carry a NotEnoughPanel component; if it does not, GetComponent returns
    /// null and the assignment below throws NullReferenceException.
    /// </summary>
    public static void Display(DisplayType displayType)
    {
        GameObject notEnoughPanelObject = PanelManager.Instance.AddPanel("NotEnoughPanel");
        NotEnoughPanel notEnoughPanel = notEnoughPanelObject.GetComponent<NotEnoughPanel>();
        notEnoughPanel.PanelDisplayType = displayType;
    }

        //NOTE: This function just sets the text in the panel.
    void OnPanelDisplayTypeSet()
    {
        switch (m_panelDisplayType)
        {
            case DisplayType.Experience:
                m_descriptionLabel.text = "YOU NEED MORE EXCELSIORBS TO DO THAT!";
                break;
            case DisplayType.Premium:
                m_descriptionLabel.text = "YOU NEED MORE HERO SHIELDS TO DO THAT!";
                break;
        }
    }

    void OnCloseButtonPressed()
    {
        PanelManager.Instance.RemovePanel(gameObject);
        SfxLibrary.Instance.OnUiBack();
    }

    void OnGetMoreButtonPressed()
    {
        PanelManager.Instance.SwitchPanel(gameObject, "StorePopupPanel");
        SfxLibrary.Instance.OnUiConfirm();
    }

    void Update()
    {
        // Escape behaves exactly like the close button, back sound included.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseButtonPressed();
        }
    }
}
