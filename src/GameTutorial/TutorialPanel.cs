/*
 * Runs the tutorial as an ordered list of step objects, with at most one step active at a time.
 * SetTutorial hides the current step, shows the new one, plays narration and reports progress
 * markers. A completed step advances the index, backwards completion moves it back, and finishing
 * the last step raises OnTutorialComplete. On Start, it resumes an unfinished tutorial at the
 * nearest progress marker saved in TutorialManager.
 */
using System.Collections.Generic;

using UnityEngine;

namespace GameTutorial {
    public class TutorialPanel : MonoBehaviour {

        public delegate void TutorialPanelCompleteHandler();
        public static event TutorialPanelCompleteHandler OnTutorialComplete;

        public delegate void TutorialPanelBackHandler();
        public static event TutorialPanelBackHandler OnTutorialBack;

        public delegate void TutorialPanelProgressHandler(int index);
        public static event TutorialPanelProgressHandler OnProgressMarkerReached;

        [SerializeField]
        private List<Tutorial> m_tutorials;

        private int m_tutorialIndex;
        public int TutorialIndex {
            get {
                return m_tutorialIndex;
            }
        }

        private void OnEnable() {
            Destroy(gameObject);
        }
        
        private void OnDisable() {
            PanelManager.OnPanelAdded -= OnPanelAdded;
            Tutorial.OnTutorialComplete -= OnGameTutorialComplete;
            Tutorial.OnTutorialBack -= OnGameTutorialBack;
        }
        
        private void Start()
        {
            // Just hide all tutorials
            SetTutorial(-1);

            // m_tutorialIndex starts at 0. The SetTutorial(-1) call above therefore differs from
            // it, deactivates step 0 and leaves the index at -1 before any resume.
            if (!TutorialManager.Instance.TutorialComplete && TutorialManager.Instance.TutorialSaveIndex != -1) {
                {
                    int index = GetNearestSaveIndex(TutorialManager.Instance.TutorialSaveIndex);
                    SetTutorial(index);
                }

                // Saving stays off while a resumed tutorial runs. TutorialManager allows it again
                // at progress markers and on completion.
                GameState.AllowSaving = false;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("Index", m_tutorialIndex.ToString());
                F84Flurry.LogEventWithParameters("On" + GameState.CurrentHero.ToString() + "TutorialResumed", parameters);
            }
        }

        private int GetNearestSaveIndex(int savedIndex) {
            int count = m_tutorials.Count;
            // Searches forward from the saved index for the first progress marker. For example,
            // with markers at 2 and 5 and a saved index of 3, it returns 5. If no marker is found
            // at or after the saved index, the saved index is returned unchanged.
            for (int i = savedIndex; i < count; i++) {
                if (m_tutorials[i].ProgressMarker) {
                    return i;
                }
            }
            return savedIndex;
        }

        private void OnPanelAdded(GameObject panel) {
            // A new tutorial starts at step 0 only when HeroSelectPanel appears and reports no
            // unlocked starting character. The game is saved once before saving is switched off.
            if (panel.name == "HeroSelectPanel") {
                HeroSelectPanel heroSelectPanel = panel.GetComponent<HeroSelectPanel>();
                if (!heroSelectPanel.HasUnlockedStartingCharacter()) {
                    SetTutorial(0);
                    GameState.Save();
                    GameState.AllowSaving = false;

                    F84Flurry.LogEvent("OnTutorialStarted");
                }
            }
        }

        private void OnGameTutorialComplete(Tutorial tutorial) {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("Index", m_tutorialIndex.ToString());
            F84Flurry.LogEventWithParameters("On" + GameState.CurrentHero.ToString() + "TutorialPromptCompleted", parameters);

            // On the last step, that step is deactivated directly instead of through SetTutorial,
            // so m_tutorialIndex keeps pointing at it.
            if (m_tutorialIndex == m_tutorials.Count - 1) {
                tutorial.gameObject.SetActive(false);
                if (OnTutorialComplete != null) {
                    OnTutorialComplete();
                }
                F84Flurry.LogEvent("OnTutorialCompleted");
            }
            else {
                int nextIndex = m_tutorialIndex + 1;
                SetTutorial(nextIndex);
            }
        }

        private void OnGameTutorialBack(Tutorial tutorial) {
            // From step 0 this gives -1, which hides the step without showing another.
            int prevIndex = m_tutorialIndex - 1;
            SetTutorial(prevIndex);
        }

        private void SetTutorial(int index) {
            // Selecting the current index again does nothing, so its progress marker is not
            // reported twice.
            if (index == m_tutorialIndex) {
                return;
            }
            if (m_tutorialIndex >= 0 && m_tutorialIndex < m_tutorials.Count) {
                m_tutorials[m_tutorialIndex].gameObject.SetActive(false);
            }
            // An out-of-range index such as -1 only hides the current step, but it is still stored
            // below.
            if (index >= 0 && index < m_tutorials.Count) {
                Tutorial tutorial = m_tutorials[index];
                tutorial.gameObject.SetActive(true);
                if (tutorial.ProgressMarker) {
                    if (OnProgressMarkerReached != null) {
                        OnProgressMarkerReached(index);
                    }
                }

                // Play tutorial narration
                SfxLibrary.Instance.OnTutorialText();
            }
            m_tutorialIndex = index;
        }
    }
}
