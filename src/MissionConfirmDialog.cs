/*
 * Confirmation dialog for one AvailableMission: assigning CurrentMission redraws the labels and
 * requirement items, and the accept button then raises OnAccept for played missions or OnDispatch
 * for auto-complete ones. The play type chosen in Refresh decides which event fires, so a mission
 * must be assigned through the setter before a click. Presses on stat or skill requirement items
 * reach this dialog through static events it holds only while enabled, and open a RequirementPopup
 * whose optional button jumps to the hero command panel. A finished upgrade for the current hero
 * re-runs the accept button update.
 */
using GameTutorial;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionConfirmDialog : MonoBehaviour
{
	public delegate void AcceptHandler(MissionConfirmDialog missionConfirmDialog);

	public delegate void DispatchHandler(MissionConfirmDialog missionConfirmDialog);

	public delegate void CloseHandler(MissionConfirmDialog missionConfirmDialog);

	private enum PlayType
	{
		Gameplay,
		AutoComplete
	}

	private const bool ScrollToSelectedStat = false;

	private AvailableMission m_currentMission;

	[SerializeField]
	private UILabel m_headerLabel;

	[SerializeField]
	private UILabel m_energyCostLabel;

	[SerializeField]
	private UILabel m_rewardLabel;

	[SerializeField]
	private UILabel m_mainObjectiveLabel;

	/// <summary>
	/// Set by Refresh from the hotspot type and read only by OnAcceptButtonClick.
	/// </summary>
	private MissionConfirmDialog.PlayType m_playType;

	[SerializeField]
	private UIButton m_acceptButton;

	[SerializeField]
	private UIButton m_switchButton;

	[SerializeField]
	private UIGrid m_statGrid;

	[SerializeField]
	private List<StatRequirementListItem> m_statRequirementListItems;

	[SerializeField]
	private List<SkillRequirementListItem> m_skillRequirementListItems;

	[SerializeField]
	private RequirementPopup[] m_requirementPopups;

	/// <summary>
	/// Each event passes this dialog, so listeners can read CurrentMission from it.
	/// </summary>
	public event MissionConfirmDialog.AcceptHandler OnAccept;

	public event MissionConfirmDialog.DispatchHandler OnDispatch;

	public event MissionConfirmDialog.CloseHandler OnClose;

	public AvailableMission CurrentMission
	{
		get
		{
			return m_currentMission;
		}
		// Assigning always redraws, even when the same mission is assigned again.
		set
		{
			m_currentMission = value;
			Refresh();
		}
	}

	private void Start()
	{
		// Added in Start, so it is registered once per instance and does not depend on enable
		// state.
		EventDelegate.Add(m_acceptButton.onClick, OnAcceptButtonClick);
	}

	private void Refresh()
	{
		// With no mission nothing is redrawn, and the labels keep their previous text.
		if (CurrentMission == null)
		{
			Debug.Log("Current Mission is null for some reason.");
			return;
		}
		// Social and deploy hotspots are dispatched and complete on their own, and every other
		// type is played.
		switch (CurrentMission.HotspotType)
		{
		case HotspotType.SocialHotspot:
		case HotspotType.DeployHotspot:
			m_playType = PlayType.AutoComplete;
			break;
		default:
			m_playType = PlayType.Gameplay;
			break;
		}
		HotspotData hotspotDataById = MissionTracker.Instance.GetHotspotDataById(CurrentMission.HotspotId);
		// A non-negative ForcedMissionIndex overrides the hero's progress. With 2 the objective
		// comes from MissionData[2], and with -1 it comes from the index GetCurrentMissionIndex
		// gives for the current hero.
		MissionData missionData = (CurrentMission.ForcedMissionIndex >= 0) ? hotspotDataById.MissionData[CurrentMission.ForcedMissionIndex] : hotspotDataById.MissionData[hotspotDataById.GetCurrentMissionIndex(GameState.CurrentHero)];
		if (m_headerLabel != null)
		{
			m_headerLabel.text = CurrentMission.LocationName;
		}
		if (m_energyCostLabel != null)
		{
			// The cost is shown as a deduction and the experience as a gain, so a cost of 5 reads
			// "-5" and 100 experience reads "+100".
			m_energyCostLabel.text = "-" + hotspotDataById.EnergyCost;
		}
		if (m_rewardLabel != null)
		{
			m_rewardLabel.text = "+" + CurrentMission.BaseExperienceValue;
		}
		if (m_mainObjectiveLabel != null)
		{
			m_mainObjectiveLabel.text = missionData.PrimaryObjective.Name;
		}
		UpdateRequirementDisplay();
		UpdateAcceptButtonDisplay();
	}

	private void UpdateAcceptButtonDisplay()
	{
		HotspotData hotspotDataById = MissionTracker.Instance.GetHotspotDataById(CurrentMission.HotspotId);
		m_acceptButton.isEnabled = true;
	}

	private void UpdateRequirementDisplay()
	{
		// Closes any requirement popup left open from the previous mission before redrawing.
		for (int i = 0; i < m_requirementPopups.Length; i++)
		{
			m_requirementPopups[i].gameObject.SetActive(false);
		}
		HotspotData hotspotDataById = MissionTracker.Instance.GetHotspotDataById(CurrentMission.HotspotId);
		MissionData currentMissionDataForCharacter = hotspotDataById.GetCurrentMissionDataForCharacter(GameState.CurrentHero);
		bool isStoryMission = currentMissionDataForCharacter.IsStoryMission;
		MissionStatRequirements statRequirements = m_currentMission.StatRequirements;
		int count = m_statRequirementListItems.Count;
		for (int j = 0; j < count; j++)
		{
			StatRequirementListItem statRequirementListItem = m_statRequirementListItems[j];
			statRequirementListItem.gameObject.SetActive(false);
		}
		string skillRequirement = m_currentMission.SkillRequirement;
		bool flag = !string.IsNullOrEmpty(skillRequirement);
		// When a skill item exists, it gets the mission's skill loaded only if the mission names
		// one, and it is left inactive.
		if (m_skillRequirementListItems.Count > 0)
		{
			m_skillRequirementListItems[0].gameObject.SetActive(base.active);
			if (flag)
			{
				m_skillRequirementListItems[0].SetSkillId(skillRequirement);
			}
			m_skillRequirementListItems[0].gameObject.SetActive(false);
		}
		// Reposition lays the grid out again after its children changed their active state.
		if (m_statGrid != null)
		{
			m_statGrid.Reposition();
		}
	}

	private void OnEnable()
	{
		// The item events are static, so every enabled dialog receives every press. Removing the
		// handlers in OnDisable stops a disabled or destroyed dialog from still being called.
		StatRequirementListItem.OnStatRequirementListItemPressed += OnStatRequirementListItemPressed;
		SkillRequirementListItem.OnSkillRequirementListItemPressed += OnSkillRequirementListItemPressed;
		UpgradeManager.OnUpgradeFinishedEvent += OnStatFinishedUpgrading;
		if (m_statGrid != null)
		{
			m_statGrid.Reposition();
		}
	}

	private void OnDisable()
	{
		StatRequirementListItem.OnStatRequirementListItemPressed -= OnStatRequirementListItemPressed;
		SkillRequirementListItem.OnSkillRequirementListItemPressed -= OnSkillRequirementListItemPressed;
		UpgradeManager.OnUpgradeFinishedEvent -= OnStatFinishedUpgrading;
	}

	private void OnStatFinishedUpgrading(UpgradeableDefinition defintion, CharacterManager.Characters character)
	{
		// Upgrades finished for other heroes are ignored.
		if (character == GameState.CurrentHero)
		{
			UpdateAcceptButtonDisplay();
		}
	}

	private void OnStatRequirementListItemPressed(StatRequirementListItem listItem)
	{
		StatRequirementListItem.State itemState = listItem.ItemState;
		// An unmet requirement gets the popup variant with a button, and a met one gets the plain
		// variant.
		bool withButton = itemState != StatRequirementListItem.State.Met;
		RequirementPopup requirementPopup = GetRequirementPopup(withButton);
		requirementPopup.gameObject.SetActive(true);
		string emptyString = string.Empty;
		// Required items say the upgrade "is required" and others say it "is recommended", always
		// naming the stat and the item's level.
		emptyString = ((!listItem.Required) ? ("Upgrading your " + listItem.Definition.Name + " to Level " + listItem.Level + " is recommended for this mission.") : ("Upgrading your " + listItem.Definition.Name + " to Level " + listItem.Level + " is required for this mission."));
		requirementPopup.SetText(emptyString);
		requirementPopup.SetIcon(IconHelper.GetSpriteNameForStatId(listItem.Definition.UpgradeType));
		if (withButton)
		{
			// The button handler is replaced only when the button variant is used, because the
			// plain variant never calls one.
			requirementPopup.OnButtonPressed = delegate
			{
				PanelManager.Instance.SwitchPanel("MissionMapPanel", "HeroCommandPanel");
			};
		}
	}

	private void OnSkillRequirementListItemPressed(SkillRequirementListItem listItem)
	{
		SkillRequirementListItem.State itemState = listItem.ItemState;
		bool withButton = itemState != SkillRequirementListItem.State.Met;
		RequirementPopup requirementPopup = GetRequirementPopup(withButton);
		requirementPopup.gameObject.SetActive(true);
		requirementPopup.SetText("The skill " + listItem.Definition.Name + " is required for this mission");
		requirementPopup.SetIcon(IconHelper.GetSpriteNameForSkillId(listItem.Definition.UpgradeType));
		if (withButton)
		{
			requirementPopup.OnButtonPressed = delegate
			{
				// Skill popups also open the powers page after switching to the hero command
				// panel.
				PanelManager.Instance.SwitchPanel("MissionMapPanel", "HeroCommandPanel");
				HeroCommandPanel.Instance.GotoPowersPanel();
			};
		}
	}

	/// <summary>
	/// Returns the first popup whose HasButton equals withButton, or null when the array holds no
	/// popup of that kind.
	/// </summary>
	private RequirementPopup GetRequirementPopup(bool withButton)
	{
		int num = m_requirementPopups.Length;
		for (int i = 0; i < num; i++)
		{
			RequirementPopup requirementPopup = m_requirementPopups[i];
			if (withButton == requirementPopup.HasButton)
			{
				return requirementPopup;
			}
		}
		return null;
	}

	private void OnAcceptButtonClick()
	{
		// If a hero is already dispatched to the mission, an error naming that hero is shown
		// instead of raising either event.
		if (CurrentMission.IsAssignedForAutoComplete)
		{
			Debug.Log("A hero has already been dispatched to this mission. Time Left:" + CurrentMission.AutoCompleteTimeLeft);
			MessageBoxOkPanel.Instance.Show(Localization.Get("GENERAL_ERROR"), Localization.Get("MISSION_MAP_HERO_ALREADY_DISPATCHED").Replace("%HERONAME", CharacterManager.GetCharacterName(CurrentMission.AssignedCharacter)), true);
		}
		else
		{
			switch (m_playType)
			{
			case PlayType.Gameplay:
				if (this.OnAccept != null)
				{
					this.OnAccept(this);
				}
				break;
			case PlayType.AutoComplete:
				if (this.OnDispatch != null)
				{
					this.OnDispatch(this);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Compares the current character with each stat item's required level from IntAttributeMap and
	/// with the mission's skill. A required level of 3 with the stat at level 2 returns false. A
	/// skill blocks only when its definition is found and its level is 0.
	/// </summary>
	private bool MeetsAllRequirements()
	{
		MissionStatRequirements statRequirements = m_currentMission.StatRequirements;
		int count = m_statRequirementListItems.Count;
		for (int i = 0; i < count; i++)
		{
			StatRequirementListItem statRequirementListItem = m_statRequirementListItems[i];
			int num = statRequirements.IntAttributeMap[statRequirementListItem.StatId];
			UpgradeableDefinition statByName = GameState.CurrentCharacterDefinition.getStatByName(statRequirementListItem.StatId);
			if (num > statByName.Level)
			{
				return false;
			}
		}
		if (!string.IsNullOrEmpty(m_currentMission.SkillRequirement))
		{
			UpgradeableDefinition value = GameState.CurrentCharacterDefinition.SkillDefinitions[m_currentMission.SkillRequirement];
			if (value != null && value.Level == 0)
			{
				return false;
			}
		}
		return true;
	}
}
