/*
 * Map marker for one AvailableMission: assigning Mission picks the sprites, the completion mark
 * and the dispatch UI from the hotspot's type and the current hero's progress. A press raises a
 * static event that every enabled hotspot listens to, so only the pressed one shows its highlight.
 * While a hero is dispatched, Update refreshes the countdown each frame. The finish-now button
 * offers an instant finish paid in gems through GemActionPanel.
 */
using System;
using UnityEngine;

public class MissionMapHotspot : MonoBehaviour
{
	public delegate void MissionMapHotspotHandler(MissionMapHotspot hotspot);

	[SerializeField]
	private UIButton m_button;

	[SerializeField]
	private GameObject m_heroDispatchUi;

	[SerializeField]
	private UILabel m_headerLabel;

	[SerializeField]
	private UILabel m_timeLabel;

	[SerializeField]
	private UIButton m_finishNowButton;

	[SerializeField]
	private UILabel m_objectiveTypeLabel;

	[SerializeField]
	private UIProgressBar m_progessBar;

	[SerializeField]
	private UISprite m_progressFillSprite;

	[SerializeField]
	private GameObject m_highlight;

	[SerializeField]
	private GameObject m_completeObject;

	/// <summary>
	/// UpdateDisplay chooses these sprite names per hotspot type, and the two progress names go to
	/// the fill sprite.
	/// </summary>
	[SerializeField]
	private string DefaultHotspotSpriteName;

	[SerializeField]
	private string StoryHotspotSpriteName;

	[SerializeField]
	private string SocialHotspotSpriteName;

	[SerializeField]
	private string DeployHotspotSpriteName;

	[SerializeField]
	private string DangerZoneHotspotName;

	[SerializeField]
	private string LockedHotspotSpriteName;

	[SerializeField]
	private string StanGuestHotspotSpriteName;

	[SerializeField]
	private string DefaultProgressSpriteName;

	[SerializeField]
	private string StoryProgressSpriteName;

	private AvailableMission m_mission;

	public UIButton Button
	{
		get
		{
			return m_button;
		}
	}

	public static event MissionMapHotspotHandler OnMissionMapHotspotPressed;

	private void Awake()
	{
		m_heroDispatchUi.SetActive(false);
		// Set rather than Add, so each click list holds only this handler.
		EventDelegate.Set(m_button.onClick, OnButtonPressed);
		EventDelegate.Set(m_finishNowButton.onClick, OnFinishNowClick);
		m_highlight.SetActive(false);
	}

	private void OnEnable()
	{
		// Because the subscription starts in OnEnable, inactive hotspots neither receive presses
		// nor change their highlight.
		OnMissionMapHotspotPressed += OnHotSpotPressed;
	}

	private void OnDisable()
	{
		OnMissionMapHotspotPressed -= OnHotSpotPressed;
	}

	public AvailableMission Mission
	{
		get
		{
			return m_mission;
		}
		set
		{
			m_mission = value;
			UpdateDisplay();
		}
	}

