/*
 * Raises the static OnCutsceneComplete event when Transition is called, and does nothing when no
 * listener is subscribed.
 */
using UnityEngine;

public class CutSceneEnd : MonoBehaviour {
	
	public delegate void CutSceneCompletionHandler();
	public static event CutSceneCompletionHandler OnCutsceneComplete;
	
	public void Transition(){
		if( OnCutsceneComplete != null){
			OnCutsceneComplete();
		}
	}
	
}
