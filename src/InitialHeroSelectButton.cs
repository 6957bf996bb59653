/*
 * Button that makes the chosen starting hero GameState's current hero, marks it recruited, and
 * replaces the initial hero select panel with the mission map.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class InitialHeroSelectButton : MonoBehaviour
{
    [SerializeField] private CharacterManager.Characters m_character;

    private UIButton m_button;

    private void Awake()
    {
        m_button = GetComponent<UIButton>();
        EventDelegate.Add(m_button.onClick, OnSelectButtonPressed);
    }

    private void OnSelectButtonPressed()
    {
        SfxLibrary.Instance.OnUiConfirm();
        GameState.CurrentHero = m_character;
        // The picked starting hero is granted, as hero select's play button grants it.
        CharacterManager.GetCharacterDefinition(m_character).IsRecruited = true;

        // The selection is stored before the panels swap, so the mission map opens with this hero
        // already current.
        PanelManager.Instance.RemovePanel("InitialHeroSelectPanel");
        PanelManager.Instance.AddPanel("MissionMapPanel");
    }
}
