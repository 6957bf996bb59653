using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Job 25: the 3D model of the hero in view in the hub and on hero select.</summary>
public class MenuCharacterTests : PlayerTest
{
    static MenuCharacter Shown3d() { return Object.FindObjectsOfType<MenuCharacter>().Single(); }

    [Fact]
    public void TheHubShowsTheCurrentHerosModelWhichFidgetsAndHeroSelectShowsTheOneInView()
    {
        BootAsSeer();
        Switch("MissionMapPanel", "HeroCommandPanel");
        MenuCharacter seer = Shown3d();
        Assert.Equal(CharacterManager.Characters.Seer, Host.Get(seer, "m_character"));
        Assert.Same(GameState.MenuCharacterRenderTexture, seer.transform.parent.GetComponent<Camera>().targetTexture);
        Animator animator = ((Animator[])Host.Get(seer, "m_animators"))[0];
        bool fidgeted = false;
        for (int i = 0; i < 300 && !fidgeted; i++) { Engine.Step(); fidgeted = animator.GetCurrentAnimatorStateInfo(0).IsName("UI_AnimationLoop"); }
        Assert.True(fidgeted);

        // A finished upgrade of the hero in view lights its model up.
        UpgradeableDefinition attack = GameState.CurrentCharacterDefinition.StatDefinitions["Attack"];
        GameState.CurrentCharacterDefinition.ExperiencePoints = 300;
        CharacterUpgradeListItem item = Object.FindObjectsOfType<CharacterUpgradeListItem>().Single(i => i.Definition == attack);
        Click((UIButton)Host.Get(item, "m_upgradeButton"));
        Click((UIButton)Host.Get(item, "m_finishNowButton"));
        Assert.True(((ParticleSystem)Host.Get(seer, "m_upgradeEffect")).isPlaying);

        Play("click heroCommandButton");
        HeroSelectGridIcon twins = Object.FindObjectsOfType<HeroSelectGridIcon>().First(i => i.Character == CharacterManager.Characters.TheTwins);
        Click(twins.Button);
        Assert.Equal(CharacterManager.Characters.TheTwins, Host.Get(Shown3d(), "m_character"));
        NoErrors();
    }
}
