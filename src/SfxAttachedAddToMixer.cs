/*
 * One second after Awake, registers this object's MixedAudioSources with the audio manager reached
 * through SfxLibrary.
 */
using UnityEngine;

public class SfxAttachedAddToMixer : MonoBehaviour {

    void Awake()
    {
        Invoke("AddTheSound", 1.0f);
    }

    void AddTheSound()
    {
        SfxLibrary.Instance.aManager.AddAudioSourceToMixer(gameObject);
    }
}
