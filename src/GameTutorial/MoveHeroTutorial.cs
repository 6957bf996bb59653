/*
 * Tutorial step that completes once the player's hero has travelled a set total distance. The
 * distance is the summed path length, not the straight-line displacement.
 */
using UnityEngine;

namespace GameTutorial {
    public class MoveHeroTutorial : Tutorial {

        [SerializeField]
        private float m_requiredMoveDistance = 5.0f;

        private GameObject m_hero;
        private Vector3 m_lastHeroPosition;
        private float m_distanceMoved;
    
        private void OnEnable() {
            if (GameplayManager.Instance) {
                Character player = GameplayManager.Instance.PlayerCharacter;
                // If there is no player, m_hero is left null and Update does nothing.
                m_hero = player != null ? player.gameObject : null;
                if (m_hero) {
                    m_lastHeroPosition = m_hero.transform.position;
                }
            }
        }

        private void OnDisable() {
        }
	
        private void Update() {
            if (!m_hero) {
                return;
            }

            // m_lastHeroPosition is updated each frame, so only the per-frame step is added.
            if (m_hero.transform.position != m_lastHeroPosition) {
                m_distanceMoved += Mathf.Abs(Vector3.Distance(m_hero.transform.position, m_lastHeroPosition));
                m_lastHeroPosition = m_hero.transform.position;
                // Example: with 5.0 required, steps of 3 and then 2.5 total 5.5, so completion
                // fires on the second step.
                if (m_distanceMoved >= m_requiredMoveDistance) {
                    FireEventTutorialComplete();
                }
            }
        }
    }
}
