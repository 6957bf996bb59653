using UnityEngine;

public class SfxRandomAmbient : MonoBehaviour {
	public AudioClip[] SfxRandom;
	public float minInterval;
	public float maxInterval;



	// Use this for initialization
	void Start () {
		
						// Each clip reschedules the next, so one call here keeps ambient sounds
						// playing at random gaps between minInterval and maxInterval.
						Invoke ("PlayRandomSfx", Random.Range (minInterval, maxInterval));
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void PlayRandomSfx() {
		// The int overload of Random.Range excludes the upper bound, so every index is valid; an
		// empty array makes this throw.
		audio.clip = SfxRandom [Random.Range (0, SfxRandom.Length)];
		audio.Play ();

		Invoke ("PlayRandomSfx", Random.Range (minInterval, maxInterval));
	}
}
