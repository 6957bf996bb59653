/*
 * Sets a label to the localized text assigned to GameState's current hero, once per enable. Hero
 * changes while the object is enabled do not update it.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class HeroTextLocalizer : MonoBehaviour
{
    [System.Serializable]
    public struct HeroLocalization
    {
        public CharacterManager.Characters Hero;
        public string LocalizationId;
    }

    [SerializeField] private List<HeroLocalization> m_localizations;

    private UILabel m_label;

    private void Awake()
    {
        m_label = GetComponent<UILabel>();
    }

    private void OnEnable()
    {
        // The first matching entry wins. With no match, the label keeps its existing text.
        for(int i = 0, n = m_localizations.Count; i < n; ++i)
        {
            HeroLocalization localization = m_localizations[i];
            if(localization.Hero == GameState.CurrentHero)
            {
                m_label.text = Localization.Get(localization.LocalizationId);
                break;
            }
        }
    }
}
