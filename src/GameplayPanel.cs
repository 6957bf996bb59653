/*
 * Drives the flow around a mission. Once gameplay is ready, it waits for the screen transition to
 * exit and starts Everyplay recording, with an optional FaceCam session. It then plays any start
 * dialogue with gameplay paused and shows the mission objectives panel. It also listens for the
 * primary objective's outcome and, after a delay, switches to the mission complete panel (after
 * any end dialogue), the continue panel or the failed panel. The transition handler is subscribed
 * only after gameplay is ready and unsubscribes itself after one run.
 */
using UnityEngine;

public class GameplayPanel : MonoBehaviour {

    /// <summary>
    /// Seconds between the primary objective's outcome and the next panel, for both completion and
    /// failure.
    /// </summary>
    private const float ShowMissionCompleteDelay = 3.0f;
    private const float ShowMissionCompleteDialogueDelay = 3.0f;

	private void OnEnable() {
        MissionManager.OnPrimaryObjectiveComplete += OnPrimaryObjectiveComplete;
        MissionManager.OnPrimaryObjectiveFail += OnPrimaryObjectiveFail;

		GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
		MissionObjectivesPanel.OnObjectivesPanelRemoved += OnObjectivesPanelRemoved;
	}
	
	private void OnDisable() {
        MissionManager.OnPrimaryObjectiveComplete -= OnPrimaryObjectiveComplete;
        MissionManager.OnPrimaryObjectiveFail -= OnPrimaryObjectiveFail;

		GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;
		MissionObjectivesPanel.OnObjectivesPanelRemoved -= OnObjectivesPanelRemoved;


        // Also removed here in case the panel is disabled before the transition exits.
        TransitionPanel.OnTransitionExited -= OnTransitionExited;
	}
	
	private void OnGameplayManagerReady(GameplayManager gameplayManager) {
		TransitionPanel.OnTransitionExited += OnTransitionExited;
    }
	
	private void OnTransitionExited() {
		if(MissionManager.Instance == null) {
			return;
		}
		
		// Stops any recording or FaceCam session still running before starting a fresh one.
		if(Everyplay.IsRecordingSupported ()) {
			if (Everyplay.IsRecording ()) {
				Everyplay.StopRecording();
			}
			
			if (Everyplay.FaceCamIsSessionRunning ()) {
				Everyplay.FaceCamStopSession ();
			}
			Everyplay.StartRecording ();
			Everyplay.FaceCamSetPreviewOrigin (Everyplay.FaceCamPreviewOrigin.TopRight);
			Everyplay.FaceCamSetPreviewPositionY (100);
			// AudioOnly records FaceCam sound without showing a preview; FaceCam shows the preview
			// at the top right, at vertical position 100.
			Everyplay.FaceCamSetAudioOnly (GameState.Instance.RecordType == GameState.EveryplayRecordType.AudioOnly);
			Everyplay.FaceCamSetPreviewVisible (GameState.Instance.RecordType == GameState.EveryplayRecordType.FaceCam);

			// Start FaceCam session if user requested any recording type with FaceCam.
			if (GameState.Instance.RecordType != GameState.EveryplayRecordType.NoFaceCam) {
				Everyplay.FaceCamStartSession ();
			}
		}

        // Start dialogue pauses play and removes GameplayPanel. Its callback resumes play and then
        // switches to MissionObjectivesPanel, the same end state as the branch without dialogue.
        if (MissionManager.Instance.CurrentMissionData.StartDialogueList.Count > 0) {
            GameplayManager.Instance.PauseGameplay();
			PanelManager.Instance.RemovePanel("GameplayPanel");

            DialogueChain dialogueChain = DialogueChain.CreateDialogChain(MissionManager.Instance.CurrentMissionData.StartDialogueList, DialogueChain.ChainDisplayType.Fullscreen);
			DialoguePanel.ShowDialogueChain(dialogueChain, delegate() {
                GameplayManager.Instance.ResumeGameplay();

                PanelManager.Instance.SwitchPanel("GameplayPanel", "MissionObjectivesPanel");
            });
        }
        else {
            PanelManager.Instance.SwitchPanel("GameplayPanel", "MissionObjectivesPanel");
        }

        TransitionPanel.OnTransitionExited -= OnTransitionExited;
    }

    private void OnObjectivesPanelRemoved() {
//      Show tutorial popup the first time the user plays a mission.
        if (LiteVersionManager.Instance.GetCharacterProgress(GameState.CurrentHero).missionsComplete == 0) {
            PanelManager.Instance.AddPanel("HowToPlayPanel");
        }
    }

    private void Update() {
    }

    /// <summary>
    /// The player stays invulnerable through the delay before the next panel.
    /// </summary>
    private void OnPrimaryObjectiveComplete(Objective objective) {
        GameplayManager.Instance.PlayerCharacter.IsInvulnerable = true;

        if (MissionManager.Instance.CurrentMissionData.EndDialogueList.Count > 0) {
            // Invoke finds methods by name string, so renaming these methods breaks the calls
            // without a compile error.
            Invoke("ShowMissionCompleteDialogue", ShowMissionCompleteDelay);
        }
        else {
            Invoke("ShowMissionComplete", ShowMissionCompleteDelay);
        }
    }

    private void OnPrimaryObjectiveFail(Objective objective) {
        // CanContinue decides between offering a continue and going straight to the failure panel.
        Invoke(GameplayManager.Instance.CanContinue ? "ShowMissionContinue" : "ShowMissionFail", ShowMissionCompleteDelay);
    }

    private void ShowMissionCompleteDialogue() {
        GameplayManager.Instance.PauseGameplay();

        DialogueChain dialogueChain = DialogueChain.CreateDialogChain(MissionManager.Instance.CurrentMissionData.EndDialogueList, DialogueChain.ChainDisplayType.Fullscreen);
        DialoguePanel.ShowDialogueChain(dialogueChain, delegate () {
            GameplayManager.Instance.ResumeGameplay();

            ShowMissionComplete();
        });
    }

    private void ShowMissionComplete() {
        PanelManager.Instance.SwitchPanel(gameObject, "MissionCompletePanel");
    }

	private void ShowMissionFail() {
		PanelManager.Instance.SwitchPanel(gameObject, "MissionFailedPanel");
	}

    /// <summary>
    /// Until the tutorial is complete, the tutorial continue panel is shown instead of
    /// VungleMissionContinuePanel.
    /// </summary>
    private void ShowMissionContinue() {
        if (GameTutorial.TutorialManager.Instance.TutorialComplete) {
            PanelManager.Instance.SwitchPanel(gameObject, "VungleMissionContinuePanel");
        }
        else {
            ShowTutorialContinue();
        }
    }

    private void ShowTutorialContinue() {
        PanelManager.Instance.SwitchPanel(gameObject, "TutorialMissionContinuePanel");
    }
}
