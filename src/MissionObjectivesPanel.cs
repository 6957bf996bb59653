using UnityEngine;


public class MissionObjectivesPanel : MonoBehaviour {
	/// <summary>
	/// The header label.
	/// </summary>
	[SerializeField]  UILabel m_headerLabel;
	
	/// <summary>
	/// The objectives label.
	/// </summary>
	[SerializeField]  UILabel m_objectivesLabel;
	
	/// <summary>
	/// The reward label.
	/// </summary>
	[SerializeField]  UILabel m_rewardLabel;
	
	/// <summary>
	/// The ok button.
	/// </summary>
	[SerializeField]  UIButton m_okButton;
	
	[SerializeField] UILabel m_missionBriefLabel;
	
	/// <summary>
	/// Gets or sets the current mission.
	/// </summary>
	/// <value>The current mission.</value>
	AvailableMission m_currentMission = null;
	/// <summary>
	/// Setting the mission refreshes the labels at once; null leaves the previous text shown.
	/// </summary>
	public AvailableMission CurrentMission {
		get {
			return this.m_currentMission;
		}
		set {
			this.m_currentMission = value;
			this.UpdateDisplay();
		}
	}
	
	/// <summary>
	/// Occurs when on objectives panel removed.
	/// </summary>
	public static event MissionObjectivesPanelHandler OnObjectivesPanelRemoved;
	public delegate void MissionObjectivesPanelHandler();
	
	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake() {
		EventDelegate.Add (m_okButton.onClick, OnOkButtonClick);
	}
	
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		if(MissionTracker.Instance != null) {
			this.CurrentMission = MissionTracker.Instance.SelectedMission;
			if(this.CurrentMission != null) {
				// The brief string ID is built as the hotspot ID and the current mission data ID
				// in upper case, joined by "_" and ending in "_BRIEF".
				string briefName = this.CurrentMission.HotspotId.ToUpper() + "_" + MissionManager.Instance.CurrentMissionData.Id.ToUpper() + "_BRIEF";
				this.m_missionBriefLabel.text = Localization.Get(briefName);
			}
		}
	}
	
	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable() {
	
	}

	/// <summary>
	/// Raises the ok button click event.
	/// </summary>
	void OnOkButtonClick() {
		PanelManager.Instance.SwitchPanel(this.gameObject, "GameplayPanel");
		// The panel switch happens before gameplay starts, so the gameplay panel is active when
		// StartGameplay runs.
		GameplayManager.Instance.StartGameplay();
		SfxLibrary.Instance.OnUiConfirm();
		
		if(OnObjectivesPanelRemoved != null) {
			OnObjectivesPanelRemoved();
		}
	}

	/// <summary>
	/// Updates the display.
	/// </summary>
	void UpdateDisplay() {
		if(this.CurrentMission == null) {
			return;
		}
		
		this.m_headerLabel.text = CurrentMission.LocationName;
			
		HotspotData hotspotData = MissionTracker.Instance.GetHotspotDataById(CurrentMission.HotspotId);
		// This uses the same forced-index rule as StartMission, so the briefing shows the mission
		// that is actually played.
		MissionData missionData = MissionTracker.Instance.CurrentForcedMissionIndex >= 0 ? hotspotData.GetMissionDataForIndex(MissionTracker.Instance.CurrentForcedMissionIndex) : hotspotData.GetCurrentMissionDataForCharacter(GameState.CurrentHero);
		
		this.m_objectivesLabel.text = missionData.PrimaryObjective.Name;
		// The "n0" format adds group separators and no decimals, so 12500 shows as "+12,500" in an
		// English culture.
		this.m_rewardLabel.text = "+" + this.m_currentMission.BaseExperienceValue.ToString("n0");
	}
}
