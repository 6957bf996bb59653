/*
 * Plays the attached audio whenever any collider enters this trigger.
 */
using UnityEngine;

public class SfxScrollingPlatform : MonoBehaviour {

	void Start () {
	
			
			
	
	}

	void OnTriggerEnter (Collider col) {
			
			
			
			audio.Play();
		
	}
}
