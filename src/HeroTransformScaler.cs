/*
 * Sets the object's uniform scale from a per-hero table. It follows GameState's current hero when
 * m_useSelectedHero is on, and otherwise uses the hero passed to SetHero. Enable, Start, hero
 * changes and SetHero all reapply the scale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroTransformScaler : MonoBehaviour
{
    [Serializable]
    public struct HeroScalePair
    {
        public CharacterManager.Characters Character;
        public float UniformScale;
    }

    /// <summary>
    /// Defaults to false, so unless it is set in the inspector the scale follows only SetHero.
    /// </summary>
    [SerializeField] private bool m_useSelectedHero;
    [SerializeField] private List<HeroScalePair> m_heroScalePairs;

    private CharacterManager.Characters m_hero;

    private void OnEnable()
    {
        if(m_useSelectedHero)
        {
            m_hero = GameState.CurrentHero;
        }

        UpdateScale();
        GameState.OnCurrentHeroChanged += OnHeroChanged;
    }

    private void OnDisable()
    {
        GameState.OnCurrentHeroChanged -= OnHeroChanged;
    }

    private void Start()
    {
        UpdateScale();
    }

    private void OnHeroChanged(CharacterManager.Characters previousHero, CharacterManager.Characters newHero)
    {
        if(m_useSelectedHero)
        {
            m_hero = newHero;
            UpdateScale();
        }
    }

    private void UpdateScale()
    {
        for(int i = 0, n = m_heroScalePairs.Count; i < n; ++i)
        {
            if(m_heroScalePairs[i].Character == m_hero)
            {
                float uniformScale = m_heroScalePairs[i].UniformScale;
                // An entry scale of 1.2 gives a localScale of (1.2, 1.2, 1.2). A hero without an
                // entry keeps the previous scale.
                gameObject.transform.localScale = new Vector3(uniformScale, uniformScale, uniformScale);
                return;
            }
        }
    }

    public void SetHero(CharacterManager.Characters hero)
    {
        m_hero = hero;
        UpdateScale();
    }
}
