/*
 * Runs the mission failure screen. Enabling it replays its tweens and the failure voice line, and
 * its buttons either leave to the ad panel, replay the same map or open Everyplay sharing. Leaving
 * and replaying both clear sounds, pools and the level by loading EmptyScene before moving on
 * through TransitionPanel.
 */
using System;
using UnityEngine;

public class MissionFailedPanel : MonoBehaviour {
    [SerializeField]
    private UITweener[] m_tweens;

    [SerializeField]
    private float m_waitTime;

    [SerializeField]
    private UIButton m_nextButton;
	
    [SerializeField]
    private UIButton m_everyplayButton;	

    [SerializeField]
    private UIButton m_replayButton;	

    #region MonoBehaviour
    void Awake() {
        EventDelegate.Add(m_nextButton.onClick, OnNextButtonPressed);

        if (m_everyplayButton != null) {
            EventDelegate.Add(m_everyplayButton.onClick, OnEveryplayButtonPressed);
        }

        if (m_replayButton != null) {
            EventDelegate.Add(m_replayButton.onClick, OnReplayButtonPressed);
        }
    }

    void OnEnable () {
		if (Everyplay.IsRecordingSupported() && Everyplay.IsRecording())
        {
            // Next and share buttons are switched on only while a recording runs; otherwise they
            // keep whatever active state they already had.
            m_nextButton.gameObject.SetActive(true);
            if (m_everyplayButton != null) {
                m_everyplayButton.gameObject.SetActive(true);
            }
        }

        for (int i = 0, iMax = m_tweens.Length; i < iMax; ++i) {
            UITweener current = m_tweens[i];
            // Null slots in the tween array are skipped.
            if (current != null) {
                current.ResetToBeginning();
                current.PlayForward();
            }

        }

        SfxLibrary.Instance.VoMissionFail();
    }

    void OnDisable () {
        // Cancels an Advance call scheduled by name, if any, so it cannot run after the panel is
        // disabled.
        CancelInvoke("Advance");
    }
    #endregion

    #region DynamicCallbacks
    private void OnReplayButtonPressed() {
        Debug.Log("OnReplayButtonPressed()");
        Debug.Log(MissionTracker.Instance.SelectedMission.PrimaryObjective);
        ReplayLevel();
    }

    private void OnNextButtonPressed() {
        SfxLibrary.Instance.OnUiConfirm();

        SfxLibrary.Instance.PlayTitleMusic();

        SfxLibrary.Instance.CleanupEndMission();

        ResourceFactory.ClearPools();
        LoadManager.Instance.LoadLevel("EmptyScene");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // The teardown above runs at once; only the panel switch waits for the transition
        // callback.
        TransitionPanel.Instance.Enter(() => {
            PanelManager.Instance.RemovePanel(gameObject);
            PanelManager.Instance.SwitchPanel("GameplayPanel", "FullscreenAdPanel");
        });
    }
	
	private void OnEveryplayButtonPressed()
	{
        // Recording is stopped before the sharing modal opens, and the metadata marks the mission
        // as not completed with 0.
        Everyplay.StopRecording();
        Everyplay.FaceCamStopSession();
		
		System.Collections.Generic.Dictionary<string, object> nameDict = new System.Collections.Generic.Dictionary<string, object>();
		nameDict.Add("hero_name", CharacterManager.GetCharacterName( GameState.CurrentHero ) );
		nameDict.Add("location_name", MissionTracker.Instance.SelectedMission.LocationName );
		nameDict.Add("mission_completed", 0);
		Everyplay.SetMetadata(nameDict);
		Everyplay.ShowSharingModal();
	}
    #endregion


    #region Helpers
    /// <summary>
    /// Same teardown as Next, but it ends on MissionMapPanel and stops the recording and face cam
    /// only after queuing the transition.
    /// </summary>
    private void Advance() {
        ResourceFactory.ClearPools();
        LoadManager.Instance.LoadLevel("EmptyScene");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        SfxLibrary.Instance.PlayTitleMusic();
        SfxLibrary.Instance.CleanupEndMission();

        TransitionPanel.Instance.Enter(() => {
            PanelManager.Instance.RemovePanel(gameObject);
            PanelManager.Instance.SwitchPanel("GameplayPanel", "MissionMapPanel");
        });

        if (Everyplay.IsRecording()) {		
            Everyplay.StopRecording();
        }
        if (Everyplay.FaceCamIsSessionRunning()) {
            Everyplay.FaceCamStopSession();
        }
    }

    private void ReplayLevel() {
        // The first callback tears the failed run down and puts up the loading and gameplay
        // panels. The second subscribes to the ready event before starting the async load of the
        // selected mission's map, so a handler is attached before the load begins.
        TransitionPanel.Instance.Enter(()=> {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            SfxLibrary.Instance.CleanupEndMission();

            PanelManager.Instance.RemovePanel(gameObject);

            ResourceFactory.ClearPools();
            LoadManager.Instance.LoadLevel("EmptyScene");
            PanelManager.Instance.AddPanel("LoadingPanel");
            PanelManager.Instance.AddPanel("GameplayPanel");
        }, ()=> {
            GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
            LoadManager.Instance.LoadLevelAsync(MissionTracker.Instance.SelectedMission.MapId);
        }, 2f);
    }

    private void OnGameplayManagerReady(GameplayManager manager) {
        // Unsubscribes first, so the handler runs once per replay and a later ready event does not
        // reach this panel again.
        GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;

        // A last transition removes this panel and the loading panel once the new level's
        // GameplayManager is ready.
        TransitionPanel.Instance.Enter(()=> {
            PanelManager.Instance.RemovePanel(gameObject);
            PanelManager.Instance.RemovePanel("LoadingPanel");
        });
    }

    #endregion
}
