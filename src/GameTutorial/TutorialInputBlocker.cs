/*
 * Locks parts of the UI while a tutorial step is active. On enable, it disables the listed
 * buttons, deactivates the listed GameObjects, and disables the buttons of the listed upgrade
 * items and mission map hotspots. It also turns off the listed scroll views. On disable, it
 * reverses each of these. Upgrade items are matched by UpgradeType inside HeroStatsPanel, and
 * hotspots by mission hotspot id inside MissionMapPanel. While enabled, it disables matching
 * upgrade items again whenever one reports a display update.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GameTutorial {
    public class TutorialInputBlocker : MonoBehaviour {

        [SerializeField]
        private List<UIButton> m_buttons;

        [SerializeField]
        private List<GameObject> m_gameObjects;

        [SerializeField]
        private List<string> m_upgradeListItems;

        [SerializeField]
        private List<string> m_missionMapHotspotIds;

        [SerializeField]
        private List<UIScrollView> m_scrollViews;
        

        private void OnEnable() {
            // Disable during the tutorial
            EnableButtons(false);
            EnableGameObjects(false);
            EnableCharacterUpgradeItems(false);
            EnableMissionMapHotspots(false);
            EnableScrollViews(false);
            // The subscription is made after the first pass, so it covers items that refresh later
            // while the step is active.
            CharacterUpgradeListItem.OnUpgradeItemDisplayUpdated += OnUpgradeItemDisplayUpdated;
        }

        private void OnDisable() {
            // Re-enable
            EnableButtons(true);
            EnableGameObjects(true);
            EnableCharacterUpgradeItems(true);
            EnableMissionMapHotspots(true);
            EnableScrollViews(true);
            CharacterUpgradeListItem.OnUpgradeItemDisplayUpdated -= OnUpgradeItemDisplayUpdated;
        }

        private void OnUpgradeItemDisplayUpdated(CharacterUpgradeListItem item) {
            if (m_upgradeListItems.IndexOf(item.Definition.UpgradeType) != -1) {
                item.EnableAllButtons(false);
            }
        }

        private void EnableCharacterUpgradeItems(bool enable) {
            // With an empty id list, the method returns before the HeroStatsPanel lookup, so that
            // panel is never needed.
            if (m_upgradeListItems.Count == 0) {
                return;
            }
            PanelManager panelManager = PanelManager.Instance;
            GameObject heroStatsPanel = panelManager.GetPanel("HeroStatsPanel");
            // GetComponentsInChildren without includeInactive returns only active items, so
            // inactive upgrade items are not changed here.
            CharacterUpgradeListItem[] upgradeItems = heroStatsPanel.GetComponentsInChildren<CharacterUpgradeListItem>();
            int count = upgradeItems.Length;
            for (int i = 0; i < count; i++) {
                if (m_upgradeListItems.IndexOf(upgradeItems[i].Definition.UpgradeType) != -1) {
                    upgradeItems[i].EnableAllButtons(enable);
                }
            }
        }

        private void EnableButtons(bool enable) {
            int count = m_buttons.Count;
            for (int i = 0; i < count; i++) {
                UIButton button = m_buttons[i];
                // Tab buttons are switched through their own EnableButton rather than through
                // UIButton.isEnabled.
                TabButton tabButton = button.gameObject.GetComponent<TabButton>();
                if (tabButton != null) {
                    tabButton.EnableButton(enable);
                } 
                else {
                    button.isEnabled = enable;
                }
            }
        }

        private void EnableGameObjects(bool enable) {
            int count = m_gameObjects.Count;
            for (int i = 0; i < count; i++) {
                // On disable, SetActive(true) reactivates every listed object, including one that
                // was inactive before the step began.
                m_gameObjects[i].SetActive(enable);
            }
        }

        private void EnableMissionMapHotspots(bool enable) {
            // Same early exit as for the upgrade items: with no ids, MissionMapPanel is never
            // looked up.
            if (m_missionMapHotspotIds.Count == 0) {
                return;
            }
            PanelManager panelManager = PanelManager.Instance;
            GameObject missionMapPanel = panelManager.GetPanel("MissionMapPanel");
            MissionMapPanel mapPanel = missionMapPanel.GetComponent<MissionMapPanel>();
            int count = mapPanel.Hotspots.Count;
            for (int i = 0; i < count; i++) {
                MissionMapHotspot hotspot = mapPanel.Hotspots[i].GetComponent<MissionMapHotspot>();
                if (m_missionMapHotspotIds.IndexOf(hotspot.Mission.HotspotId) != -1) {
                    hotspot.Button.isEnabled = enable;
                }
            }
        }

        private void EnableScrollViews(bool enable) {
            int count = m_scrollViews.Count;
            for (int i = 0; i < count; i++) {
                UIScrollView scrollView = m_scrollViews[i];
                // Only the UIScrollView component is toggled; its GameObject stays active.
                scrollView.enabled = enable;
            }
        }
    }
}
