/*
 * Tints a UIWidget with CharacterManager's colour for a hero, either GameState's current hero or
 * one given to SetHero.
 */
using UnityEngine;

[RequireComponent( typeof( UIWidget ) )]
public class HeroWidgetColorModifier : MonoBehaviour
{
    [SerializeField] private bool m_useSelectedHeroesColor = true;
    private UIWidget m_widget;

    private CharacterManager.Characters m_hero;

    private void Start()
    {
        m_widget = GetComponent<UIWidget>();
        // The widget is only cached here, after the first OnEnable. That enable's UpdateColor hits
        // the null guard, so this call does the first tint.
        UpdateColor();
    }

    private void OnEnable()
    {
        if(m_useSelectedHeroesColor)
        {
            m_hero = GameState.CurrentHero;
        }

        UpdateColor();
        GameState.OnCurrentHeroChanged += OnHeroChanged;
    }

    private void OnDisable()
    {
        GameState.OnCurrentHeroChanged -= OnHeroChanged;
    }

    private void OnHeroChanged(CharacterManager.Characters previousHero, CharacterManager.Characters newHero)
    {
        if(m_useSelectedHeroesColor)
        {
            m_hero = newHero;

            UpdateColor();
        }
    }

    private void UpdateColor()
    {
        if( m_widget == null )
        {
            return;
        }

        // Every hero gets its colour from CharacterManager, with no per-object table.
        m_widget.color = CharacterManager.Instance.GetColorForCharacter( m_hero );
    }

    public void SetHero(CharacterManager.Characters hero)
    {
        m_hero = hero;
        UpdateColor();
    }
}
