/*
 * Turns a UIButton click into an OnClick event carrying this button, so listeners read the
 * character from the inspector-set Character.
 */
using UnityEngine;

public class HeroDispatchButton : MonoBehaviour {

    public delegate void ClickHandler (HeroDispatchButton heroDispatchButton);

    public event ClickHandler OnClick;

    [SerializeField]
    private CharacterManager.Characters m_character;

    private UIButton m_uiButton;

    #region Properties
    public CharacterManager.Characters Character {
        get { return m_character; }
    }
    #endregion

    #region MonoBehaviour
    void Awake() {
        // Needs a UIButton on the same GameObject, and Awake runs before the panel's Start
        // subscribes to OnClick.
        m_uiButton = GetComponent<UIButton>();
        EventDelegate.Set(m_uiButton.onClick, OnButtonClick);
    }
    #endregion

    #region DynamicCallbacks
    private void OnButtonClick() {
        if(OnClick != null) {
            OnClick(this);
        }
    }
    #endregion
}
