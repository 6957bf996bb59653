/*
 * Drives the AudioMgr on the same GameObject through a timed sequence: it moves each channel's
 * volume at 2 seconds, mutes all sounds at 20 and unmutes them at 40.
 */
using UnityEngine;

public class AmanagerTester : MonoBehaviour
{
    public AudioMgr aManager= null;
    
	// Use this for initialization
	void Start ()
    {
        // Replaces any AudioMgr reference assigned in the inspector with the component on this
        // GameObject.
        aManager = gameObject.GetComponent<AudioMgr>();
        
        // Invoke finds each method by its string name, so renaming a method means updating the
        // matching string here.
        Invoke ("ManagerPunch", 2.0f);
        Invoke ("ManagerPunch2", 20.0f);
        Invoke ("RestoreMixPix", 40.0f);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
    
    void ManagerTorture()
    {
        Debug.Log ("ManagerTorture()");
    }

    void ManagerPunch()
    {
        Debug.Log ("ManagerPunch()");
        aManager.MixGroupVolumeMove (MixedAudioSource.ChannelType.Music, 0.1f );
        aManager.MixGroupVolumeMove (MixedAudioSource.ChannelType.VoiceOver, 0.2f );
        aManager.MixGroupVolumeMove (MixedAudioSource.ChannelType.UI, 0.3f );
        aManager.MixGroupVolumeMove (MixedAudioSource.ChannelType.SFX, 0.4f );
        
    }

    void ManagerPunch2()
    {
        Debug.Log ("ManagerPunch2()");
        
        aManager.MuteAllSounds();
    }

    void SaveMixPix()
    {
        Debug.Log ("SaveMixPix()");
        // Hands the manager's own pre-mute volumes back to it for saving.
        aManager.SaveMixPicture( aManager.MixPicturePreMuteVolumes );
    }

    void RestoreMixPix()
    {
        Debug.Log ("RestoreMixPix()");
        aManager.UnMuteAllSounds();
    }
}
