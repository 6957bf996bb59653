/*
 * Tutorial step that completes when PanelManager reports that the one panel set in the inspector
 * was removed, matched by object reference.
 */
using UnityEngine;

namespace GameTutorial {
    public class WaitForPanelRemovedTutorial : Tutorial {

        [SerializeField]
        private GameObject m_panel;
        
        private void OnEnable() {
            PanelManager.OnPanelRemoved += OnPanelRemoved;
        }

        private void OnDisable() {
            PanelManager.OnPanelRemoved -= OnPanelRemoved;
        }

        private void OnPanelRemoved(GameObject panel) {
            if (panel == m_panel) {
                FireEventTutorialComplete();
            }
        }
    }
}
