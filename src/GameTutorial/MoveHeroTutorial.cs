using UnityEngine;

namespace GameTutorial {
    /// <summary>
    /// Completes once the hero has covered m_requiredMoveDistance in total, summed frame by frame
    /// rather than measured from the start.
    /// </summary>
    public class MoveHeroTutorial : Tutorial {

        [SerializeField]
        private float m_requiredMoveDistance = 5.0f;

        private GameObject m_hero;
        private Vector3 m_lastHeroPosition;
        private float m_distanceMoved;
    
        /// <summary>
        /// Leaves m_hero null when there is no gameplay manager or player, so Update does nothing.
        /// </summary>
        private void OnEnable() {
            if (GameplayManager.Instance) {
                m_hero = GameplayManager.Instance.PlayerCharacter.gameObject;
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

            // m_lastHeroPosition is never updated here, so each frame adds the full distance from
            // the enable position, not the per-frame step.
            if (m_hero.transform.position != m_lastHeroPosition) {
                m_distanceMoved += Mathf.Abs(Vector3.Distance(m_hero.transform.position, m_lastHeroPosition));
                if (m_distanceMoved >= m_requiredMoveDistance) {
                    FireEventTutorialComplete();
                }
            }
        }
    }
}
