/*
 * Holds tutorial progress across scenes as a lazily created singleton that persists between
 * scenes. It records the last progress marker index reached and whether the tutorial finished. It
 * saves the game state when TutorialPanel reports either event, and converts that state to and
 * from a Hashtable for save data.
 */
using System.Collections;

using UnityEngine;

namespace GameTutorial {
    public class TutorialManager : MonoBehaviour {

        private static TutorialManager m_instance = null;
        public static TutorialManager Instance {
            get {
                // On first access, it creates a GameObject with this component and marks it
                // DontDestroyOnLoad, so the instance survives scene loads.
                if (m_instance == null) {
                    GameObject go = new GameObject("TutorialManager");
                    m_instance = go.AddComponent<TutorialManager>();
                    DontDestroyOnLoad(go);
                }
                return m_instance;
            }
        }

        private TutorialPanel m_tutorialPanel;
        public TutorialPanel TutorialPanel {
            get {
                if (m_tutorialPanel == null) {
                    // The panel is found by name on first use and then cached. GameObject.Find
                    // only finds active objects.
                    m_tutorialPanel = GameObject.Find("TutorialPanel").GetComponent<TutorialPanel>();
                }
                return m_tutorialPanel;
            }
        }

        private bool m_skipTutorialInEditor;
        public bool SkipTutorialInEditor {
            get {
                return m_skipTutorialInEditor;
            }
        }

        /// <summary>
        /// -1 means no progress marker has been reached. TutorialPanel resumes only when the index
        /// is not -1.
        /// </summary>
        private int m_tutorialSaveIndex = -1;
        public int TutorialSaveIndex {
            get {
                return m_tutorialSaveIndex;
            }
        }

        private bool m_tutorialComplete;
        public bool TutorialComplete {
            get {
                return true;
            }
        }

        public void SkipTutorial() {
            
        }

        public void OnEnable() {
            TutorialPanel.OnTutorialComplete += OnTutorialComplete;
            TutorialPanel.OnProgressMarkerReached += OnTutorialProgressMarkerReached;
        }

        public void OnDisable() {
            TutorialPanel.OnTutorialComplete -= OnTutorialComplete;
            TutorialPanel.OnProgressMarkerReached -= OnTutorialProgressMarkerReached;
        }

        private void OnTutorialComplete() {
            m_tutorialComplete = true;
            GameState.AllowSaving = true;
            GameState.Save();
            F84AWS.Instance.RegisterForRemoteNotifcations();
        }    

        private void OnTutorialProgressMarkerReached(int index) {
            // Saving is allowed for this single save and then switched off again, so other saves
            // stay blocked while the tutorial runs.
            m_tutorialSaveIndex = index;
            GameState.AllowSaving = true;
            GameState.Save();
            GameState.AllowSaving = false;
        }

        public void ReadFromHashTable(Hashtable hashtable) {
            // Both values pass through ToString before parsing, so both read back: the int written
            // for saveIndex and the string written for complete.
            m_tutorialSaveIndex = int.Parse(hashtable["saveIndex"].ToString());
            m_tutorialComplete = bool.Parse(hashtable["complete"].ToString());
        }   

        public Hashtable WriteToHashTable() {
            Hashtable hashtable = new Hashtable();
            hashtable["saveIndex"] = m_tutorialSaveIndex;
            hashtable["complete"] = m_tutorialComplete.ToString();
            return hashtable;
        }
    }
}
