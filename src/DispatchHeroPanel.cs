/*
 * Lets the player pick a hero to send on a mission. It collects the HeroDispatchButton children
 * and listens to their clicks, then either shows an error box or raises OnDispatchHero with the
 * chosen character. The close button only forwards to OnClose, so hiding the panel is up to
 * whoever listens.
 */
using UnityEngine;

public class DispatchHeroPanel : MonoBehaviour {

    public delegate void CloseHandler();

    public event CloseHandler OnClose;

    public delegate void DispatchHeroHandler (DispatchHeroPanel dispatchHeroPanel, CharacterManager.Characters character);

    public event DispatchHeroHandler OnDispatchHero;

    [SerializeField]
    private UIButton m_closeButton;

    private HeroDispatchButton[] m_heroDispatchButtons;

    private AvailableMission m_availableMission;

    /// <summary>
    /// The panel passes itself to OnDispatchHero, so a handler can read the mission from here.
    /// </summary>
    public AvailableMission SelectedMission {
        get { return m_availableMission; }
        set { m_availableMission = value; }
    }

    #region MonoBehaviour Events
    void Start()
    {
        // Buttons are gathered once here, so a button added under the panel after Start is never
        // wired to the click handler.
        m_heroDispatchButtons = GetComponentsInChildren<HeroDispatchButton>();

        for (int i = 0, iMax = m_heroDispatchButtons.Length; i < iMax; i++) {
            HeroDispatchButton heroDispatchButton = m_heroDispatchButtons[i];
            heroDispatchButton.OnClick += OnHeroDispatchButtonClick;
        }

        // NGUI's Set replaces any delegates already on the close button's list rather than adding
        // to them.
        EventDelegate.Set(m_closeButton.onClick, OnCloseButtonClick);
    }
    #endregion

    private void OnCloseButtonClick() {
        if(OnClose != null) {
            OnClose();
        }
    }

    /// <summary>
    /// Checks run in order and stop at the first failure: the hero being played, then a hero
    /// already on an AI mission, then an unrecruited hero. Only a hero that passes all three
    /// reaches OnDispatchHero.
    /// </summary>
    private void OnHeroDispatchButtonClick(HeroDispatchButton heroDispatchButton) {
        Debug.Log(heroDispatchButton.Character);
        if (GameState.CurrentHero == heroDispatchButton.Character) {
            Debug.Log("Cannot dispatch selected hero.");			
            MessageBoxOkPanel.Instance.Show(Localization.Get("GENERAL_ERROR"), Localization.Get("MISSION_MAP_HERO_CANNOT_DISPATCH_SELECTED"));

            return;
        }

        if(GameState.CharacterDefinitions[heroDispatchButton.Character.ToString()].DispatchedToAiMission != null) {
            Debug.Log("This hero is currently already dispatched to a mission.");
            MessageBoxOkPanel.Instance.Show(Localization.Get("GENERAL_ERROR"), Localization.Get("MISSION_MAP_HERO_ALREADY_DISPATCHED").Replace("%HERONAME", CharacterManager.GetCharacterName(heroDispatchButton.Character)));            
			
            return;
        }

        if (!CharacterManager.GetCharacterDefinition(heroDispatchButton.Character).IsRecruited) {
            Debug.Log("This hero hasn't been recruited yet");
            MessageBoxOkPanel.Instance.Show(Localization.Get("GENERAL_ERROR"), "You must recruit this hero before they can be dispatched on a mission!");

            return;
        }

        if(OnDispatchHero != null) {
            OnDispatchHero(this, heroDispatchButton.Character);
        }
    }

    #region Update
    void Update()
    {
        
    }
    #endregion
}
