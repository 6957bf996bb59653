/*
 * Sets a UISprite's sprite name from a per-hero lookup list. The hero either follows GameState's
 * current hero or is the one passed to SetHero. Awake caches the sprite and the optional button
 * before OnEnable reads the current hero and subscribes to hero changes, and every path ends in
 * UpdateSprite.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class HeroSpriteSwapper : MonoBehaviour
{
    [System.Serializable]
    private struct SpriteLookup
    {
        public CharacterManager.Characters m_character;
        public string m_spriteName;
    }

    [SerializeField] private List<SpriteLookup> m_spriteLookups = new List<SpriteLookup>();
    /// <summary>
    /// When true, OnEnable and every current-hero change overwrite whatever hero SetHero set.
    /// </summary>
    [SerializeField] private bool m_useSelectedHero = true;

    private Dictionary<CharacterManager.Characters, string> m_dictionary;
    private UISprite m_sprite;
    private UIButton m_button;

    private CharacterManager.Characters m_hero;

    private void OnEnable()
    {
        if(m_useSelectedHero)
        {
            m_hero = GameState.CurrentHero;
        }

        UpdateSprite();
        GameState.OnCurrentHeroChanged += OnHeroChanged;
    }

    private void OnDisable()
    {
        GameState.OnCurrentHeroChanged -= OnHeroChanged;
    }

    private void Awake()
    {
        m_sprite = GetComponent<UISprite>();
        m_button = GetComponent<UIButton>();
    }

    private void OnHeroChanged(CharacterManager.Characters previousHero, CharacterManager.Characters newHero)
    {
        if(m_useSelectedHero)
        {
            m_hero = newHero;
            UpdateSprite();
        }
    }

    private void UpdateSprite()
    {
        if(m_sprite == null)
        {
            return;
        }

        CharacterManager.Characters character = m_hero;

        // This is a linear scan. The first entry for the hero wins, and a hero with no entry
        // leaves the sprite unchanged.
        for(int i = 0, n = m_spriteLookups.Count; i < n; ++i)
        {
            if(character == m_spriteLookups[i].m_character)
            {
                m_sprite.spriteName = m_spriteLookups[i].m_spriteName;
                m_sprite.MakePixelPerfect();

                // Keeps the button's normal sprite in step, so its state changes restore the new
                // sprite rather than the old one.
                if(m_button)
                {
                    m_button.normalSprite = m_sprite.spriteName;
                }
                return;
            }
        }
    }

    public void SetHero(CharacterManager.Characters hero)
    {
        m_hero = hero;
        UpdateSprite();
    }
}
