/*
 * Tutorial step that completes when a stat requirement list item is pressed whose stat id,
 * converted to a string, equals the configured id. It listens only while enabled.
 */
using UnityEngine;

namespace GameTutorial {
    public class PressStatIconTutorial : Tutorial {
		
        [SerializeField]
        private string m_statId;

        private void OnEnable() {
            StatRequirementListItem.OnStatRequirementListItemPressed += OnStatListItemPressed;
        }

        private void OnDisable() {
            StatRequirementListItem.OnStatRequirementListItemPressed -= OnStatListItemPressed;
        }

        private void OnStatListItemPressed(StatRequirementListItem item) {
            if (item.StatId.ToString() == m_statId) {
                FireEventTutorialComplete();
            }
        }
    }
}
