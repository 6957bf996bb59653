/*
 * Fills a result panel when it is enabled: the selected mission's location name, a shield-count
 * footer read from the gem tracker, and up to two randomly chosen unrecruited heroes shown as grid
 * items. Disabling the panel destroys those grid items, so each enable starts from an empty grid.
 * The next button plays the confirm sound and clears pooled resources. It then loads an empty
 * scene, frees unused assets and switches back to the mission map panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotspotCompletePanel : MonoBehaviour
{
    /// <summary>
    /// Upper bound on hero cards per showing; the real count is also limited by how many
    /// unrecruited heroes exist.
    /// </summary>
    private const int MaxRecruitItems = 2;

    [SerializeField] private UILabel m_locationName;
    [SerializeField] private UILabel m_footerDescription;
    [SerializeField] private UIButton m_nextButton;
    [SerializeField] private UIGrid m_grid;
    [SerializeField] private GameObject m_recruitItemPrefab;

    private void Awake()
    {
        // Registered once in Awake rather than OnEnable, so repeated showings of the panel do not
        // stack click handlers.
        EventDelegate.Add(m_nextButton.onClick, OnNextButtonPressed);
    }

    private void OnEnable()
    {
        AvailableMission availableMission = MissionTracker.Instance.SelectedMission;
        m_locationName.text = availableMission.LocationName;

		// Update gem information
		int numGems = GemTracker.Instance.Gems;
		// Fixed denominator for the footer text, e.g. 12 gems gives "You have 12/50 shields
		// required to unlock your next hero."
		int maxGems = 50;
		m_footerDescription.text = "You have " + numGems.ToString() + "/" + maxGems.ToString() + " shields required to unlock your next hero.";

        // Generate list of unrecruited hero enlistments
        List<CharacterManager.Characters> unrecruitedHeroes = CharacterManager.GetUnrecruitedHeroes();
        // With one unrecruited hero the loop runs once; with none it adds no cards and only
        // repositions the empty grid.
        var maxRecruitItems = Mathf.Min(MaxRecruitItems, unrecruitedHeroes.Count);
        for (var i = 0; i < maxRecruitItems; ++i)
        {
            var heroIndex = Random.Range(0, unrecruitedHeroes.Count);
            var heroClass = unrecruitedHeroes[heroIndex];
            var gridItem = (GameObject)Instantiate(m_recruitItemPrefab, Vector3.zero, Quaternion.identity);
            m_grid.AddChild(gridItem.transform);
            gridItem.transform.localScale = Vector3.one;
            var recruitGridItem = gridItem.GetComponent<HeroRecruitmentGridItem>();
            recruitGridItem.SetHero(heroClass);

            // Removing the picked entry keeps a hero from being offered twice, e.g. [A,B,C] with
            // index 1 yields B and leaves [A,C] for the next pick.
            unrecruitedHeroes.RemoveAt(heroIndex);
        }

        m_grid.Reposition();
    }

    private void OnDisable()
    {
        Transform gridTransform = m_grid.transform;
        // Child 0 is taken each pass and detached from its parent before Destroy, which only takes
        // effect at the end of the frame; without the detach, childCount would not drop and the
        // loop would never end.
        while (gridTransform.childCount > 0)
        {
            Transform child = gridTransform.GetChild(0);
            m_grid.RemoveChild(child);
            child.parent = null;
            Destroy(child.gameObject);
        }
    }

    private void OnNextButtonPressed()
    {
        SfxLibrary.Instance.OnUiConfirm();
        SfxLibrary.Instance.PlayTitleMusic();
        SfxLibrary.Instance.CleanupEndMission();
        // Pools are cleared and the empty scene loaded before UnloadUnusedAssets and the forced
        // collection, so assets held only by the mission are no longer referenced when those run.
        ResourceFactory.ClearPools();
        LoadManager.Instance.LoadLevel("EmptyScene");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        PanelManager.Instance.SwitchPanel(gameObject, "MissionMapPanel");
    }
}
