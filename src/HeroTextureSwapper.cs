/*
 * Swaps a UITexture's texture per hero, following GameState's current hero or a hero given to
 * SetHero. OnEnable and the hero-change event both lead into UpdateTexture, which does nothing
 * until Start has cached the UITexture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class HeroTextureSwapper : MonoBehaviour
{
    [Serializable]
    public struct HeroTextureSwap
    {
        public CharacterManager.Characters m_character;
        public Texture m_texture;
    }
    [SerializeField] private List<HeroTextureSwap> m_textureSwaps;
    /// <summary>
    /// When true, OnEnable and each current-hero change replace any hero set through SetHero.
    /// </summary>
    [SerializeField] private bool m_useSelectedHeroesColor = true;

    private UITexture m_texture;
    private CharacterManager.Characters m_hero;

    private void OnEnable()
    {
        if(m_useSelectedHeroesColor)
        {
            m_hero = GameState.CurrentHero;
        }

        UpdateTexture();
        GameState.OnCurrentHeroChanged += OnHeroChanged;
    }

    private void OnDisable()
    {
        GameState.OnCurrentHeroChanged -= OnHeroChanged;
    }

    private void Start()
    {
        m_texture = GetComponent<UITexture>();
        // Start runs after the first OnEnable, whose UpdateTexture returned early on the null
        // texture, so the first swap happens here.
        UpdateTexture();
    }

    private void OnHeroChanged(CharacterManager.Characters previousHero, CharacterManager.Characters newHero)
    {
        if(m_useSelectedHeroesColor)
        {
            m_hero = newHero;

            UpdateTexture();
        }
    }

    private void UpdateTexture()
    {
        if(m_texture == null)
        {
            return;
        }

        // The first matching entry wins. With no match, the current texture stays.
        for(int i = 0, n = m_textureSwaps.Count; i < n; ++i)
        {
            if(m_textureSwaps[i].m_character == m_hero)
            {
                m_texture.mainTexture = m_textureSwaps[i].m_texture;
                m_texture.MakePixelPerfect();
                // Marks the widget as changed so it is redrawn with the new texture.
                m_texture.MarkAsChanged();
                return;
            }
        }
    }

    public void SetHero(CharacterManager.Characters hero)
    {
        m_hero = hero;
        UpdateTexture();
    }
}