	private void UpdateDisplay()
	{
		if (m_mission == null)
		{
			return;
		}
		// A dispatched mission shows the assigned hero's name and turns on the dispatch panel.
		if (m_mission.IsAssignedForAutoComplete)
		{
			m_headerLabel.text = CharacterManager.GetCharacterName(m_mission.AssignedCharacter);
			m_heroDispatchUi.SetActive(true);
		}
		else
		{
			m_heroDispatchUi.SetActive(false);
		}
		HotspotData hotspotDataById = MissionTracker.Instance.GetHotspotDataById(m_mission.HotspotId);
		int numCompletions = MissionTracker.Instance.GetHeroStoryProgress(GameState.CurrentHero).GetHotspotProgressById(hotspotDataById.Id).NumCompletions;
		int count = hotspotDataById.MissionData.Count;
		// Progress is all or nothing: any completion fills the bar, and none leaves it empty.
		float value = (numCompletions > 0) ? 1f : 0f;
		bool flag = numCompletions > 0;
		int count2 = hotspotDataById.MissionData.Count;
		// The hotspot counts as complete only when it has at least one completion and the current
		// hero has finished every story mission in it. Each check uses the key hotspot id,
		// underscore, mission id, so hotspot "h1" and mission "m2" give "h1_m2".
		for (int i = 0; i < count2; i++)
		{
			MissionData missionData = hotspotDataById.MissionData[i];
			if (hotspotDataById.MissionData[i].IsStoryMission && !MissionTracker.Instance.HasHeroCompletedMissionBefore(GameState.CurrentHero, hotspotDataById.Id + "_" + missionData.Id))
			{
				flag = false;
			}
		}
		m_completeObject.SetActive(flag);
		switch (m_mission.HotspotData.Type)
		{
		case HotspotType.StandardLocationHotspot:
			// A story mission the current hero is not eligible for shows the locked sprite instead
			// of the story sprite.
			if (m_mission.MissionDataForCharacter.IsStoryMission)
			{
				m_button.normalSprite = StoryHotspotSpriteName;
				m_progressFillSprite.spriteName = StoryProgressSpriteName;
				if (!m_mission.MissionDataForCharacter.IsHeroEligibleForMission(GameState.CurrentHero))
				{
					m_button.normalSprite = LockedHotspotSpriteName;
				}
			}
			else
			{
				m_button.normalSprite = DefaultHotspotSpriteName;
				m_progressFillSprite.spriteName = DefaultProgressSpriteName;
			}
			break;
		case HotspotType.SocialHotspot:
			m_button.normalSprite = SocialHotspotSpriteName;
			m_progressFillSprite.spriteName = DefaultProgressSpriteName;
			break;
		case HotspotType.DeployHotspot:
			if (m_mission.MissionDataForCharacter.IsStoryMission)
			{
				m_button.normalSprite = StoryHotspotSpriteName;
				m_progressFillSprite.spriteName = StoryProgressSpriteName;
			}
			else
			{
				m_button.normalSprite = DeployHotspotSpriteName;
				m_progressFillSprite.spriteName = DefaultProgressSpriteName;
			}
			break;
		case HotspotType.DangerZoneHotspot:
			m_button.isEnabled = true;
			m_button.normalSprite = DangerZoneHotspotName;
			m_progressFillSprite.spriteName = DefaultProgressSpriteName;
			// A completed danger zone hides its bar and deactivates the whole hotspot, which also
			// runs OnDisable and drops its press subscription.
			m_progessBar.gameObject.SetActive(!flag);
			base.gameObject.SetActive(!flag);
			break;
		case HotspotType.StanGuestHotspot:
			m_objectiveTypeLabel.gameObject.SetActive(false);
			m_button.isEnabled = true;
			m_button.normalSprite = StanGuestHotspotSpriteName;
			m_progressFillSprite.spriteName = DefaultProgressSpriteName;
			m_progessBar.gameObject.SetActive(!flag);
			break;
		default:
			m_button.normalSprite = DefaultHotspotSpriteName;
			m_progressFillSprite.spriteName = DefaultProgressSpriteName;
			break;
		}
		// The bar value is clamped to the 0 to 1 range, and then the bar object is hidden.
		m_progessBar.value = Mathf.Clamp(value, 0f, 1f);
		m_progessBar.gameObject.SetActive(false);
	}

	private void OnHotSpotPressed(MissionMapHotspot hotspot)
	{
		// Every enabled hotspot gets each press, and each one lights its highlight only if it is
		// the pressed hotspot, so the previous highlight turns off.
		m_highlight.SetActive(hotspot == this);
	}

	public void OnButtonPressed()
	{
		if (MissionMapHotspot.OnMissionMapHotspotPressed != null)
		{
			MissionMapHotspot.OnMissionMapHotspotPressed(this);
		}
	}

	private void OnFinishNowClick()
	{
		GemActionPanel.Instance.Show(Localization.Get("MISSION_MAP_FINISH_NOW_DIALOG_HEADER"), Localization.Get("MISSION_MAP_FINISH_NOW_DIALOG_BODY").Replace("%GEMCOST", m_mission.InstantFinishGemCost.ToString()));
		// The panel's handlers are added on each click, and CloseFinishNowDialog removes them on
		// either answer.
		GemActionPanel.Instance.OnYes += OnFinishNowYes;
		GemActionPanel.Instance.OnNo += OnFinishNowNo;
	}

	private void OnFinishNowYes()
	{
		CloseFinishNowDialog();
		// Short of gems nothing is finished, and the store opens.
		if (GemTracker.Instance.Gems < m_mission.InstantFinishGemCost)
		{
			StorePopupPanel.Display(StorePopupPanel.DisplayType.Shields, true);
			SfxLibrary.Instance.OnUiDeny();
			SfxLibrary.Instance.VoPurchaseNotifications(0);
			return;
		}
		// The gems are taken first. The start time then moves back by one full duration, so a time
		// left measured from the start shrinks by that duration before MissionTracker refreshes
		// the missions.
		GemTracker.Instance.Gems -= m_mission.InstantFinishGemCost;
		m_mission.AutoCompleteStartTime -= m_mission.AutoCompleteDuration;
		MissionTracker.Instance.UpdateAvailableMissions();
	}

	private void OnFinishNowNo()
	{
		CloseFinishNowDialog();
	}

	/// <summary>
	/// Each answer takes both handlers off, so the next question adds them once.
	/// </summary>
	private void CloseFinishNowDialog()
	{
		GemActionPanel.Instance.OnYes -= OnFinishNowYes;
		GemActionPanel.Instance.OnNo -= OnFinishNowNo;
		GemActionPanel.Instance.Hide();
	}

	private void Update()
	{
		if (m_mission != null && m_mission.IsAssignedForAutoComplete)
		{
			// One second is added so the countdown rounds up, and 59.3 seconds left shows
			// 00:01:00.
			TimeSpan timeSpan = TimeSpan.FromSeconds(m_mission.AutoCompleteTimeLeft + 1.0);
			m_timeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
		}
	}
}
