/*
 * Drives whole missions through the player's commands and checks what their endings do: rewards
 * and page unlocks on completion, the final mission's cutscene and campaign end, a skill-reward
 * mission, one continue after death, and pause and quit. Each test reaches gameplay through
 * StartSeerMission or PlayTwinsMission. It then reads outcomes from the game's singletons and from
 * the panels and labels shown. PlayTwinsMission edits the Twins' hotspot progress after hero
 * select is reached but before the Twins are picked, so the map offers the wanted mission.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Mission complete with its rewards and story progress, failure, continue, pause and quit.</summary>
public class MissionEndTests : PlayerTest
{
    /// <summary>
    /// Looked up on each access rather than stored, so each read gives the player character
    /// GameplayManager holds at that moment.
    /// </summary>
    static Character Hero { get { return GameplayManager.Instance.PlayerCharacter; } }

    [Fact]
    public void AStoryMissionPaysExperienceAndShieldsAndUnlocksTheNextPage()
    {
        StartSeerMission();
        CharacterDefinition seer = GameState.CurrentCharacterDefinition;
        // The baselines are taken after the mission has started, so only what its end pays is
        // measured.
        int experience = seer.ExperiencePoints, gems = GemTracker.Instance.Gems;
        Play("hold W 0.8");
        // Killing every living minion after the walk completes the objective, and the four-second
        // wait lets that completion reach the first nextButton.
        foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
        Play("wait 4", "click nextButton");
        Assert.True(Shown("MissionCompletePanel"));
        Assert.True(seer.ExperiencePoints > experience);
        Assert.Equal(gems + 25 + 5, GemTracker.Instance.Gems);
        Assert.Equal(1, MissionTracker.Instance.GetHeroStoryProgress(CharacterManager.Characters.Seer).NumPagesUnlocked);
        Play("click nextButton");
        Assert.Equal("+25", Find<UILabel>("shieldAmount").text);
        Play("click skillNextButton", "click nextButton", "wait 1");
        // The second page object found on the map is expected to be unlocked once the player is
        // back there.
        Assert.False(Object.FindObjectsOfType<MissionMapPage>()[1].Locked);
        NoErrors();
    }

    /// <summary>Picks the Twins with their first hotspot done and the second done as often as given, checks
    /// the mission the map offers and plays it, past its brief.</summary>
    void PlayTwinsMission(int completionsOfTheSecondHotspot, string offeredObjective)
    {
        // Booting only to hero select leaves the Twins unpicked, so the progress edits below are
        // in place before the map decides which mission to offer.
        Boot();
        Play(ToHeroSelect);
        HeroStoryProgress progress = MissionTracker.Instance.GetHeroStoryProgress(CharacterManager.Characters.TheTwins);
        // With the first hotspot done once, zero completions of the second make the map offer the
        // boss mission and one makes it offer the skill mission, as the two callers assert.
        progress.GetHotspotProgressById("CircusHotSpotStory01").NumCompletions = 1;
        progress.GetHotspotProgressById("CircusHotSpot02").NumCompletions = completionsOfTheSecondHotspot;
        Play("click TheTwinsButton", "wait 2");
        Assert.Equal(offeredObjective, Find<UILabel>("mainObjectiveLabel").text);
        // Unlike AcceptPastDialogueAndBrief, no nextButton clicks come between accepting and the
        // brief's okButton; okayButton then closes the how-to-play.
        Play("click acceptButton", "wait 5", "click okButton", "wait 1", "click okayButton", "wait 2");
    }

    [Fact]
    public void AFinalStoryMissionShowsItsShieldsThenItsCutsceneAndTheCampaignComplete()
    {
        PlayTwinsMission(0, "CS02_BOSSHEALTH_NAME");
        Walk(Hero, new Vector3(0f, 0f, 4f));
        // Single() fails the test unless exactly one living villain exists after the walk to z =
        // 4.
        Character boss = Living(CharacterManager.CharacterType.Villain).Single();
        // Damage of 0.8 times the boss's max health, short of a kill, is expected to complete the
        // objective within the six-second wait.
        boss.ApplyDamage(new AttackProperties(boss.MaxHealth * 0.8f));
        Play("wait 6");
        Assert.True(Shown("MissionCompletePanel"));
        Assert.True(GameState.CurrentCharacterDefinition.HasCompletedStory);
        Play("click nextButton");
        Assert.Equal("+50", Find<UILabel>("shieldAmount").text);
        Play("click skillNextButton", "wait 2");
        Assert.Contains("TheTwins-02", GameState.CurrentCharacterDefinition.VideosPlayed.Cast<string>());
        Assert.True(Shown("HeroSelectPanel"));
        Assert.True(Panel("HeroSelectPanel").GetComponent<HeroSelectPanel>().CampaignCompleteContainer.activeSelf);
        NoErrors();
    }

    [Fact]
    public void ASkillRewardMissionShowsTheSkillItUnlockedThenLeavesToTheMap()
    {
        PlayTwinsMission(1, "CS02_CLEARTHEAREAWITHSKILL_NAME");
        UpgradeableDefinition slam = GameState.CurrentCharacterDefinition.SkillDefinitions["ElectricSlam"];
        Assert.Equal(0, slam.Level);
        // The mission lends its required skill, still locked, and counts its uses.
        Assert.Equal("ElectricSlam", ((ClearTheAreaWithSkill)MissionManager.Instance.Mission.PrimaryObjective).RequiredSkillName);
        Assert.Contains("ElectricSlam", Hero.SkillMap.Keys);
        UseSkillUntilDone("ElectricSlam");
        Play("wait 4");
        Assert.True(Shown("MissionCompletePanel"));
        Play("click nextButton");
        Assert.Equal(1, slam.Level);
        Assert.Equal(slam.Name, Find<UILabel>("skillUnlockedName").text);
        Play("click skillNextButton", "click nextButton", "wait 1");
        Assert.True(Shown("MissionMapPanel"));
        NoErrors();
    }

    [Fact]
    public void ADeadHeroIsOfferedOneContinueThenTheMissionFails()
    {
        StartSeerMission();
        // Kill deals three times max health plus 100, so a hero with 200 max health takes 700 and
        // dies whatever its current health.
        Kill(Hero);
        Play("wait 4");
        Assert.True(Shown("VungleMissionContinuePanel"));
        // While the continue offer is shown the objective already reads Failed; continuing puts it
        // back to Incomplete.
        Assert.Equal(ObjectiveResult.Failed, MissionManager.Instance.Mission.PrimaryObjective.ObjectiveResult);

        Play("click continueButton", "wait 3");
        Assert.True(Shown("GameplayPanel"));
        Assert.False(Hero.Dead);
        Assert.Equal(ObjectiveResult.Incomplete, MissionManager.Instance.Mission.PrimaryObjective.ObjectiveResult);

        // A second death is expected to skip the offer and go straight to the failed panel, with
        // the selected mission recorded as failed.
        Kill(Hero);
        Play("wait 4");
        Assert.True(Shown("MissionFailedPanel"));
        Assert.Equal(MissionResult.Failed, MissionTracker.Instance.SelectedMission.Result);
        NoErrors();
    }

    [Fact]
    public void PauseStopsTimeUntilResumedAndQuitReturnsToTheMap()
    {
        Character hero = StartSeerMission();
        // Two ambient sounds of the level: one played to its end, one still playing when the game pauses.
        GameObject ambient = new GameObject("AmbientSound");
        // After the one second run before pausing, the 0.5-second clip has ended while the
        // 9-second clip is still mid-play.
        AudioSource finished = Ambient(ambient, 0.5f), playing = Ambient(ambient, 9f);
        AudioMgr.Instance.AddAudioSourceToMixer(ambient);
        Play("wait 1");
        Play("click pauseButton");
        Assert.True(Shown("PausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(playing.isPlaying);
        Play("hold W 0.5");
        // Holding W for half a second at time scale 0 must leave the hero at z = 0 to two decimal
        // places.
        Assert.Equal(0f, hero.transform.position.z, 2);
        Play("click resumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(finished.isPlaying);
        // A time of at least one second shows the source resumed where it paused instead of
        // restarting from zero.
        Assert.True(playing.isPlaying && playing.time >= 1f);
        Assert.True(Shown("GameplayPanel"));
        Play("click pauseButton", "click quitButton", "wait 2");
        Assert.True(Shown("MissionMapPanel"));
        Assert.Null(GameplayManager.Instance);
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    /// <summary>
    /// Builds one child of the parent with an ambient-channel MixedAudioSource wired to a new
    /// AudioSource, starts it and returns the AudioSource.
    /// </summary>
    static AudioSource Ambient(GameObject parent, float length)
    {
        GameObject child = new GameObject("Ambient");
        child.transform.parent = parent.transform;
        MixedAudioSource mixed = child.AddComponent<MixedAudioSource>();
        mixed.Type = MixedAudioSource.ChannelType.Ambient;
        mixed.aSource = child.AddComponent<AudioSource>();
        mixed.aSource.clip = new AudioClip { length = length };
        mixed.aSource.Play();
        return mixed.aSource;
    }
}
