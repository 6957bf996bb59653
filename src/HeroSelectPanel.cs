/*
 * Runs the hero selection screen, rebuilding its icon grid each time it is enabled: one icon per
 * listed hero, followed by a fixed number of mystery placeholders, all destroyed again on disable.
 * Selecting an icon fills in the stats, art and cutscene buttons and, if that hero is recruited,
 * makes it the current hero; Play or Buy then act on the last selected icon. When no starting hero
 * is recruited the screen runs in first-launch mode, hiding navigation and cutscenes, and Play
 * then plays the hero's intro and loads its first mission scene. Static helpers open the panel
 * through PanelManager and preselect or decorate it.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSelectPanel : MonoBehaviour 
{
	public delegate void HeroRecruitHandler();
	public static event HeroRecruitHandler HeroRecruitEvent;

	private const int HeroCost = 50; // in gems

	#region Fields

	/// <summary>
	/// Number of placeholder icons appended after the listed heroes; 3 unless set in the inspector.
	/// </summary>
	[SerializeField] private int m_numMysteryHeroes = 3;
	[SerializeField] private List<CharacterManager.Characters> m_listedHeroes;
	[SerializeField] private List<CharacterManager.Characters> m_startingHeroes;
	[SerializeField] private GameObject m_heroGridIconPrefab;
	[SerializeField] private GameObject m_mysteryGridIconPrefab;
	[SerializeField] private UIGrid m_heroIconGrid;
	[SerializeField] private GameObject m_heroInfoContainer;
	[SerializeField] private UILabel m_heroNameLabel;
	[SerializeField] private UILabel m_heroAttackStatLabel;
	[SerializeField] private UILabel m_heroHealthStatLabel;
	[SerializeField] private UILabel m_heroCritStatLabel;
	[SerializeField] private UILabel m_heroDefenseStatLabel;
	[SerializeField] private UILabel m_heroBattleStyleLabel;
	[SerializeField] private UILabel m_heroTradeLabel;
	[SerializeField] private UILabel m_heroOriginLabel;
	[SerializeField] private UILabel m_archEnemyLabel;
	[SerializeField] private UIButton[] m_cutsceneButtons;
	[SerializeField] private UIButton m_playButton;
	[SerializeField] private UIButton m_buyButton;
	[SerializeField] private UILabel m_buyButtonCostLabel;
	[SerializeField] private UIButton m_backButton;
	[SerializeField] private UIButton m_achievementsButton;
	[SerializeField] private UIButton m_settingsButton;
	[SerializeField] private HeroTextureSwapper m_heroTextureSwapper;
	[SerializeField] private HeroTextureSwapper m_heroCompleteTextureSwapper;
	[SerializeField] private List<HeroWidgetColorModifier> m_colorModifiers;
	[SerializeField] private HeroTextureSwapper m_villianTextureSwapper;
	[SerializeField] private HeroTextureSwapper m_villianDefeatedTextureSwapper;
	[SerializeField] private HeroTransformScaler m_villianTransformScaler;
	[SerializeField] private HeroTransformScaler m_villianDefeatedTransformScaler;
	[SerializeField] private GameObject m_villianDefeatedStamp;
	[SerializeField] private HeroGameObjectEnabler m_heroGameObjectEnabler;
	[SerializeField] private GameObject m_campaignCompleteContainer;
	[SerializeField] private GameObject m_3dUi;
	[SerializeField] private UITexture m_3dCharacterTexture;

	private bool m_keep3dUiEnabled = false;
	/// <summary>
	/// True while no starting hero is recruited; computed on each enable.
	/// </summary>
	private bool m_firstLaunch;
	private bool m_selectedHeroAlreadyRecruited;
	/// <summary>
	/// The last icon selected; Play, Buy, recruitment confirmation and the cutscene buttons all
	/// read their hero from it.
	/// </summary>
	private HeroSelectGridIcon m_gridIcon;
	/// <summary>
	/// Both strings are filled in by OnHeroIntroCutsceneComplete and read later by DelayLoad.
	/// </summary>
	private string hotspotName = string.Empty;
	private string sceneName = string.Empty;

	#endregion

	#region Properties

	public UIGrid HeroIconGrid
	{
		get { return m_heroIconGrid; }
	}

	public GameObject CampaignCompleteContainer
	{
		get { return m_campaignCompleteContainer; } 
	}

	#endregion

	#region Static Methods

	public static void DisplayCampaignComplete()
	{
		GameObject panelGo = PanelManager.Instance.AddPanel( "HeroSelectPanel" );
		HeroSelectPanel heroSelectPanel = panelGo.GetComponent<HeroSelectPanel>();
		// Set after AddPanel because OnEnable deactivates this container; if adding enables the
		// panel, that reset has already run.
		heroSelectPanel.CampaignCompleteContainer.SetActive( true );
		GemTracker.Instance.updateGemCount(5, true, 1.5f);

		// Log which hero campaign was completed
		Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
		flurryParameters.Add("Hero", GameState.CurrentHero.ToString());
		
		// Logs an analytics event naming the hero whose campaign was completed.
		F84Flurry.LogEventWithParameters( "OnHeroCampaignComplete", flurryParameters, false );
	}

	public static void DisplayForHero( CharacterManager.Characters hero )
	{
		GameObject panelGo = PanelManager.Instance.AddPanel( "HeroSelectPanel" );
		HeroSelectPanel heroSelectPanel = panelGo.GetComponent<HeroSelectPanel>();

		// Searches the icons built in OnEnable and selects the first one for the hero; if none
		// matches, nothing is selected.
		HeroSelectGridIcon[] gridIcons = heroSelectPanel.HeroIconGrid.gameObject.GetComponentsInChildren<HeroSelectGridIcon>();
		for ( int i = 0, count = gridIcons.Length; i < count; ++i )
		{
			if ( gridIcons[i].Character == hero )
			{
				gridIcons[i].Selected = true;
				break;
			}
		}
	}

	#endregion
	
	#region Life Cycle

	void Awake() 
	{
		EventDelegate.Add(m_playButton.onClick, OnPlayButtonPressed );
		EventDelegate.Add(m_buyButton.onClick, OnBuyButtonPressed );
		EventDelegate.Add(m_backButton.onClick, OnBackButtonPressed );
		EventDelegate.Add(m_achievementsButton.onClick, OnAchievementsButtonPressed );
		EventDelegate.Add(m_settingsButton.onClick, OnSettingsButtonPressed );
		
		for( int i = 0, count = m_cutsceneButtons.Length; i < count; ++i )
		{
			// A C# for loop shares one variable across iterations, so capturing i directly would
			// hand every button the loop's final value.
			int index = i; // store index value inside scope for use in anymous function below
			EventDelegate.Add( m_cutsceneButtons[ i ].onClick, ( ) => { OnCutsceneButtonPressed( index ); } );
		}
	}

	void Start() {
		m_3dCharacterTexture.mainTexture = GameState.MenuCharacterRenderTexture;
	}

	void OnEnable()
	{
		m_keep3dUiEnabled = false;
		
		HeroSelectGridIcon.OnGridIconSelected += OnGridIconSelected;
		ConfirmHeroRecruitmentPanel.OnConfirmRecruitment += OnHeroRecruitmentConfirmed;

		// Must be computed before the grid is built, since AddCharacterToGrid reads it to decide
		// which icon starts selected.
		m_firstLaunch = !HasUnlockedStartingCharacter();
		
		for( int i = 0, count = m_listedHeroes.Count; i < count; ++i )
		{
			AddCharacterToGrid( m_listedHeroes[ i ] );
		}
		
		AddMysteryCharactersToGrid(m_numMysteryHeroes);
		
		m_heroIconGrid.Reposition();

		// In first-launch mode back, achievements and settings are hidden so the player has to
		// pick a hero.
		m_backButton.gameObject.SetActive( !m_firstLaunch );
		m_achievementsButton.gameObject.SetActive( !m_firstLaunch );
		m_settingsButton.gameObject.SetActive( !m_firstLaunch );

		m_campaignCompleteContainer.gameObject.SetActive( false );

		if ( m_firstLaunch )
		{
			for( int i = 0, count = m_cutsceneButtons.Length; i < count; ++i )
			{
				m_cutsceneButtons[i].isEnabled = false;
			}
		}
		else
		{
			UpdateCutsceneButtonsForCharacter( GameState.CurrentHero );
		}

		m_3dUi.SetActive(true);
	}


	void OnDisable()
	{
		HeroSelectGridIcon.OnGridIconSelected -= OnGridIconSelected;
		ConfirmHeroRecruitmentPanel.OnConfirmRecruitment -= OnHeroRecruitmentConfirmed;
		
		// Destroy is deferred until the end of the frame, so each child is reparented first;
		// otherwise childCount would never drop and the loop would not end.
		while (m_heroIconGrid.transform.childCount > 0)
        {
			Transform child = m_heroIconGrid.transform.GetChild(0);
			child.parent = m_heroIconGrid.transform.parent;
            GameObject.Destroy(child.gameObject);
        }
		
		m_heroIconGrid.Reposition();

		// Resets the view to the current hero, since browsing a locked hero may have left another
		// one displayed.
		m_heroGameObjectEnabler.SetHero(GameState.CurrentHero);

		// Kept on when going back to HeroCommandPanel, which shows the same 3D view.
		if ( !m_keep3dUiEnabled )
			m_3dUi.SetActive(false);
	}

	#endregion

	public bool HasUnlockedStartingCharacter()
	{
		// An empty starting list returns false, which puts the screen in first-launch mode.
		for( int i = 0, count = m_startingHeroes.Count; i < count; ++i )
		{
			CharacterDefinition cd = CharacterManager.GetCharacterDefinition( m_startingHeroes[ i ] );
			if ( cd.IsRecruited )
				return true;
		}
		return false;
	}
	
	#region Buttons

	private void OnGridIconSelected( HeroSelectGridIcon gridIcon )
	{
		m_gridIcon = gridIcon;

		UpdateViewedHero( gridIcon.Character );
		// Locked icons offer Buy and unlocked ones offer Play; exactly one of the two is shown.
		m_playButton.gameObject.SetActive( !gridIcon.Locked );
		m_buyButton.gameObject.SetActive( gridIcon.Locked );
		m_buyButtonCostLabel.text = HeroCost.ToString();

		SfxLibrary.Instance.OnUiConfirm();
	}

	private void UpdateCutsceneButtonsForCharacter( CharacterManager.Characters character )
	{
		CharacterDefinition cd = CharacterManager.GetCharacterDefinition( character );
		int numPagesUnlocked = MissionTracker.Instance.GetHeroStoryProgress( character ).NumPagesUnlocked;
		for( int i = 0, count = m_cutsceneButtons.Length; i < count; ++i )
		{
			// Button i is enabled when more than i videos have been played; with 2 played, buttons
			// 0 and 1 work and the rest stay disabled.
			m_cutsceneButtons[i].isEnabled = cd.VideosPlayed.Count > i;
		}
	}

	private void AddCharacterToGrid( CharacterManager.Characters character )
	{
		GameObject heroGridIconGameObject = (GameObject)Instantiate( m_heroGridIconPrefab, Vector3.zero, Quaternion.identity );
		heroGridIconGameObject.transform.parent = m_heroIconGrid.transform;
		// Scale is reset after reparenting because setting the parent keeps the world scale.
		heroGridIconGameObject.transform.localScale = Vector3.one;
		
		HeroSelectGridIcon heroGridIcon = heroGridIconGameObject.GetComponent<HeroSelectGridIcon>();
		heroGridIcon.Character = character;
		// No icon starts selected in first-launch mode, so the player has to choose one.
		heroGridIcon.Selected = ( character == GameState.CurrentHero ) && !m_firstLaunch;
		
		CharacterDefinition cd = CharacterManager.GetCharacterDefinition( character );
		heroGridIcon.Locked = !cd.IsRecruited;
	}
	
	private void AddMysteryCharactersToGrid( int numCharacters )
	{
		for( int i = 0; i < numCharacters; ++i )
		{
			GameObject mysteryIconGo = (GameObject)Instantiate( m_mysteryGridIconPrefab, Vector3.zero, Quaternion.identity );
			mysteryIconGo.transform.parent = m_heroIconGrid.transform;
			mysteryIconGo.transform.localScale = Vector3.one;
		}
	}
	
	private void UpdateViewedHero( CharacterManager.Characters hero )
	{
		m_heroNameLabel.text = CharacterManager.GetCharacterName( hero );

		CharacterDefinition cd = CharacterManager.GetCharacterDefinition( hero );
		// The int cast truncates, so a calculated stat of 12.9 shows as "12".
		m_heroAttackStatLabel.text = ((int)cd.getCalculatedStatValue( CharacterDefinition.StatId.Attack )).ToString(); 
		m_heroHealthStatLabel.text = ((int)cd.getCalculatedStatValue( CharacterDefinition.StatId.Health )).ToString();
		m_heroCritStatLabel.text = ((int)cd.getCalculatedStatValue( CharacterDefinition.StatId.CriticalHitChance )).ToString();
		m_heroDefenseStatLabel.text = ((int)cd.getCalculatedStatValue( CharacterDefinition.StatId.Defense )).ToString();
		m_heroBattleStyleLabel.text = CharacterManager.GetCharacterBattleStyle(hero);
		m_heroTradeLabel.text = CharacterManager.GetCharacterTrade(hero);
		m_heroOriginLabel.text = CharacterManager.GetCharacterOrigin( hero ); 
		m_archEnemyLabel.text = CharacterManager.GetCharacterName( CharacterManager.GetArchVillainOfCharacter( hero ) );
		
		// Story completion picks one of two sets of swappers and scalers; only the enabled set is
		// given the hero below.
		m_heroTextureSwapper.enabled = !cd.HasCompletedStory;
		m_heroCompleteTextureSwapper.enabled = cd.HasCompletedStory;
		m_villianTextureSwapper.enabled = !cd.HasCompletedStory;
		m_villianDefeatedTextureSwapper.enabled = cd.HasCompletedStory;
		m_villianTransformScaler.enabled = !cd.HasCompletedStory;
		m_villianDefeatedTransformScaler.enabled = cd.HasCompletedStory;
		m_villianDefeatedStamp.SetActive( cd.HasCompletedStory );

		m_heroGameObjectEnabler.SetHero(hero);

		if (cd.HasCompletedStory)
		{
			m_heroCompleteTextureSwapper.SetHero(hero);
			m_villianDefeatedTextureSwapper.SetHero(hero);
			m_villianDefeatedTransformScaler.SetHero(hero);
		}
		else
		{
			m_heroTextureSwapper.SetHero(hero);
			m_villianTextureSwapper.SetHero(hero);
			m_villianTransformScaler.SetHero(hero);
		}
		
		for( int i = 0, count = m_colorModifiers.Count; i < count; ++i )
		{
			m_colorModifiers[ i ].SetHero(hero);
		}

		UpdateCutsceneButtonsForCharacter( hero );
		// Viewing a recruited hero makes it the current hero at once, before Play is pressed.
		if ( cd.IsRecruited )
			GameState.CurrentHero = cd.CharacterClass;
	}
	
	private void OnPlayButtonPressed()
	{
		GameState.CurrentHero = m_gridIcon.Character;
		CharacterDefinition cd = CharacterManager.GetCharacterDefinition( m_gridIcon.Character );
		m_selectedHeroAlreadyRecruited = cd.IsRecruited;
		// Play marks the hero recruited even if it was not, after keeping the earlier value.
		cd.IsRecruited = true;
		
		SfxLibrary.Instance.OnUiConfirm();

		if ( m_firstLaunch )
		{
			string videoId = GameState.CurrentHero.ToString();
			// The intro video id is the hero enum name plus "-01", for example "Seer-01";
			// OnHeroIntroCutsceneComplete runs when it ends.
			CutscenePanel.PlayCutscene( videoId + "-01", videoId, OnHeroIntroCutsceneComplete, false, true);
			GameState.Save();
		}
		else
		{
			PanelManager.Instance.SwitchPanel(this.gameObject, "MissionMapPanel");
		}

		// Raised on both paths, so recruit listeners refresh even when the hero was already
		// recruited.
		if ( HeroRecruitEvent != null ) HeroRecruitEvent();
	}
	
	private void OnBuyButtonPressed()
	{
		// With 49 gems against a cost of 50, first launch ignores the press and later launches
		// open the store popup; with 50 or more, only the confirmation panel opens and no gems are
		// taken yet.
		if ( GemTracker.Instance.Gems < HeroCost )
		{
			if ( m_firstLaunch )
			{
				return;
			}
			else
			{
				StorePopupPanel.Display( StorePopupPanel.DisplayType.Shields, true );
			
				SfxLibrary.Instance.VoPurchaseNotifications( 0 );
				SfxLibrary.Instance.OnUiDeny();
				
				return;
			}
		}

		ConfirmHeroRecruitmentPanel.Display( m_gridIcon.Character, HeroCost );
		SfxLibrary.Instance.OnUiConfirm();
	}
	
	private void OnHeroRecruitmentConfirmed( CharacterManager.Characters hero )
	{
		// Gems are taken only here, after ConfirmHeroRecruitmentPanel raises its confirmation.
		GemTracker.Instance.Gems -= HeroCost;

        // Uses the selected icon's character, not the hero passed in by the event.
        GameState.CurrentHero = m_gridIcon.Character;
		m_gridIcon.Locked = false;

		CharacterDefinition cd = CharacterManager.GetCharacterDefinition( m_gridIcon.Character );
		cd.IsRecruited = true;

		m_buyButton.gameObject.SetActive( false );
		m_playButton.gameObject.SetActive( true );

		// Recruiting refills energy to its maximum.
		GameStateUpdater.Instance.Energy = GameStateUpdater.MaxEnergy;

		GameState.Save();

		SfxLibrary.Instance.OnUiUnlockUpgrade();

		if ( HeroRecruitEvent != null ) HeroRecruitEvent();

		// Log which hero was recruited
		Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
		flurryParameters.Add("Hero", GameState.CurrentHero.ToString());
		// "In Tutorial" is "Yes" while the tutorial is not yet complete.
		flurryParameters.Add( "In Tutorial", GameTutorial.TutorialManager.Instance.TutorialComplete == false ? "Yes" : "No" );
		
		F84Flurry.LogEventWithParameters("OnHeroRecruited", flurryParameters, false);
	}
	
	#endregion
	
	#region Navigation

	void Update()
	{
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			// Escape acts as Back only with no transition running, the options panel closed and
			// the back button enabled, so it is ignored in first-launch mode.
			if ( TransitionPanel.Instance.State == TransitionPanel.TransitionState.None
				&& !PanelManager.Instance.GetPanel( "OptionsPanel" ).activeInHierarchy 
				&& m_backButton.isEnabled )
			{
				OnBackButtonPressed();
			}
			else
			{
				// Do nothing
			}
		}
	}

	void OnBackButtonPressed()
	{
		m_keep3dUiEnabled = true;
		PanelManager.Instance.SwitchPanel( this.gameObject, "HeroCommandPanel" );
		
		SfxLibrary.Instance.OnUiBack();
	}
	
	void OnAchievementsButtonPressed()
	{
		PanelManager.Instance.RemovePanel( this.gameObject.name );
		AchievementsPanel.Display( this.gameObject.name );
		
		SfxLibrary.Instance.OnUiConfirm();
	}
	
	private void OnSettingsButtonPressed()
	{
		PanelManager.Instance.AddPanel( "OptionsPanel" );
	}
	
	#endregion 

	#region CutscenePanel

	private void OnCutsceneButtonPressed( int index )
	{
		CharacterDefinition cd = CharacterManager.GetCharacterDefinition( m_gridIcon.Character );
		// This panel is removed for the video and re-added by name when the cutscene finishes.
		PanelManager.Instance.RemovePanel( this.gameObject );
		CutscenePanel.PlayCutscene( cd.VideosPlayed[ index ].ToString(), m_gridIcon.Character.ToString(),
			( )=> {
				PanelManager.Instance.AddPanel( "HeroSelectPanel" );
			}, true, true );
	}

	private void OnHeroIntroCutsceneComplete()
	{
		switch( GameState.CurrentHero )
		{
		// Only these three heroes have a first mission; for any other hero both strings keep their
		// previous values.
		case CharacterManager.Characters.CaptainSteamhammer:
			hotspotName = "RussianMuseumHotspot01";
			sceneName = "RussianMuseumInterior_Russian_Area02";
			break;
		case CharacterManager.Characters.Seer:
			hotspotName = "SwampLandsHotSpot01";
			sceneName = "SwampLands_Area01";
			break;
		case CharacterManager.Characters.TheTwins:
			hotspotName = "CircusHotSpotStory01";
			sceneName = "CircusInterior_Area02";
			break;
		}

		// Missions are refreshed before the lookup so the newly recruited hero's hotspot is
		// available.
		MissionTracker.Instance.UpdateAvailableMissions();
		MissionTracker.Instance.SelectedMission = MissionTracker.Instance.GetAvailableMissionByHotspotId( hotspotName );

		PanelManager.Instance.AddPanel( "LoadingPanel" );
		PanelManager.Instance.AddPanel( "GameplayPanel" );
		// Invoked by method name, so renaming DelayLoad would silently stop the load.
		Invoke( "DelayLoad", 0.65f);
	}

	private void DelayLoad()
	{
		LoadManager.Instance.LoadLevelAsync( sceneName );
		// The handler unsubscribes itself on the first ready event, so it runs once per load.
		GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
	}

	private void OnGameplayManagerReady( GameplayManager gameplayManager )
	{
		GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;
		// After the transition the selection and loading panels are removed by name.
		TransitionPanel.Instance.Enter( ( )  => {
			PanelManager.Instance.RemovePanel( "HeroSelectPanel" );
			PanelManager.Instance.RemovePanel( "LoadingPanel" );
		}, null, 0f);
	}
	#endregion
}
