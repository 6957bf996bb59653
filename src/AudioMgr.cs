/*
 * Keeps a fixed pool of 32 child AudioSources and hands them out for sound effects, music and
 * voice-over. Each source is wrapped in a MixedAudioSource that is tagged with a channel type.
 * Awake builds the pool, tags the channels by index and reserves one VoiceOver channel for all
 * voice lines. A play call picks a channel of the requested type, preferring an idle one and
 * otherwise reusing a busy one. Group operations (pause, mute, stop, volume) walk SndSources and
 * act on the entries whose Type matches, while a global mute flag stops the unmute, unpause and
 * add paths from undoing a global mute.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class AudioMgr : MonoBehaviour
{
    /// <summary>
    /// Clips waiting for the voice channel, taken one at a time by InspectQueue once VoMixedSrc
    /// falls silent. Only the clip is stored, so a queued line plays at volume 1.0 whatever volume
    /// was passed to PlayVO.
    /// </summary>
    private Queue<AudioClip> VoQueue = new Queue<AudioClip>();

    /// <summary>
    /// Size of the pool built in Awake. The last-resort fallback in both channel searches indexes
    /// SndSources[31], which needs the list to still hold at least 32 entries.
    /// </summary>
    private const int DEFAULT_AUDIOSOURCES = 32;
    /// <summary>
    /// These three are exclusive upper index bounds used by AssignChannelTypes, not channel counts.
    /// </summary>
    private const int MUSIC_AUDIOSOURCES = 2;
    private const int VOICE_AUDIOSOURCES = 3;
    private const int UI_AUDIOSOURCES = 7;

    /// <summary>
    /// The one VoiceOver channel chosen in Awake. Every PlayVO call and the queue use it, so voice
    /// lines played through PlayVO never overlap each other.
    /// </summary>
    MixedAudioSource VoMixedSrc;
    /// <summary>
    /// Holds every channel the manager controls: the built-in pool first, then any sources added
    /// later. Group operations, mix pictures and channel searches all index this list.
    /// </summary>
    public List<MixedAudioSource> SndSources;
    /// <summary>
    /// Allocated with one slot per built-in channel.
    /// </summary>
    public float[] MixPicturePreMuteVolumes;
    public List<GameObject> SndObjects;
    public AudioLowPassFilter lpFilter;

    #region Singleton
    static AudioMgr m_instance = null;
    public static AudioMgr Instance { get { return m_instance; } }
    #endregion

    #region Mute
    private bool m_muted = false;
    public bool Muted { get { return m_muted; } }
    #endregion

    #region MonoBehaviour Functions
    void Awake()
    {
        // Assert if a second instance of this class is detected. We only allow one instance of the AudioManager
        if (m_instance != null)
            throw new Exception("Cannot instantiate more than one instance of AudioManager");

        m_instance = this;

        // Rename this Gameobject
        gameObject.name = "AudioMgr";

        // Null when no AudioLowPassFilter sits on this GameObject.
        lpFilter = GetComponent<AudioLowPassFilter>();

        SndObjects = new List<GameObject>();
        SndSources = new List<MixedAudioSource>();
        MixPicturePreMuteVolumes = new float[DEFAULT_AUDIOSOURCES];
        SetupAudioManager();
        AssignChannelTypes();

        // Order matters here: the channels must exist and be typed before this lookup. Otherwise
        // every source still has the default type SFX, no VoiceOver channel is found, and the
        // lookup falls back to SndSources[31].
        VoMixedSrc = FindFreeChannel(MixedAudioSource.ChannelType.VoiceOver);
    }

    void Start()
    {
    }
    #endregion

    #region Sound Effects
    // Play a non-music category sound
    public MixedAudioSource PlaySFX(AudioClip snd, MixedAudioSource.ChannelType cType = MixedAudioSource.ChannelType.SFX, float vol = 1.0f, bool looped = false)
    {
        // A one-shot returns null. A looped sound takes over a whole channel, searched from the
        // end of the list, and that channel is returned so the caller can stop it or change its
        // volume later.
        if (!looped)
        {
            MixedAudioSource fc = FindFreeChannel(cType);
            fc.aSource.PlayOneShot(snd, vol);
            return null;
        }else
        {
            MixedAudioSource fcr = FindFreeChannelReverseOrder(cType);
            fcr.aSource.clip = snd;
            fcr.aSource.loop = true;
            fcr.aSource.volume = vol;
            fcr.aSource.Play();
            return fcr;
        }
    }

    public void PlaySFX(AudioClip[] snd, MixedAudioSource.ChannelType cType = MixedAudioSource.ChannelType.SFX, float vol = 1.0f, bool looped = false)
    {
        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // Length-1 can be picked; an empty array throws here.
        AudioClip musClip = snd[UnityEngine.Random.Range(0, snd.Length)];
        if (!looped)
        {
            MixedAudioSource fc = FindFreeChannel(cType);
            fc.aSource.PlayOneShot(musClip, vol);
        }else
        {
            MixedAudioSource fcr = FindFreeChannelReverseOrder(cType);
            fcr.aSource.clip = musClip;
            fcr.aSource.loop = true;
            fcr.aSource.volume = vol;
            fcr.aSource.Play();
        }
    }
    #endregion

    #region Music
    public void PlayMusic(AudioClip music, float vol = 1.0f, bool looped = true)
    {
        // Music always uses the forward search. With two Music channels both busy, a third looped
        // track replaces the clip on index 0 and restarts that channel.
        MixedAudioSource fc = FindFreeChannel(MixedAudioSource.ChannelType.Music);
        if(!looped)
            fc.aSource.PlayOneShot(music, vol);
        else
        {
            fc.aSource.clip = music;
            fc.aSource.loop = looped;
            fc.aSource.volume = vol;
            fc.aSource.Play();
        }
    }

    public void PlayMusic(AudioClip[] music, float vol = 1.0f, bool looped = true)
    {
        AudioClip musClip = music[UnityEngine.Random.Range(0, music.Length)];
        MixedAudioSource fc = FindFreeChannel(MixedAudioSource.ChannelType.Music);
        if (!looped)
            fc.aSource.PlayOneShot(musClip, vol);
        else
        {
            fc.aSource.clip = musClip;
            fc.aSource.loop = looped;
            fc.aSource.volume = vol;
            fc.aSource.Play();
        }
    }
    #endregion

    #region Voice Overs
    /// <summary>
    /// There are three outcomes. With forceplay, the current line is cut off and this one starts.
    /// If a line is already playing, this clip is queued when addToQueue is set and dropped
    /// otherwise. If the channel is idle, the clip plays at once.
    /// </summary>
    public void PlayVO(AudioClip vo, float vol = 1.0f, bool forceplay = false, bool addToQueue = false)
    {
        if (forceplay)
        {
            VoMixedSrc.aSource.Stop();
            VoMixedSrc.aSource.clip = vo;
            VoMixedSrc.aSource.volume = vol;
            VoMixedSrc.aSource.Play();
        }else if (VoMixedSrc.aSource.isPlaying)
        {
            if (addToQueue)
            {
                    VoQueue.Enqueue(vo);
                // Each queued clip starts its own one-second polling chain, so several chains can
                // run at the same time. Invoke finds the method by its name string, so renaming
                // InspectQueue silently stops the queue from draining.
                Invoke("InspectQueue", 1);
            }
            else
            { 
                //Is Playing Already - So don't do anything - Discard Vocal sounds on overlap
            }
        }
        else
        {
            VoMixedSrc.aSource.clip = vo;
            VoMixedSrc.aSource.volume = vol;
            VoMixedSrc.aSource.Play();
        }

    }

    public void PlayVO(AudioClip[] vo, float vol = 1.0f, bool forceplay = false, bool addToQueue = false)
    {
        if (forceplay)
        {
            VoMixedSrc.aSource.Stop();
            // Each branch makes its own random pick; the queued branch stores the chosen clip, not
            // the array.
            VoMixedSrc.aSource.clip = vo[UnityEngine.Random.Range(0, vo.Length)];
            VoMixedSrc.aSource.volume = vol;
            VoMixedSrc.aSource.Play();
        }
        else if (VoMixedSrc.aSource.isPlaying)
        {
            if (addToQueue)
            {
                VoQueue.Enqueue(vo[UnityEngine.Random.Range(0, vo.Length)]);
                Invoke("InspectQueue", 1);
            }
            else
            {
                //Is Playing Already - So don't do anything - Discard Vocal sounds on overlap
            }
        }
        else
        {
            VoMixedSrc.aSource.clip = vo[UnityEngine.Random.Range(0, vo.Length)];
            VoMixedSrc.aSource.volume = vol;
            VoMixedSrc.aSource.Play();
        }
    }
    #endregion

    #region VO Queue
    public void InspectQueue()
    {
        if (VoQueue.Count == 0)
            return;

        // The method reschedules itself before checking the channel, so polling repeats every
        // second until the empty check above ends the chain.
        Invoke("InspectQueue", 1);


        if (!VoMixedSrc.aSource.isPlaying)
        {
            // The channel is idle here, so PlayVO takes its direct-play branch. The volume passed
            // with the queued clip is not kept, and 1.0 is used instead.
            PlayVO(VoQueue.Dequeue(), 1.0f, false, true);
        }
    }
    #endregion

    #region Pause
    /// <summary>
    /// Play() resumes clip-based sources that were paused mid-clip; a clip that had ended, or was
    /// stopped, stays silent. One-shots that were paused are not resumed by this.
    /// </summary>
    public void UnPauseMixGroup(MixedAudioSource.ChannelType cType)
    {
        // Don't unpause if we are muted
        if (m_muted)
            return;
        
        for (int i = 0; i < SndSources.Count; i++)
        {
            if (SndSources[i].Type == cType && SndSources[i].aSource.time > 0f)
                SndSources[i].aSource.Play();
        }
    }

    public void PauseMixGroup(MixedAudioSource.ChannelType cType)
    {
        for (int i = 0; i < SndSources.Count; i++)
        {
            // The aSource test uses Unity's object-to-bool conversion, which skips entries whose
            // AudioSource is missing or destroyed.
            if (SndSources[i].Type == cType && SndSources[i].aSource)
                SndSources[i].aSource.Pause();
        }
    }

    public void MuteMixGroup(MixedAudioSource.ChannelType cType)
    {
        for (int i = 0; i < SndSources.Count; i++)
        {
            // Muting leaves the sources playing silently, so unmuting later makes them audible
            // again at their current position.
            if (SndSources[i].Type == cType)
                SndSources[i].aSource.mute = true;
        }
    }

    public void UnMuteMixGroup(MixedAudioSource.ChannelType cType)
    {
        // Don't Mute this group if we are globally muted
        if (m_muted)
            return;

        for (int i = 0; i < SndSources.Count; i++)
        {
            if (SndSources[i].Type == cType)
                SndSources[i].aSource.mute = false;
        }
    }

    public void PauseAllSounds()
    {
        for (int i = 0; i < SndSources.Count; i++)
        {
            SndSources[i].aSource.Pause();
        }
    }

    #endregion

    #region Stop
    public void StopMixGroup(MixedAudioSource.ChannelType cType)
    {
        for (int i = 0; i < SndSources.Count; i++)
        {
            if (SndSources[i].Type == cType)
            {
                SndSources[i].aSource.Stop();
                // After Stop, time returns to 0, so UnPauseMixGroup will not resume this channel.
                // With the clip cleared, a later Play has nothing to play until a new clip is
                // assigned.
                SndSources[i].aSource.clip = null;
            }
        }
    }

    public void StopMusic()
    {
        for (int i = 0; i < SndSources.Count; i++)
        {
            if (SndSources[i] != null && SndSources[i].Type == MixedAudioSource.ChannelType.Music)
            {
                SndSources[i].aSource.Stop();
                SndSources[i].aSource.clip = null;
            }
        }
    }

    public void StopAllSounds()
    {
        for (int i = 0; i < SndSources.Count; i++)
        {
            SndSources[i].aSource.Stop();
        }
    }
    #endregion
    #region Mute

    public void MuteAllSounds()
    {
        // The flag outlives this call. UnMuteMixGroup, UnPauseMixGroup and AddAudioSourceToMixer
        // all read it, so sources added while muted start muted.
        m_muted = true;
        int srclen = SndSources.Count;
        for (int i = 0; i < srclen; i++)
        {
            SndSources[i].aSource.mute = true;
        }
    }

    public void UnMuteAllSounds()
    {
        // This clears every per-source mute, including group mutes set by MuteMixGroup before or
        // during the global mute.
        m_muted = false;
        int srclen = SndSources.Count;
        for (int i = 0; i < srclen; i++)
        {
            if(SndSources[i].aSource!=null)
                SndSources[i].aSource.mute = false;
        }
    }
    #endregion

    #region MixPicture
    public void SaveMixPicture(float[] mixPicture)
    {
        // The caller's array is filled in SndSources order and must be exactly SndSources.Count
        // long; for example, pass new float[32] for the built-in pool. On a length mismatch the
        // array is left untouched and only a log line is written.
        if(mixPicture.Length != SndSources.Count)
        {
            Debug.Log("Failed to Save Mix picture - Insufficient Length Array");
            return;
        }

        for (int i = 0; i < SndSources.Count; i++)
        {
            mixPicture[i] = SndSources[i].aSource.volume;
        }
    }

    /// <summary>
    /// Volumes are written back by index, so the list must hold the same sources in the same order
    /// as when the picture was saved. Adding or removing sources in between shifts volumes onto
    /// other channels.
    /// </summary>
    public void RestoreMixPicture (float[] mixPicture)
    {
        if (mixPicture.Length != SndSources.Count)
        {
            Debug.Log("Failed to Restore Mix picture - Insufficient Length Array");
            return;
        }

        for (int i = 0; i < SndSources.Count; i++)
        {
            SndSources[i].aSource.volume = mixPicture[i];
        }
    }
    #endregion

    #region Update
    void Update()
    {
    }
    #endregion

    #region AddRemove AudioSources
    public void AddAudioSourceToMixer(GameObject addedGameObject, bool attachedToChildren = true)
    {
        // GetComponentsInChildren includes the object itself and, with no argument, skips inactive
        // children. Each source keeps the Type already set on it. Calling this twice for the same
        // object adds its sources twice.
        MixedAudioSource[] mixAudio = new MixedAudioSource[addedGameObject.GetComponentsInChildren<MixedAudioSource>().Length];
        mixAudio = addedGameObject.GetComponentsInChildren<MixedAudioSource>();

        for (int i = 0; i < mixAudio.Length; i++)
        {
            SndSources.Add(mixAudio[i]);
            if (m_muted)
                mixAudio[i].aSource.mute = true;
        }
    }

    public void RemoveAudioSourcesByType(MixedAudioSource.ChannelType cType)
    {
        // This only drops entries from the list; their GameObjects and AudioSources stay alive and
        // keep playing. Removing a built-in type shrinks the list below the 32 entries the
        // fallback indexes, and VoMixedSrc keeps its reference even if it was removed.
        SndSources.RemoveAll(i => i.Type == cType);
    }
    #endregion

    #region Volume Control
    /// <summary>
    /// Sets the volume at once on every matching source; there is no gradual change.
    /// </summary>
    public void MixGroupVolumeMove(MixedAudioSource.ChannelType type, float targetValue)
    {
        for (int i = 0; i < SndSources.Count; i++)
        {
            if (SndSources[i].Type == type)
                SndSources[i].aSource.volume = targetValue;
        }
    }
    #endregion

    #region AudioManager internals
    private void SetupAudioManager()
    {
        for (int i = 0; i < DEFAULT_AUDIOSOURCES; i++)
        {
            // Each channel gets its own child GameObject. SndObjects[i] and SndSources[i] refer to
            // the same channel because this loop fills both lists together.
            SndObjects.Add(new GameObject("Channel_" + i.ToString()));
            SndObjects[i].transform.parent = gameObject.transform;
            SndObjects[i].AddComponent<MixedAudioSource>();
            SndObjects[i].GetComponent<MixedAudioSource>().aSource = SndObjects[i].AddComponent<AudioSource>();
            SndObjects[i].GetComponent<MixedAudioSource>().aSource.playOnAwake = false;

            SndSources.Add(SndObjects[i].GetComponent<MixedAudioSource>());
        }
    }

    private void AssignChannelTypes()
    {
        // With 32 channels this traces as follows: i = 0 and 1 become Music, i = 2 becomes
        // VoiceOver, i = 3 to 6 become UI, and i = 7 to 31 become SFX. This method never assigns
        // Ambient.
        for (int i = 0; i < SndSources.Count; i++)
        {
            if (i < MUSIC_AUDIOSOURCES)
            {
                SndSources[i].Type = MixedAudioSource.ChannelType.Music;
            }else if(i >= MUSIC_AUDIOSOURCES && i < VOICE_AUDIOSOURCES)
            {
                SndSources[i].Type = MixedAudioSource.ChannelType.VoiceOver;
            }else if (i >= VOICE_AUDIOSOURCES && i < UI_AUDIOSOURCES)
            {
                SndSources[i].Type = MixedAudioSource.ChannelType.UI;
            }else if (i >= UI_AUDIOSOURCES)
            {
                SndSources[i].Type = MixedAudioSource.ChannelType.SFX;
            }  
        }
    }
    #endregion

    #region AudioSource Management
    /// <summary>
    /// The search has three tiers. First comes the first idle channel of the type in list order. If
    /// all are busy, the first channel of the type is reused even though it is playing. If no
    /// channel has the type, SndSources[31] is returned whatever its type, which is an SFX channel
    /// in the default layout.
    /// </summary>
    public MixedAudioSource FindFreeChannel(MixedAudioSource.ChannelType cType)
    {
        for (int i = 0; i < SndSources.Count; i++)
        {
            if (SndSources[i].Type == cType && !SndSources[i].aSource.isPlaying)
                return SndSources[i];
        }



        Debug.Log("AudioMgr - Failed to find FreeChannel - Now Crushing!");
        for (int i = 0; i < SndSources.Count; i++)
        {
            if (SndSources[i].Type == cType)
                return SndSources[i];
        }
        Debug.Log("AudioMgr - Failed to find FreeChannel - Fix this ");

        return SndSources[31];
    }

    // When Crush the oldest Sound in a channel -- Let's Crush in reverse order
    // the algorithm crushes the 1st channel available in the list of AudioSources
    // this is a bad algorithm -- when we start SFX priority - in reverse order seems 
    // to implement a crude version of that -- because mostly we start the most 
    // important sounds first
    public MixedAudioSource FindFreeChannelReverseOrder(MixedAudioSource.ChannelType cType)
    {
        // Uses the same tiers as FindFreeChannel but scans from the end toward the front. Looped
        // sounds therefore take the highest-index channels, and when all are busy the last channel
        // of the type is reused instead of the first.
        for (int i = (SndSources.Count - 1); i > 0; i--)
        {
            if (SndSources[i].Type == cType && !SndSources[i].aSource.isPlaying)
                return SndSources[i];
        }

        Debug.Log("AudioMgr - Failed to find FreeChannel - Now Crushing!");
        for (int i = (SndSources.Count - 1); i > 0; i--)
        {
            if (SndSources[i].Type == cType)
                return SndSources[i];
        }
        Debug.Log("AudioMgr - Failed to find FreeChannel - Fix this ");

        return SndSources[31];
    }
    #endregion
}
