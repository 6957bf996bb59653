/*
 * Tutorial step that completes when the player presses any of a configured set of mission map
 * hotspots. On enable, it scans the MissionMapPanel's hotspots. For each hotspot whose mission id
 * is in the list, it hooks the button's click and places an arrow prefab above it. On disable, it
 * unhooks those buttons and destroys the arrows. Both lists are rebuilt on each enable and
 * released on disable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameTutorial {
    public class MapHotspotPressTutorial : Tutorial {

        [SerializeField]
        private List<string> m_hotspotIds;
        private List<MissionMapHotspot> m_availableHotspots;

        [SerializeField]
        private GameObject m_tutorialArrowPrefab;

        [SerializeField]
        private Vector3 m_arrowOffset;
        private List<GameObject> m_arrows;

        private void OnEnable() {
            m_availableHotspots = new List<MissionMapHotspot>();
            m_arrows = new List<GameObject>();
            MissionMapPanel panel = PanelManager.Instance.GetPanel("MissionMapPanel").GetComponent<MissionMapPanel>();
            List<GameObject> hotspots = panel.Hotspots;
            int count = hotspots.Count;
            for (int i = 0; i < count; i++) {
                MissionMapHotspot hotspot = hotspots[i].GetComponent<MissionMapHotspot>();
                if (m_hotspotIds.IndexOf(hotspot.Mission.HotspotId) != -1) {
                    m_availableHotspots.Add(hotspot);
                    EventDelegate.Add(hotspot.Button.onClick, OnHotspotButtonPressed);
                    GameObject arrow = (GameObject)Instantiate(m_tutorialArrowPrefab, Vector3.zero, Quaternion.identity);
                    // The arrow is parented to the tutorial, so it moves and hides with it. Its
                    // scale is reset to one after parenting, and its world position is the
                    // hotspot's position plus the offset.
                    arrow.transform.parent = gameObject.transform;
                    arrow.transform.localScale = Vector3.one;
                    arrow.transform.position = hotspot.gameObject.transform.position + m_arrowOffset;
                    m_arrows.Add(arrow);
                }
            }
        }

        private void OnDisable() {
            int count = m_availableHotspots.Count;
            for (int i = 0; i < count; i++) {
                MissionMapHotspot hotspot = m_availableHotspots[i];
                EventDelegate.Remove(hotspot.Button.onClick, OnHotspotButtonPressed);
            }
            count = m_arrows.Count;
            for (int i = 0; i < count; i++) {
                Destroy(m_arrows[i]);
            }
            m_availableHotspots = null;
            m_arrows = null;
        }

        private void OnHotspotButtonPressed() {
            FireEventTutorialComplete();
        }
    }
}
