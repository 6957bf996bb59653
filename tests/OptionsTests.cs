/*
 * Works the options panel and the audio mixer through clicks and timed engine runs. The sound
 * button's mute must cover every mixer source and still hold after a mission's dialogue pauses
 * play and resumes it. The recording mode buttons need Everyplay support switched on, and the
 * chosen mode must survive a save and two relaunches. An AmanagerTester added to the mixer is
 * checked at fixed points in its timed run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The options panel: sound on and off through the mixer, recording mode and credits.</summary>
public class OptionsTests : PlayerTest
{
    /// <summary>
    /// A property rather than a field, so each use reads the panel present at that moment.
    /// </summary>
    static OptionsPanel Options { get { return Panel("OptionsPanel").GetComponent<OptionsPanel>(); } }

    [Fact]
    public void TheSoundButtonMutesEveryChannelAndAGlobalMuteOutlastsThePauseOfPlay()
    {
        BootAsSeer();
        Play("click settingsButton");
        Play("click soundButton");
        Assert.True(AudioMgr.Instance.Muted);
        Assert.Equal("BUTTON_SOUND_OFF", ((UILabel)Host.Get(Options.m_soundButton.GetComponent<SoundButton>(), "m_label")).text);
        Assert.All(AudioMgr.Instance.SndSources, s => Assert.True(s.aSource.mute));

        // A mission's start dialogue pauses play and its end unmutes the voice and effect channels.
        Play("click backButton", "click acceptButton", "wait 5", "click nextButton", "click nextButton", "wait 1");
        // A time scale back at 1 shows that the start dialogue has ended and play has resumed. The
        // mute must still hold on every source after that.
        Assert.Equal(1f, Time.timeScale);
        Assert.All(AudioMgr.Instance.SndSources, s => Assert.True(s.aSource.mute));
        NoErrors();
    }

    [Fact]
    public void CreditsLeadBackToOptionsAndARecordingModeNeedsTheDevicesPermission()
    {
        // Support is switched on before boot so that the recording container shows. It is switched
        // off later to check that the face-cam button then leaves the mode as it was.
        Everyplay.Supported = true;
        BootAsSeer();
        Play("click settingsButton", "click creditsButton");
        Assert.True(Shown("CreditsPanel"));
        Play("click backButton");
        Assert.True(Shown("OptionsPanel"));
        Assert.True(Options.m_everyplayContainer.gameObject.activeSelf);

        Play("click noFaceCamButton");
        Assert.Equal(GameState.EveryplayRecordType.NoFaceCam, GameState.Instance.RecordType);
        Play("click audioOnlyButton");
        Assert.Equal(GameState.EveryplayRecordType.AudioOnly, GameState.Instance.RecordType);
        // The chosen mode's button is drawn white and the other buttons are not.
        Assert.Equal(Color.white, Options.m_audioOnlyButton.defaultColor);
        Assert.NotEqual(Color.white, Options.m_noFaceCamButton.defaultColor);

        Everyplay.Supported = false;
        Play("click faceCamButton");
        Assert.Equal(GameState.EveryplayRecordType.AudioOnly, GameState.Instance.RecordType);
        NoErrors();

        // The mode goes with the game's next save; a launch reads it back without writing defaults
        // over it, so it outlasts a launch that is quit at once.
        GameState.Save();
        // There are two boot and relaunch rounds with no save in between, so a launch that wrote
        // defaults on start would have replaced the mode by the second round.
        Relaunch();
        Boot();
        Relaunch();
        Boot();
        Assert.Equal(GameState.EveryplayRecordType.AudioOnly, GameState.Instance.RecordType);
    }

    [Fact]
    public void TheMixerTesterMovesEachGroupsVolumeThenMutesAndUnmutesEverything()
    {
        Boot();
        AudioMgr mixer = AudioMgr.Instance;
        // Adding the tester starts its run. The checks below sample it at 2.5, 20.5 and 40.5
        // seconds: group volumes first, then the mute, then the unmute.
        mixer.gameObject.AddComponent<AmanagerTester>();
        Engine.RunFor(2.5f);
        Assert.All(mixer.SndSources.Where(s => s.Type == MixedAudioSource.ChannelType.Music), s => Assert.Equal(0.1f, s.aSource.volume));
        Assert.All(mixer.SndSources.Where(s => s.Type == MixedAudioSource.ChannelType.SFX), s => Assert.Equal(0.4f, s.aSource.volume));
        Engine.RunFor(18f);
        Assert.True(mixer.Muted);
        Engine.RunFor(20f);
        Assert.False(mixer.Muted);
        Assert.All(mixer.SndSources, s => Assert.False(s.aSource.mute));
    }
}
