/*
 * Single-select hero grid cell. Pressing an icon selects it, and the static OnGridIconSelected
 * event makes every other enabled icon deselect itself. The Character, Locked and Selected setters
 * each update their visuals at once.
 */
using UnityEngine;

public class HeroSelectGridIcon : MonoBehaviour
{
    public delegate void HeroSelectGridIconSelectionHandler(HeroSelectGridIcon gridIcon);
    /// <summary>
    /// The event is static, so one event connects all icons, and only enabled icons are subscribed
    /// to it.
    /// </summary>
    public static event HeroSelectGridIconSelectionHandler OnGridIconSelected;

    private CharacterManager.Characters m_character;
    private bool m_locked;
    private bool m_selected;

    [SerializeField] private UISprite m_iconSprite = null;
    [SerializeField] private GameObject m_lock = null;
    [SerializeField] private GameObject m_selection = null;
    [SerializeField] private UIButton m_button = null;

    [SerializeField] private HeroWidgetColorModifier m_heroColorModifier = null;

    public CharacterManager.Characters Character
    {
        get
        {
            return m_character;
        }
        set
        {
            m_character = value;

            // The sprite name comes from IconHelper, and the sprite is then sized to its native
            // pixel dimensions.
            m_iconSprite.spriteName = IconHelper.GetIconForCharacter(m_character);
            m_iconSprite.MakePixelPerfect();

            m_heroColorModifier.SetHero(m_character);
        }
    }

    public bool Locked
    {
        get
        {
            return m_locked;
        }
        set
        {
            m_locked = value;
            m_lock.SetActive(m_locked);
        }
    }

    public bool Selected
    {
        get
        {
            return m_selected;
        }
        set
        {
            m_selected = value;
            m_selection.SetActive(m_selected);

            // Only selecting broadcasts. Deselecting stays silent, so listeners setting false
            // cannot start another round. Setting true on an icon that is already selected
            // broadcasts again.
            if(m_selected && OnGridIconSelected != null)
            {
                OnGridIconSelected(this);
            }
        }
    }

    public UIButton Button
    {
        get
        {
            return m_button;
        }
    }

    private void Awake()
    {
        EventDelegate.Add(m_button.onClick, OnButtonPressed);
    }

    private void OnEnable()
    {
        OnGridIconSelected += OnHeroGridIconSelected;
    }

    private void OnDisable()
    {
        OnGridIconSelected -= OnHeroGridIconSelected;
    }

    private void OnButtonPressed()
    {
        Selected = true;
    }

    private void OnHeroGridIconSelected(HeroSelectGridIcon gridIcon)
    {
        // The sender also receives its own broadcast, so it must skip itself or it would clear the
        // selection it just made.
        if(gridIcon != this)
        {
            Selected = false;
        }
    }
}
