using UnityEngine;
using Xunit;

/// <summary>The how-to-play panel before a hero's first mission, and each hero's progress on hero select.</summary>
public class LiteVersionTests : PlayerTest
{
    [Fact]
    public void HowToPlayPausesTheFirstMissionAndTheFinishedMissionShowsAsProgressAfterARelaunch()
    {
        BootAsSeer();
        Play(AcceptPastDialogueAndBrief);
        Assert.True(Shown("HowToPlayPanel"));
        Assert.Equal(0f, Time.timeScale);
        Play("click okayButton");
        Assert.Equal(1f, Time.timeScale);

        Play("hold W 0.8");
        foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
        Play("wait 4", "click nextButton", "click nextButton", "click skillNextButton", "click nextButton", "wait 1");
        Assert.True(Shown("MissionMapPanel"));
        Assert.Equal(1, LiteVersionManager.Instance.GetCharacterProgress(CharacterManager.Characters.Seer).missionsComplete);
        // Every page's hotspots count, the still locked last page's too.
        Assert.Equal(3, LiteVersionManager.Instance.GetCharacterProgress(CharacterManager.Characters.Seer).numMissions);

        Relaunch();
        Boot();
        Play(ToHeroSelect);
        Assert.True(Find<UIProgressBar>("SeerProgress").value > 0f);
        Assert.Equal(0f, Find<UIProgressBar>("TheTwinsProgress").value);
        NoErrors();
    }
}
