/*
 * Tutorial step that completes a fixed delay after each enable, and plays the UI back sound when
 * it does.
 */
using UnityEngine;

namespace GameTutorial {
    public class WaitForDelayTutorial : Tutorial {
        [SerializeField]
        private float m_delay = 1f;
        private float m_timeLeft;
        
        private void OnEnable() {
            m_timeLeft = m_delay;
        }
        
        private void Update() {
            // The > 0 guard stops the countdown once time runs out, so completion fires once per
            // enable.
            if (m_timeLeft > 0f) {
                m_timeLeft -= Time.deltaTime;
                if (m_timeLeft <= 0f) {
                    FireEventTutorialComplete();
                    SfxLibrary.Instance.OnUiBack();
                }
            }
        }
    }
}
