/*
 * Base class for tutorial steps. A subclass detects its own condition and calls
 * FireEventTutorialComplete, which raises one of two static events shared by every step. The
 * inspector flag ProgressMarker marks a step as a resume point.
 */
using UnityEngine;

namespace GameTutorial {
    public class Tutorial : MonoBehaviour {

        public delegate void TutorialCompleteHandler(Tutorial tutorial);
        public delegate void TutorialBackHandler(Tutorial tutorial);

        public static event TutorialCompleteHandler OnTutorialComplete;
        public static event TutorialBackHandler OnTutorialBack;

        [SerializeField]
        private bool m_progressMarker;

        [SerializeField]
        private bool m_backwardsCompletion;

        public bool ProgressMarker {
            get {
                return m_progressMarker;
            }
        }

        public void FireEventTutorialComplete() {
            // A step set for backwards completion raises OnTutorialBack instead, which
            // TutorialPanel handles by moving to the previous step.
            if (m_backwardsCompletion) {
                if (OnTutorialBack != null) {
                    OnTutorialBack(this);
                }
            }
            else {
                if (OnTutorialComplete != null) {
                    OnTutorialComplete(this);
                }
            }
        }
    }
}
