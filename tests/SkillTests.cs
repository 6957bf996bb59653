/*
 * Unlocks and equips hero skills on the hub's skills tab, then checks gems, levels, buttons, slot
 * icons and that an equipped skill reaches the mission. Each test boots as the Seer and opens the
 * hub from the map through PanelManager, then acts on the skill rows found by upgrade type. The
 * second test also drags a button between the widget's selected and unselected grids.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Skills unlocked with gems and equipped into the hero's slots.</summary>
public class SkillTests : PlayerTest
{
    /// <summary>
    /// Single() fails the test unless exactly one row shows the skill with that upgrade type.
    /// </summary>
    static CharacterSkillListItem Item(string skill)
    {
        return Object.FindObjectsOfType<CharacterSkillListItem>().Single(i => i.Definition.UpgradeType == skill);
    }

    void OpenSkills()
    {
        BootAsSeer();
        // The hub is opened through PanelManager rather than a button, before any campaign is
        // finished.
        Switch("MissionMapPanel", "HeroCommandPanel");
        Play("click SkillsPanelTab");
    }

    [Fact]
    public void AnUnlockedAndEquippedSkillFillsASlotAndComesIntoTheMission()
    {
        OpenSkills();
        int gems = GemTracker.Instance.Gems;
        Click(Item("EnergyOrb").m_unlockButton);
        Assert.Equal(gems - 5, GemTracker.Instance.Gems);
        Assert.Equal(1, Item("EnergyOrb").Definition.Level);
        Assert.False(Item("EnergyOrb").m_unlockButton.gameObject.activeInHierarchy);
        Click(Item("EnergyOrb").m_equipButton);
        Assert.True(Item("EnergyOrb").m_unequipButton.gameObject.activeSelf);
        SkillEquipGridIcon slot = Find<SkillEquipGridIcon>("SkillSlot0");
        // Alpha 1 on the first slot's icon and 0 on the second shows the equipped skill filled
        // only the first slot.
        Assert.Equal(1f, ((UISprite)Host.Get(slot, "m_skillIcon")).alpha);
        Assert.Equal(0f, ((UISprite)Host.Get(Find<SkillEquipGridIcon>("SkillSlot1"), "m_skillIcon")).alpha);

        Play("click missionMapButton", "wait 1");
        Play(AcceptPastDialogueAndBrief);
        Assert.Contains("EnergyOrb", GameplayManager.Instance.PlayerCharacter.Skills.Select(s => s.SkillName));
        NoErrors();
    }

    [Fact]
    public void TooFewGemsOpenTheStoreAndAFifthSkillFindsTheSlotsFull()
    {
        OpenSkills();
        // Four gems is one short of the 5 the unlock takes in the first test, so the unlock fails
        // and opens the store popup.
        GemTracker.Instance.Gems = 4;
        Click(Item("EnergyOrb").m_unlockButton);
        Assert.Equal(0, Item("EnergyOrb").Definition.Level);
        Assert.True(Shown("StorePopupPanel"));

        GemTracker.Instance.Gems = 100;
        string[] skills = { "EnergyOrb", "ChaosVortex", "ChaosStrikes", "ChaosWave", "ThirdEye" };
        // Four skills fill the slots, so the fifth equip shows the slots-full marker and leaves
        // ThirdEye unselected.
        foreach (string skill in skills) { Click(Item(skill).m_unlockButton); Click(Item(skill).m_equipButton); }
        Assert.True(Item("ThirdEye").m_slotsFullGameObject.activeSelf);
        Assert.False(Item("ThirdEye").Definition.IsSelected);

        Play("click HeroStatsPanelTab", "click SkillsPanelTab");
        Assert.True(skills.Take(4).All(skill => Item(skill).Definition.IsSelected));

        // A skill dragged from the selected row onto the unselected row trades places with that row's first skill.
        SkillSelectionWidget widget = Object.FindObjectOfType<SkillSelectionWidget>();
        UIGrid selected = (UIGrid)Host.Get(widget, "m_selectedGrid"), unselected = (UIGrid)Host.Get(widget, "m_unselectedGrid");
        SkillSelectionButton dragged = selected.GetChild(0).GetComponent<SkillSelectionButton>();
        SkillSelectionButton first = unselected.GetChild(0).GetComponent<SkillSelectionButton>();
        Assert.Equal("ThirdEye", first.Definition.UpgradeType); // unlocked before locked, as the level sort left them
        // The dragged button is moved under the unselected grid before OnDrop reaches that grid's
        // first button, and the asserts then expect the two to have traded rows.
        dragged.transform.parent = unselected.transform;
        UICamera.Notify(first.gameObject, "OnDrop", dragged.gameObject);
        Assert.False(dragged.Definition.IsSelected);
        Assert.Equal(4, selected.GetChildList().Count);
        Assert.Same(selected.transform, first.transform.parent);
        // The skill moved into the selected row is selected only if unlocked; ThirdEye was
        // unlocked above, so it is expected selected here.
        Assert.Equal(first.Definition.Level > 0, first.Definition.IsSelected);
        NoErrors();
    }
}
