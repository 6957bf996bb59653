using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The 3D model of the hero in view in the hub and on hero select.</summary>
public class MenuCharacterTests : PlayerTest
{
    static MenuCharacter Shown3d() { return Object.FindObjectsOfType<MenuCharacter>().Single(); }

    static bool DrawnIntoTheMenus(MenuCharacter model)
    {
        return model.transform.parent.GetComponent<Camera>().targetTexture == GameState.MenuCharacterRenderTexture;
    }

    [Fact]
    public void TheHubShowsTheCurrentHerosModelOnEveryVisitAndHeroSelectShowsTheOneInView()
    {
        BootAsSeer();
        CompleteTheCampaign();
        MenuCharacter seer = Shown3d();
        Assert.Equal(CharacterManager.Characters.Seer, Host.Get(seer, "m_character"));
        Assert.True(DrawnIntoTheMenus(seer));
        Animator animator = ((Animator[])Host.Get(seer, "m_animators"))[0];
        bool fidgeted = false;
        for (int i = 0; i < 300 && !fidgeted; i++) { Engine.Step(); fidgeted = animator.GetCurrentAnimatorStateInfo(0).IsName("UI_AnimationLoop"); }
        Assert.True(fidgeted);

        // The hero in view on hero select; recruited there, it is the hub's hero on the way back.
        Play("click heroCommandButton");
        Click(Object.FindObjectsOfType<HeroSelectGridIcon>().First(i => i.Character == CharacterManager.Characters.TheTwins).Button);
        Assert.Equal(CharacterManager.Characters.TheTwins, Host.Get(Shown3d(), "m_character"));
        Play("click buyButton", "click confirmButton", "click backButton");
        MenuCharacter twins = Shown3d();
        Assert.Equal(CharacterManager.Characters.TheTwins, Host.Get(twins, "m_character"));

        // A finished upgrade of the hero in view lights its model up.
        UpgradeableDefinition attack = GameState.CurrentCharacterDefinition.StatDefinitions["Attack"];
        GameState.CurrentCharacterDefinition.ExperiencePoints = 300;
        CharacterUpgradeListItem item = Object.FindObjectsOfType<CharacterUpgradeListItem>().Single(i => i.Definition == attack);
        Click((UIButton)Host.Get(item, "m_upgradeButton"));
        Click((UIButton)Host.Get(item, "m_finishNowButton"));
        Assert.True(((ParticleSystem)Host.Get(twins, "m_upgradeEffect")).isPlaying);

        // A later visit draws into the menus' texture again.
        Play("click missionMapButton", "wait 1");
        CompleteTheCampaign();
        Assert.True(DrawnIntoTheMenus(Shown3d()));
        NoErrors();
    }
}
