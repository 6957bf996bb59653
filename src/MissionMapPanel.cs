using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionMapPanel : MonoBehaviour {
	/// <summary>
	/// Stores the current hotspots.
	/// </summary>
	private List<GameObject> m_hotspots;
	
	/// <summary>
	/// Stores the location points for the hotspots.
	/// </summary>
	private List<GameObject> m_hotspotLocationPoints;
	
	/// <summary>
	/// Gets the hotspots.
	/// </summary>
	/// <value>The hotspots.</value>
	public List<GameObject> Hotspots
	{
		get {
			return this.m_hotspots;
		}
	}
	
	/// <summary>
	/// The hero command button.
	/// </summary>
	public UIButton m_heroCommandButton;
	/// <summary>
	/// The hotspot prefab.
	/// </summary>
	[SerializeField]  GameObject m_hotspotPrefab;

	/// <summary>
	/// The world map.
	/// </summary>
	[SerializeField]  UIWidget m_worldMap;

	/// <summary>
	/// The mission confirm dialog.
	/// </summary>
	[SerializeField]  MissionConfirmDialog m_missionConfirmDialog;
	
	[SerializeField]  GameObject m_lockedSidebar;
	
	[SerializeField]  GameObject m_lockedHotspotSidebar;
	
	/// <summary>
	/// The recharge energy panel.
	/// </summary>
	[SerializeField]  RechargeEnergyPanel m_rechargeEnergyPanel;
	
	/// <summary>
	/// The center on child.
	/// </summary>
	[SerializeField] 	 UICenterOnChild m_centerOnChild;
	
	/// <summary>
	/// The page label.
	/// </summary>
	[SerializeField]  UILabel m_pageLabel;
	
	/// <summary>
	/// The current campaign.
	/// </summary>
	private HeroCampaign m_currentCampaign;
	
	/// <summary>
	/// The hero campaign pairs.
	/// </summary>
	[SerializeField]  HeroCampaignPair[] m_heroCampaignPairs;
	
	/// <summary>
	/// The dispatch hero panel.
	/// </summary>
	DispatchHeroPanel m_dispatchHeroPanel;
	
	/// <summary>
	/// The ngui scroll view page dots.
	/// </summary>
	[SerializeField] NGUIScrollViewPageDots m_nguiScrollViewPageDots;
	
	/// <summary>
	/// The hero reports panel.
	/// </summary>
	HeroReportsPanel m_heroReportsPanel;
	
	/// <summary>
	/// The campaign progress bar.
	/// </summary>
	[SerializeField] UIProgressBar m_campaignProgressBar;
	
	/// <summary>
	/// The page progress.
	/// </summary>
	List<float> m_pageProgress;
	
	/// <summary>
	/// The achievement button.
	/// </summary>
	[SerializeField] UIButton m_achievementButton;
	
	/// <summary>
	/// The settings button.
	/// </summary>
	[SerializeField] UIButton m_settingsButton;
	
	/// <summary>
	/// The check for completed objectives.
	/// </summary>
	private bool m_checkForCompletedObjectives = true;
	
	/// <summary>
	/// The area locked notification label.
	/// </summary>
	[SerializeField] UILabel m_areaLockedNotificationLabel;
	
	/// <summary>
	/// The boss positions.
	/// </summary>
	List<float> m_bossPositions;
	
	/// <summary>
	/// The boss progress start point.
	/// </summary>
	[SerializeField] Transform m_bossProgressStartPoint;
	
	/// <summary>
	/// The boss progress end point.
	/// </summary>
	[SerializeField] Transform m_bossProgressEndPoint;
	
	/// <summary>
	/// The boss progress indicator.
	/// </summary>
	[SerializeField] GameObject m_bossProgressIndicator;
	
	/// <summary>
	/// The index of the page.
	/// </summary>
	private int m_pageIndex;
	
	/// <summary>
	/// The instance.
	/// </summary>
	private static MissionMapPanel m_instance;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static MissionMapPanel Instance
	{
		get {
			return m_instance;
		}
	}

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	void Awake()
	{
		m_instance = this;
		
		if (m_heroCommandButton != null) {
			EventDelegate.Add (m_heroCommandButton.onClick, onHeroCommandButtonPressed);
		}
		
		if (m_achievementButton != null) {
			EventDelegate.Add (m_achievementButton.onClick, onAchievementsButtonPressed);
		}
		
		if (m_settingsButton != null) {
			EventDelegate.Add (m_settingsButton.onClick, onSettingsButtonPressed);
		}
		
	}
	
	/// <summary>
	/// Raises the start event.
	/// </summary>
	void Start()
	{
		// OnEnable already centres once, but runs before Start on the first activation; centring
		// again here repeats it once the scene's other Start methods have run.
		CenterMapOnFarthestUnlockedPage();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable() {
		// Fresh lists are created before any hotspot is spawned, so DestroyHotspots and
		// SelectRelevantHotspot never see a null list on re-enable.
		this.m_hotspots = new List<GameObject>();
		this.m_hotspotLocationPoints = null;
		
		GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
		MissionMapHotspot.OnMissionMapHotspotPressed += OnHotspotClick;
		
		// Every campaign under this panel is hidden first, and only the one paired with the
		// current hero is shown again below.
		HeroCampaign[] heroCampaigns = GetComponentsInChildren<HeroCampaign>();
		int numHeroCampaigns = heroCampaigns.Length;
		for(int i = 0; i < numHeroCampaigns; ++i) {
			HeroCampaign heroCampaign = heroCampaigns[i];
			heroCampaign.gameObject.SetActive(false);
		}
		
		int numHeroCampaignPairs = this.m_heroCampaignPairs.Length;
		for (int i = 0; i < numHeroCampaignPairs; i++) {
			HeroCampaignPair heroCampaignPair = this.m_heroCampaignPairs[i];
			if (heroCampaignPair.Hero == GameState.CurrentHero) {
				heroCampaignPair.Campaign.gameObject.SetActive(true);
				this.m_currentCampaign = heroCampaignPair.Campaign;
				// m_centerOnChild is replaced by the active campaign's own component, so the
				// serialized value only matters when no pair matches the current hero.
				this.m_centerOnChild = heroCampaignPair.Campaign.GetComponentInChildren<UICenterOnChild>();
				if (this.m_nguiScrollViewPageDots != null) {
					this.m_nguiScrollViewPageDots.CenterOnChild = this.m_centerOnChild;	
				}
				break;	
			}
		}
		
		if (this.m_missionConfirmDialog != null) {
			this.m_missionConfirmDialog.gameObject.SetActive(false);
		}
		
		if (this.m_lockedSidebar != null) {
			this.m_lockedSidebar.SetActive(false);
		}
		
		// Available missions must be up to date before RefreshHotspots asks MissionTracker for
		// each hotspot's mission.
		MissionTracker.Instance.UpdateAvailableMissions();
		this.RefreshHotspots();
	
		if (this.m_missionConfirmDialog != null) {
			this.m_missionConfirmDialog.OnAccept += this.OnMissionConfirmAccept;
			this.m_missionConfirmDialog.OnDispatch += this.OnMissionConfirmDispatch;
			this.m_missionConfirmDialog.OnClose += this.OnMissionConfirmClose;
		}
		
		
		// With no campaign paired to the current hero, m_centerOnChild keeps its serialized value,
		// and this throws if that is null.
		this.m_centerOnChild.onCenter += this.OnMapCentered;
				
		if (this.m_rechargeEnergyPanel != null) {
			m_rechargeEnergyPanel.OnClose += this.OnRechargeEnergyPanelClose;
			m_rechargeEnergyPanel.OnRecharge += this.OnRechargeEnergyPanelRecharge;	
		}
		
		List<AvailableMission> finishedAutoCompleteMissions = MissionTracker.Instance.GetFinishedAutoCompleteMissions();
		
		int numFinishedMissions = finishedAutoCompleteMissions.Count;
		if (numFinishedMissions > 0) {
			this.ShowHeroReportsPanel();
		}
	
		// Forced, because m_pageIndex may already equal the stored index from a previous enable
		// while the labels, locks and bars still need refreshing.
		this.UpdatePageInfo(m_pageIndex, true);
		
		// Centring must come after RefreshHotspots, because the farthest unlocked page is read
		// from m_pageProgress.
		CenterMapOnFarthestUnlockedPage();
		SelectRelevantHotspot();
	}
	
	/// <summary>
	/// The child index is clamped to the last page selector, so a campaign with more progress
	/// entries than selectors still centres on a real child instead of throwing.
	/// </summary>
	private void CenterMapOnFarthestUnlockedPage() {
		m_centerOnChild.CenterOn(this.m_centerOnChild.gameObject.transform.GetChild(Mathf.Min(this.m_centerOnChild.gameObject.transform.childCount - 1, GetFarthestUnlockedPage())));
	}
	
	/// <summary>
	/// A page counts as unlocked when it is the first page or the page before it is fully complete.
	/// The scan keeps the last such index, so progress [1.0, 0.5, 0.0] gives page 1, since page 2
	/// stays locked.
	/// </summary>
	private int GetFarthestUnlockedPage() {
		int pageIndex = 0;
		// m_pageProgress is filled by RegisterHotspotSpawnLocations; calling this before that has
		// run throws.
		int numPageProgress = m_pageProgress.Count;
		for (int i = 0; i < numPageProgress; ++i) {
			if (i == 0 || m_pageProgress[i - 1] >= 1.0f) {
				pageIndex = i;	
			}	
		}
		return pageIndex;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	void OnDisable() {
		// Unlike OnEnable, this does not check the dialog for null, so a panel without a confirm
		// dialog throws when disabled.
		this.m_missionConfirmDialog.OnAccept -= this.OnMissionConfirmAccept;
		this.m_missionConfirmDialog.OnDispatch -= this.OnMissionConfirmDispatch;
		this.m_missionConfirmDialog.OnClose -= this.OnMissionConfirmClose;
		
		this.m_centerOnChild.onCenter -= this.OnMapCentered;
		
		if (this.m_rechargeEnergyPanel != null) {
			m_rechargeEnergyPanel.OnClose -= this.OnRechargeEnergyPanelClose;
			m_rechargeEnergyPanel.OnRecharge -= this.OnRechargeEnergyPanelRecharge;	
		}
		
		GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;
		MissionMapHotspot.OnMissionMapHotspotPressed -= OnHotspotClick;

		// Hotspots are children of the campaign object, not of this panel, so they are destroyed
		// explicitly here.
		this.DestroyHotspots();	
	}

	/// <summary>
	/// Raises the map centered event.
	/// </summary>
	/// <param name="centeredObject">Centered object.</param>
	void OnMapCentered(GameObject centeredObject) {
		int numPageSelectors = this.m_centerOnChild.gameObject.transform.childCount;
		for (int i = 0; i < numPageSelectors; i++) {
			// The loop does not stop at the first match, but each child is a distinct object, so
			// at most one page is updated per centring.
			if (this.m_centerOnChild.gameObject.transform.GetChild(i).gameObject == centeredObject) {
				int index = i;
				this.UpdatePageInfo(index);
				SfxLibrary.Instance.OnUiConfirm();
			}
		}
	}

	/// <summary>
	/// Updates the page info.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="forceUpdate">If set to <c>true</c> force update.</param>
	void UpdatePageInfo(int index, bool forceUpdate = false) {
		// Centring on the same page again does nothing unless forced, which also avoids replaying
		// the confirm sound logic for repeated callbacks.
		if (!forceUpdate && this.m_pageIndex == index) return;
		
		this.m_pageIndex = index;
		
		this.m_pageLabel.text = Localization.Get(this.m_currentCampaign.PageLabelStringIds[index]);
		
		// A page is locked unless all pages are unlocked or the previous page is 100% complete;
		// page 0 is never locked. This must match the rule in RegisterHotspotSpawnLocations and
		// GetFarthestUnlockedPage.
		bool isLocked = !GameState.Instance.AllPagesUnlocked && (index != 0 && this.m_pageProgress[index - 1] < 1.0f);
 		if (m_missionConfirmDialog != null) {
	 		this.m_missionConfirmDialog.gameObject.SetActive(!isLocked);
		}
		
		if (this.m_lockedSidebar != null) {
			this.m_lockedSidebar.SetActive(isLocked);
		}
		
		if (isLocked) {
			// Unlike the other sidebars this one has no null check and must be assigned.
			this.m_lockedHotspotSidebar.SetActive(false);
		} else {
			SelectRelevantHotspot();	
		}
		
		this.m_campaignProgressBar.value = this.m_pageProgress[index];
		
		if (m_bossProgressIndicator != null) {
			float xMin = m_bossProgressStartPoint.localPosition.x;
			float xMax = m_bossProgressEndPoint.localPosition.x;
			// The boss position is a 0..1 fraction between the start and end points. With xMin
			// -200, xMax 200 and fraction 0.25, the indicator sits at x = -100.
			float progressPosition = xMin + (xMax - xMin) * this.m_bossPositions[index];
			Vector3 newPosition = this.m_bossProgressIndicator.transform.localPosition;
			newPosition.x = progressPosition;
			this.m_bossProgressIndicator.transform.localPosition = newPosition;	
		}
		
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		// Polling is paused while the reports panel is open, so the panel is not added again every
		// frame.
		if (this.m_checkForCompletedObjectives) {
			List<AvailableMission> finishedAutoCompleteMissions = MissionTracker.Instance.GetFinishedAutoCompleteMissions();
			int numFinishedMissions = finishedAutoCompleteMissions.Count;
			if (numFinishedMissions > 0) {
				Debug.Log ("Found " + numFinishedMissions + " auto-complete missions finished.");
				this.ShowHeroReportsPanel();
			}
		}
	
		// Escape acts as the back button only when no transition is running and no modal panel is
		// covering the map.
		if (Input.GetKeyDown(KeyCode.Escape) &&
			TransitionPanel.Instance.State == TransitionPanel.TransitionState.None &&
			m_heroCommandButton.isEnabled &&
			!(PanelManager.Instance.GetPanel("RechargeEnergyPanel").activeInHierarchy) &&
			!(PanelManager.Instance.GetPanel("StorePopupPanel").activeInHierarchy) &&
			!(PanelManager.Instance.GetPanel("OptionsPanel").activeInHierarchy)) {
			this.onHeroCommandButtonPressed();
		}

	}
	
	/// <summary>
	/// Refreshs the hotspots.
	/// </summary>
	void RefreshHotspots() {
		// Destroying first keeps the list from holding duplicates, since SpawnHotspots only
		// appends.
		this.DestroyHotspots();
		
		this.RegisterHotspotSpawnLocations();
		this.SpawnHotspots();
	}
	
	/// <summary>
	/// Shows the hero reports panel.
	/// </summary>
	private void ShowHeroReportsPanel() {
		// Finished dispatches are rolled first, so each report shows its result.
		MissionTracker.Instance.UpdateAvailableMissions();
		GameObject heroReportsGameObject = PanelManager.Instance.AddPanel("HeroReportsPanel");
		this.m_heroReportsPanel = heroReportsGameObject.GetComponent<HeroReportsPanel>();
		this.m_heroReportsPanel.OnClose += this.OnHeroReportsPanelClose;
		this.m_checkForCompletedObjectives = false;
		
		List<AvailableMission> finishedAutoCompleteMissions = MissionTracker.Instance.GetFinishedAutoCompleteMissions();
		int numFinishedMissions = finishedAutoCompleteMissions.Count;
		for (int i = 0; i < numFinishedMissions; i++) {
			AvailableMission availableMission = finishedAutoCompleteMissions[i];
			this.m_heroReportsPanel.AddHeroReportEntryForMission(availableMission);
		}
	}
	
	/// <summary>
	/// Raises the hero reports panel close event.
	/// </summary>
	/// <param name="heroReportsPanel">Hero reports panel.</param>
	private void OnHeroReportsPanelClose(HeroReportsPanel heroReportsPanel) {
		heroReportsPanel.OnClose -= this.OnHeroReportsPanelClose;
		MissionTracker.Instance.ProcessFinishedMissions();
		Debug.Log("Finished Missions Processed");
		this.m_checkForCompletedObjectives = true;
		this.HideHeroReportsPanel();
		this.RefreshHotspots();
	}
	
	/// <summary>
	/// Hides the hero reports panel.
	/// </summary>
	private void HideHeroReportsPanel() {
		PanelManager.Instance.RemovePanel("HeroReportsPanel");	
	}
	
	/// <summary>
	/// Raises the mission confirm accept event.
	/// </summary>
	/// <param name="missionConfirmDialog">Mission confirm dialog.</param>
	private void OnMissionConfirmAccept(MissionConfirmDialog missionConfirmDialog) {
		if (MissionTracker.MissionsCostEnergy && GameStateUpdater.Instance.Energy < missionConfirmDialog.CurrentMission.HotspotData.EnergyCost) {
			OnInsufficientEnergy();
			return;
		}
		StartMission(missionConfirmDialog.CurrentMission);	
	}
	
	/// <summary>
	/// Raises the mission confirm dispatch event.
	/// </summary>
	/// <param name="missionConfirmDialog">Mission confirm dialog.</param>
	private void OnMissionConfirmDispatch(MissionConfirmDialog missionConfirmDialog) {
		ShowDispatchHeroPanel(missionConfirmDialog.CurrentMission);
	}
	
	/// <summary>
	/// Raises the mission confirm close event.
	/// </summary>
	/// <param name="missionConfirmDialog">Mission confirm dialog.</param>
	private void OnMissionConfirmClose(MissionConfirmDialog missionConfirmDialog) {
	}
	
	/// <summary>
	/// Registers the hotspot spawn locations.
	/// </summary>
	private void RegisterHotspotSpawnLocations() {
		this.m_hotspotLocationPoints = new List<GameObject>();
		this.m_pageProgress = new List<float>();
		this.m_bossPositions = new List<float>();
		int totalHotspotsComplete = 0, totalHotspots = 0;
		
		// Pages are processed in order because each page's lock depends on the progress already
		// recorded for the page before it.
		for (int i = 0; i < this.m_currentCampaign.NumPages; i++) {
			int numHotspotsComplete = 0;
			int numHotpots = 0;
			
			GameObject page = this.m_currentCampaign.Pages[i];
			if (page == null) {
				Debug.LogWarning("Gameobject for Page Index " + i + " not found.");
				// Stopping here leaves m_pageProgress shorter than NumPages, so later pages have
				// no progress entry and indexing them in UpdatePageInfo throws.
				break;
			}
	
			HotspotLocationPoint[] hotspotLocationPoints = page.GetComponentsInChildren<HotspotLocationPoint>();
			int numHotspotLocationPoints = hotspotLocationPoints.Length;
			for (int index = 0; index < numHotspotLocationPoints; ++index) {
				
				HotspotLocationPoint hotspotLocationPoint = hotspotLocationPoints[index];

				if (hotspotLocationPoint.gameObject.renderer) {
					// Location points are only markers, so their renderers are hidden.
					hotspotLocationPoint.gameObject.renderer.enabled = false;
				}
				
				// Locked pages still hide their markers and set MissionMapPage.Locked, but
				// contribute no hotspots, so their progress is recorded as 0.
				bool isLocked = !GameState.Instance.AllPagesUnlocked && (i != 0 && this.m_pageProgress[i - 1] < 1.0f);
				MissionMapPage missionMapPage = page.GetComponent<MissionMapPage>();
				if (missionMapPage != null) {
					missionMapPage.Locked = isLocked;	
				}
				
				if (isLocked) {
					continue;	
				}
				
				this.m_hotspotLocationPoints.Add(hotspotLocationPoint.gameObject);
				
				HotspotData hotspotData = MissionTracker.Instance.GetHotspotDataById(hotspotLocationPoint.Id);
				if (hotspotData == null) {
					Debug.LogWarning("HOTSPOTDATA FOR " + hotspotLocationPoint.Id + " NOT FOUND");
				} else {
					++numHotpots;
					
					if (MissionTracker.Instance.GetHeroStoryProgress(GameState.CurrentHero).GetHotspotProgressById(hotspotData.Id).NumCompletions > 0) {
						++numHotspotsComplete;	
					}
				}
			}
			
			// A page with no known hotspot data counts as 0% complete, not as a divide by zero.
			// For example, 3 of 4 complete gives 0.75.
			this.m_pageProgress.Add(numHotpots == 0 ? 0.0f : (float)numHotspotsComplete / (float)numHotpots);
			totalHotspotsComplete += numHotspotsComplete;
			totalHotspots += numHotspotLocationPoints;
		} 
		
		// Progress over all the pages, locked ones included, is reported and saved once.
		LiteVersionManager.Instance.SetCharacterProgress(GameState.CurrentHero, totalHotspotsComplete, totalHotspots);
		GameState.Save();
	}
	
	/// <summary>
	/// Spawns the hotspots.
	/// </summary>
	private void SpawnHotspots() {
		int numHotspotLocationPoints = this.m_hotspotLocationPoints.Count;
		for(int i = 0; i < numHotspotLocationPoints; ++i) {
			HotspotLocationPoint hotspotLocationPoint = this.m_hotspotLocationPoints[i].GetComponent<HotspotLocationPoint>();
			
			// Requirements are skipped entirely when all pages are unlocked.
			if (!GameState.Instance.AllPagesUnlocked && !hotspotLocationPoint.MetRequirements()) {
				continue;
			}
			
			AvailableMission availableMission = null;
			
			if(hotspotLocationPoint.ForceMissionIndex >= 0) {
				availableMission = MissionTracker.Instance.GetMissionByIndex(hotspotLocationPoint.Id, hotspotLocationPoint.ForceMissionIndex);
				// This dereferences the mission before the null check below, so a bad forced index
				// throws here instead of logging.
				Debug.Log (availableMission.PrimaryObjective.Name);
			} else {
				availableMission = MissionTracker.Instance.GetAvailableMissionByHotspotId(hotspotLocationPoint.Id);	
			}
			
			if (availableMission == null) {
				Debug.LogError("No AvailableMission generated for HotspotLocationPoint with ID of '" + hotspotLocationPoint.Id + "'.  Possibly referencing wrong ID.");
			} else {
				SpawnHotspotForMission(availableMission, hotspotLocationPoint.transform.position.x, hotspotLocationPoint.transform.position.y);
			}
		}	
	}
	
	/// <summary>
	/// Selects the relevant hotspot.
	/// </summary>
	void SelectRelevantHotspot() {
		MissionMapHotspot hotspotToPress = null;
		MissionMapHotspot fallbackHotspot = null;
		
		int numHotspots = this.m_hotspots.Count;
		for (int i = 0; i < numHotspots; i++) {
			GameObject hotspot = this.m_hotspots[i];
			MissionMapHotspot mapHotspot = hotspot.GetComponent<MissionMapHotspot>();
			// The last eligible story hotspot wins, and a non-story hotspot is used only when
			// there is none; danger-zone and guest hotspots are never auto-selected.
			if (mapHotspot.Mission.MissionDataForCharacter.IsStoryMission &&
				mapHotspot.Mission.MissionDataForCharacter.IsHeroEligibleForMission(GameState.CurrentHero)) {
				hotspotToPress = mapHotspot;
			} else if (!mapHotspot.Mission.MissionDataForCharacter.IsStoryMission && 
						mapHotspot.Mission.HotspotType != HotspotType.DangerZoneHotspot &&
						mapHotspot.Mission.HotspotType != HotspotType.StanGuestHotspot) {
				fallbackHotspot = mapHotspot;	
			}
		}
		
		if (hotspotToPress != null) {
			hotspotToPress.OnButtonPressed();
		} else if (fallbackHotspot != null) {
			fallbackHotspot.OnButtonPressed();	
		}
	}

	/// <summary>
	/// Spawns the hotspot for mission.
	/// </summary>
	/// <param name="availableMission">Available mission.</param>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	private void SpawnHotspotForMission(AvailableMission availableMission, float x, float y) {
		if(availableMission == null) {
			Debug.LogError("AvailableMission is null.");
			return;
		}
		
		GameObject hotspot = NGUITools.AddChild(this.m_currentCampaign.gameObject, this.m_hotspotPrefab);
		this.m_hotspots.Add(hotspot);
		// World position is set after parenting so the hotspot lands on the marker whatever the
		// campaign's transform is.
		hotspot.transform.position = new Vector3(x, y, 0.0f);
		
		MissionMapHotspot missionMapHotspot = hotspot.GetComponent<MissionMapHotspot>();
		missionMapHotspot.Mission = availableMission;
		
		EventDelegate onClickButtonSound = new EventDelegate(SfxLibrary.Instance, "OnUiConfirm");
		missionMapHotspot.Button.onClick.Add(onClickButtonSound);
		
		int numCompletions = MissionTracker.Instance.GetHeroStoryProgress(GameState.CurrentHero).GetHotspotProgressById(availableMission.HotspotId).NumCompletions;
		if (numCompletions == 0) {
			// Hotspots never completed pop in from zero scale after a 0.35 s delay, with the
			// unlock sound, so every refresh replays this for each unfinished hotspot.
			hotspot.transform.localScale = Vector3.zero;
			Go.to(hotspot.transform, 0.35f, new GoTweenConfig().scale(1.0f, false).setEaseType(GoEaseType.BackOut).setDelay(0.35f));
			SfxLibrary.Instance.OnUiUnlockLevel();
		}
	}

	/// <summary>
	/// Destroies the hotspots.
	/// </summary>
	public void DestroyHotspots() {
		int numHotspots = this.m_hotspots.Count;
		for (int i = 0; i < numHotspots; ++i) {
			GameObject hotspot = this.m_hotspots[i];
			UnityEngine.Object.Destroy (hotspot);
		}
		
		this.m_hotspots = new List<GameObject>();
		this.m_hotspotLocationPoints = null;	
	}

	/// <summary>
	/// Shows the dispatch hero panel.
	/// </summary>
	/// <param name="mission">Mission.</param>
	public void ShowDispatchHeroPanel(AvailableMission mission) {
		this.m_dispatchHeroPanel = PanelManager.Instance.AddPanel("DispatchHeroPanel").GetComponent<DispatchHeroPanel>();
		this.m_dispatchHeroPanel.SelectedMission = mission;
		this.m_dispatchHeroPanel.OnDispatchHero += this.OnDispatchHero;	
		this.m_dispatchHeroPanel.OnClose += OnDispatchHeroPanelClose;
	}

	/// <summary>
	/// Hides the dispatch hero panel.
	/// </summary>
	public void HideDispatchHeroPanel() {
		PanelManager.Instance.RemovePanel("DispatchHeroPanel");
	}
	
	/// <summary>
	/// Raises the dispatch hero event.
	/// </summary>
	/// <param name="dispatchHeroPanel">Dispatch hero panel.</param>
	/// <param name="character">Character.</param>
	public void OnDispatchHero(DispatchHeroPanel dispatchHeroPanel, CharacterManager.Characters character) {
		Debug.Log("Dispatching: " + character.ToString());
		// The panel is unsubscribed before it is removed, so a repeated dispatch event does not
		// start the mission twice.
		this.m_dispatchHeroPanel.OnDispatchHero -= this.OnDispatchHero;
		this.StartAutoCompleteMission(dispatchHeroPanel.SelectedMission, character);
		this.HideDispatchHeroPanel();
	}
	
	/// <summary>
	/// Raises the dispatch hero panel close event.
	/// </summary>
	private void OnDispatchHeroPanelClose() {
		this.HideDispatchHeroPanel();
	}

	/// <summary>
	/// Shows the mission confirm.
	/// </summary>
	/// <param name="mission">Mission.</param>
	/// <param name="hotspotPosition">Hotspot position.</param>
	public void ShowMissionConfirm(AvailableMission mission, Vector3 hotspotPosition) {
		if (this.m_lockedSidebar != null) {
			this.m_lockedSidebar.SetActive(false);
		}

		if (this.m_missionConfirmDialog != null) {
			this.m_missionConfirmDialog.CurrentMission = mission;
			this.m_missionConfirmDialog.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Hides the mission confirm.
	/// </summary>
	public void HideMissionConfirm() {
		this.m_missionConfirmDialog.gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises the hotspot window mission start event.
	/// </summary>
	/// <param name="hotspotData">Hotspot data.</param>
	/// <param name="missionData">Mission data.</param>
	public void OnHotspotWindowMissionStart(HotspotData hotspotData, MissionData missionData) {
		// A weight of 1.0 builds a one-off mission for this hotspot; ForcedMission must be set
		// before StartMission so the chosen mission data is used.
		AvailableMission availableMission = new AvailableMission(hotspotData.Id, hotspotData.Location, 1.0);
		GameState.ForcedMission = missionData;
		this.StartMission(availableMission);
	}

	/// <summary>
	/// Starts the mission.
	/// </summary>
	/// <param name="mission">Mission.</param>
	public void StartMission(AvailableMission mission) {
		MissionTracker.Instance.SelectedMission = mission;
		// Energy is spent and saved before loading, so backing out of the load does not refund it.
		GameStateUpdater.Instance.Energy -= mission.HotspotData.EnergyCost;
		GameState.Save();
		
		// A forced index overrides the hero's current mission on this hotspot; negative means
		// none.
		int currentMissionIndex = mission.ForcedMissionIndex >= 0 ? mission.ForcedMissionIndex : mission.HotspotData.GetCurrentMissionIndex(GameState.CurrentHero);
		MissionData missionData = mission.HotspotData.MissionData[currentMissionIndex];
		
		MissionTracker.Instance.CurrentForcedMissionIndex = mission.ForcedMissionIndex;
		
		string currentMissionStartCutscene = missionData.StartCutscene;
				
		// Without a start cutscene the level loads straight after the transition; otherwise
		// loading is deferred until the cutscene ends.
		if (currentMissionStartCutscene == "" || currentMissionStartCutscene == null) {
			
			TransitionPanel.Instance.Enter(() => {
				PanelManager.Instance.AddPanel("LoadingPanel");
				PanelManager.Instance.AddPanel("GameplayPanel");
			},
			() => {
				LoadManager.Instance.LoadLevelAsync(MissionTracker.Instance.SelectedMission.MapId);
			}, 2.0f);
		}
		else {
			string heroName = GameState.CurrentHero.ToString();
			CutscenePanel.PlayCutscene(currentMissionStartCutscene, heroName, OnHeroIntroCutsceneComplete, true, true);
			
		}
	}
	/// <summary>
	/// When the hero intro cutscene is complete.
	/// </summary>
	private void OnHeroIntroCutsceneComplete()
	{
		PanelManager.Instance.AddPanel("LoadingPanel");
		TransitionPanel.OnTransitionExited += StartLoad;
		// Re-subscribed because OnGameplayManagerReady removes itself after each use.
		GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
	}
	
	private void StartLoad()
	{
		TransitionPanel.OnTransitionExited -= StartLoad;
		PanelManager.Instance.AddPanel("GameplayPanel");
		LoadManager.Instance.LoadLevelAsync(MissionTracker.Instance.SelectedMission.MapId);
	}

	/// <summary>
	/// Starts the auto complete mission.
	/// </summary>
	/// <param name="mission">Mission.</param>
	/// <param name="character">Character.</param>
	public void StartAutoCompleteMission(AvailableMission mission, CharacterManager.Characters character) {
		mission.StartAutoCompleting(character);
		this.HideMissionConfirm();
		
		this.RefreshHotspots();
		GameState.Save();
	}
	
	/// <summary>
	/// Raises the insufficient energy event.
	/// </summary>
	private void OnInsufficientEnergy() {
		PanelManager.Instance.AddPanel(this.m_rechargeEnergyPanel.gameObject);
	}
	
	/// <summary>
	/// Dismisses the recharge energy panel.
	/// </summary>
	private void DismissRechargeEnergyPanel() {
		PanelManager.Instance.RemovePanel(this.m_rechargeEnergyPanel.gameObject);
	}
	
	/// <summary>
	/// Raises the recharge energy panel close event.
	/// </summary>
	private void OnRechargeEnergyPanelClose() {
		this.DismissRechargeEnergyPanel();
	}

	/// <summary>
	/// Raises the recharge energy panel recharge event.
	/// </summary>
	private void OnRechargeEnergyPanelRecharge() {
		// One gem is spent and energy is filled to the maximum; this does not check the gem
		// balance itself.
		GemTracker.Instance.Gems--;
		GameStateUpdater.Instance.Energy = GameStateUpdater.MaxEnergy;
		
		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("Hero", GameState.CurrentHero.ToString());
		args.Add("HotspotsUnlocked", this.m_hotspots.Count.ToString());
		args.Add("MapPagesUnlocked", MissionTracker.Instance.GetHeroStoryProgress(GameState.CurrentHero).NumPagesUnlocked.ToString());
		F84Flurry.LogEventWithParameters("OnEnergyRecharged", args, false);
		
		this.DismissRechargeEnergyPanel();
	}

	/// <summary>
	/// Ons the hero command button pressed.
	/// </summary>
	private void onHeroCommandButtonPressed() {
		if(PanelManager.Instance.GetPanel ("LoadingPanel").activeSelf || PanelManager.Instance.GetPanel ("TransitionPanel").activeSelf) { return; }
		PanelManager.Instance.SwitchPanel(this.gameObject, "InitialHeroSelectPanel");
		SfxLibrary.Instance.OnUiBack();
	}
	
	/// <summary>
	/// Ons the achievements button pressed.
	/// </summary>
	private void onAchievementsButtonPressed() {
		if (PanelManager.Instance.GetPanel ("LoadingPanel").activeSelf || PanelManager.Instance.GetPanel ("TransitionPanel").activeSelf) { return; }
		PanelManager.Instance.RemovePanel(this.gameObject.name);
		AchievementsPanel.Display(this.gameObject.name);
	}
	
	/// <summary>
	/// Ons the settings button pressed.
	/// </summary>
	private void onSettingsButtonPressed() {
		PanelManager.Instance.AddPanel("OptionsPanel");
	}
	
	/// <summary>
	/// Raises the hotspot click event.
	/// </summary>
	/// <param name="missionMapHotspot">Mission map hotspot.</param>
	private void OnHotspotClick(MissionMapHotspot missionMapHotspot) {
		// Clearing the forced mission makes a normal hotspot click use the hotspot's own mission
		// data.
		GameState.ForcedMission = null;
		// The null check is on m_lockedSidebar, but m_lockedHotspotSidebar is the one used.
		if (this.m_lockedSidebar != null) {
			this.m_lockedHotspotSidebar.SetActive(false);
		}
		this.ShowMissionConfirm(missionMapHotspot.Mission, missionMapHotspot.transform.position);
	}
	
	/// <summary>
	/// Ons the gameplay manager ready.
	/// </summary>
	/// <param name="manager">Manager.</param>
	private void OnGameplayManagerReady(GameplayManager manager) {
		GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;
		TransitionPanel.Instance.Enter (() => {
		    // The map and loading panels are removed only once gameplay is ready, inside the
		    // transition so the swap is hidden.
		    PanelManager.Instance.RemovePanel(this.gameObject);
			PanelManager.Instance.RemovePanel("LoadingPanel");
		}, null, 0.0f);
	}
}
