/*
 * Grid cell for a recruitable hero. SetHero records the hero and shows its texture, and pressing
 * recruit tears down the current panel and scene before opening hero select for that hero.
 */
using UnityEngine;

public class HeroRecruitmentGridItem : MonoBehaviour
{
    [SerializeField] private UIButton m_recruitButton = null;
    [SerializeField] private HeroTextureSwapper m_heroTextureSwapper = null;
    
    private CharacterManager.Characters m_hero;

    private void Awake()
    {
        EventDelegate.Add(m_recruitButton.onClick, OnRecruitButtonPressed);
    }

    public void SetHero(CharacterManager.Characters hero)
    {
        m_hero = hero;
        m_heroTextureSwapper.SetHero(hero);
    }

    private void OnRecruitButtonPressed()
    {
        PanelManager.Instance.RemovePanel("HotspotCompletePanel");
        // Pools are cleared and the empty scene is requested before unused assets are unloaded and
        // garbage is collected.
        ResourceFactory.ClearPools();
        LoadManager.Instance.LoadLevel("EmptyScene");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        HeroSelectPanel.DisplayForHero(m_hero);
    }
}
