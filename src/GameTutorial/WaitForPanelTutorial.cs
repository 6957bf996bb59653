/*
 * Tutorial step that completes when PanelManager reports the configured panel as added, matched by
 * object reference. It listens only while enabled.
 */
using UnityEngine;

namespace GameTutorial {
    public class WaitForPanelTutorial : Tutorial {

        [SerializeField]
        private GameObject m_panel;

        private void OnEnable() {
            PanelManager.OnPanelAdded += OnPanelAdded;
        }

        private void OnDisable() {
            PanelManager.OnPanelAdded -= OnPanelAdded;
        }

        private void OnPanelAdded(GameObject panel) {
            if (panel == m_panel) {
                FireEventTutorialComplete();
            }
        }
    }
}
