/*
 * Records a cutscene as watched for a character and shows CutscenePanel in place of every open
 * panel, with SFX and music muted. PlayCutscene is static and stores the completion callback and
 * the out-transition flag in static fields. The panel instance reads those fields in
 * OnCutsceneComplete. Ending comes from the skip button, the CutSceneEnd event or the PlayMovie
 * coroutine, and each path unmutes audio and removes the panel. It then fires the callback,
 * optionally after a transition.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CutscenePanel : MonoBehaviour
{
    [Serializable]
    public struct Cutscene
    {
        public string Id;
        public GameObject CutsceneObject;
    }
	private static Action s_onComplete;
	private static string s_currentFilename;
	private static string s_currentFilepath;

	/// <summary>
	/// "intro" becomes "intro.mp4" and "/StreamingAssets/intro.mp4". When a character name is
	/// given, the base name is added to that character's VideosPlayed list and saved only if the
	/// linear search finds no match.
	/// </summary>
	public static void PlayCutscene(string filename, string characterName, Action onComplete = null, bool shouldPlayInTransition = true, bool shouldPlayOutTransition = true) {
		Debug.Log ("CutscenePanel::PlayCutscene:" + filename);

		s_shouldPlayOutTransition = shouldPlayOutTransition;

		s_currentFilename = filename + ".mp4";
		s_currentFilepath = "/StreamingAssets/" + s_currentFilename;

		if(!string.IsNullOrEmpty(characterName)){
			ArrayList videosPlayed = GameState.CharacterDefinitions[characterName].VideosPlayed;
			bool contains = false;
			for(int i=0; i<videosPlayed.Count; i++){

				if(filename.Equals((string)videosPlayed[i])){
					contains = true;
					break;
				}
			}
			if(!contains){
				videosPlayed.Add(filename);
				GameState.Save();
			}
		}

		// With an in-transition, the panel swap waits until TransitionPanel calls
		// StartPlayingCutscene; without one it happens immediately.
		if (shouldPlayInTransition) {
			TransitionPanel.Instance.Enter (null, StartPlayingCutscene);
		}
		else{
			StartPlayingCutscene();
		}
		
		s_onComplete = onComplete;
	}

	private static void StartPlayingCutscene() {
		PanelManager.Instance.RemoveAllPanels ();
		PanelManager.Instance.AddPanel("CutscenePanel");
		
		AudioMgr.Instance.MuteMixGroup(MixedAudioSource.ChannelType.SFX);
		AudioMgr.Instance.MuteMixGroup(MixedAudioSource.ChannelType.Music);
	}

    [SerializeField]
    private GameObject m_videoListenerObject;

    [SerializeField]
    private UIButton m_skipButton;

	private static bool s_shouldPlayOutTransition;

	private void Awake () {
		EventDelegate.Add (m_skipButton.onClick, OnSkipButtonPressed);
	}
    

	private void OnEnable() {
		CutSceneEnd.OnCutsceneComplete += OnCutsceneComplete;
		StartCoroutine(PlayMovie());
		
	}
	
	/// <summary>
	/// Waits for four end-of-frame points and then finishes, so unless skipped the panel stays up
	/// only a few frames.
	/// </summary>
	private IEnumerator PlayMovie() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		OnCutsceneComplete();
	}

	private void OnDisable() {
		CutSceneEnd.OnCutsceneComplete -= OnCutsceneComplete;
	}
	
	/// <summary>
	/// This can run twice, from skip and then the coroutine. s_onComplete is cleared just before its
	/// first call, so the callback fires at most once.
	/// </summary>
	private void OnCutsceneComplete () {
		AudioMgr.Instance.UnMuteMixGroup(MixedAudioSource.ChannelType.SFX);
		AudioMgr.Instance.UnMuteMixGroup(MixedAudioSource.ChannelType.Music);

		PanelManager.Instance.RemovePanel ("CutscenePanel");

		if (s_shouldPlayOutTransition) {
			TransitionPanel.Instance.Enter (FireEventOnComplete, null);
		}
		else {
			FireEventOnComplete ();
		}
	}

	/// <summary>
	/// Copies and clears the static callback before invoking it, so a callback that starts another
	/// cutscene can store a new one without having it wiped.
	/// </summary>
	private void FireEventOnComplete() {
		if (s_onComplete != null) {
			Action onComplete = s_onComplete;
			s_onComplete = null;
			onComplete();
		}
	}

	private void OnSkipButtonPressed() {
		OnCutsceneComplete ();
		SfxLibrary.Instance.OnUiConfirm ();
	}
}
