/*
 * Pairs one AudioSource with the channel type that AudioMgr uses to group channels.
 */
using UnityEngine;

public class MixedAudioSource : MonoBehaviour {
    public enum ChannelType
    {
        SFX,
        UI,
        Music,
        VoiceOver,
        Ambient
    }

    public ChannelType Type;
    public AudioSource aSource;
}
