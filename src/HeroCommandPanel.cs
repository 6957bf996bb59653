/*
 * Runs the main hero command menu: it wires its four buttons to panel switches, and on first
 * launch without save data it opens the initial hero selection and plays the world intro cutscene.
 * It keeps a red alert visible while any hero is still unrecruited, refreshing it on enable, on
 * disable and whenever either recruit event fires. It shows the shared 3D character view while
 * enabled and hides it on disable, except when leaving for HeroSelectPanel. Escape quits the
 * application unless the input blocker or options panel is showing.
 */
using UnityEngine;

public class HeroCommandPanel : MonoBehaviour {
	
	public UIButton m_missionMapButton;
	public UIButton m_achievementsButton;
	public UIButton m_optionsButton;
	public UIButton m_heroCommandButton;
	[SerializeField] private UISprite m_heroCommandAlert;
	[SerializeField] private GameObject m_3dUi;
	[SerializeField] private UITexture m_3dCharacterTexture;
	
	/// <summary>
	/// Set only by the hero command button so OnDisable leaves the 3D view running for
	/// HeroSelectPanel; OnEnable clears it again.
	/// </summary>
	private bool m_keep3dUiEnabled = false;
	
	private static HeroCommandPanel m_instance = null;
	public static HeroCommandPanel Instance {
		get { return m_instance; }
	}

	void Awake()
	{
		m_instance = this;
		
		EventDelegate.Add( m_missionMapButton.onClick, onMissionMapButtonPressed );
		EventDelegate.Add( m_achievementsButton.onClick, onAchievementsButtonPressed );
		EventDelegate.Add( m_optionsButton.onClick, onOptionsButtonPressed );
		EventDelegate.Add( m_heroCommandButton.onClick, onHeroCommandButtonPressed );

		// OnEnable, which Unity calls right after Awake, reads GameState.Instance, so this check
		// has to happen here rather than in Start.
		if ( GameState.Instance == null) new GameState(); // GameState Instance may not be ready yet
	}

	// Use this for initialization
	void Start () 
	{
		m_3dCharacterTexture.mainTexture = GameState.MenuCharacterRenderTexture;

		if ( GameState.Instance.IsFirstLaunch && !GameState.Instance.HasSaveData )
		{
			// The switch is made both right away and again when the intro cutscene finishes.
			PanelManager.Instance.SwitchPanel(this.gameObject, "InitialHeroSelectPanel");

			CutscenePanel.PlayCutscene("WorldIntro", null, ( ) => {
				PanelManager.Instance.SwitchPanel(this.gameObject, "InitialHeroSelectPanel");
			}, false, false);
		}
		else
		{
			SfxLibrary.Instance.VoGameStartUp();
		}

		UpdateHeroCommandAlert();

		// Both events are subscribed once in Start and only removed in OnDestroy, so they outlive
		// this panel being disabled.
		HeroSelectPanel.HeroRecruitEvent += OnHeroRecruit;
		HeroListItem.HeroRecruitEvent += OnHeroRecruit;
	}

	void OnEnable()
	{
		m_keep3dUiEnabled = false;
		UpdateHeroCommandAlert();

		m_3dUi.SetActive(true);

		if ( GameState.Instance.WasMissionJustCompleted )
		{
			// Reset it in case they return to this panel
			GameState.Instance.WasMissionJustCompleted = false;

			F84RateOurApp.Show( "Hero Command", ()  => {
				GameState.Save();
			} );
		}
	}

	void OnDisable()
	{
		UpdateHeroCommandAlert();

		// The null check covers teardown, when the referenced object may already be destroyed.
		if ( !m_keep3dUiEnabled && m_3dUi != null )
			m_3dUi.SetActive(false);
	}

	void OnDestroy()
	{
		HeroSelectPanel.HeroRecruitEvent -= OnHeroRecruit;
		HeroListItem.HeroRecruitEvent -= OnHeroRecruit;
	}

	void OnHeroRecruit()
	{
		UpdateHeroCommandAlert();
	}

	void UpdateHeroCommandAlert()
	{
		// For example, two unrecruited heroes show the alert and zero hide it.
		m_heroCommandAlert.gameObject.SetActive( CharacterManager.GetUnrecruitedHeroes().Count > 0 );
	}
	
	
	void onHeroCommandButtonPressed()
	{
		m_keep3dUiEnabled = true;
		PanelManager.Instance.SwitchPanel(this.gameObject, "HeroSelectPanel");

		SfxLibrary.Instance.OnUiConfirm();
	}

	void onMissionMapButtonPressed()
	{

		PanelManager.Instance.SwitchPanel(this.gameObject, "MissionMapPanel");
		SfxLibrary.Instance.OnUiConfirm();
	}
	
	void onAchievementsButtonPressed()
	{
		// The panel removes itself first, then hands its own object name to
		// AchievementsPanel.Display.
		PanelManager.Instance.RemovePanel( this.gameObject.name );
		AchievementsPanel.Display( this.gameObject.name );
		
		SfxLibrary.Instance.OnUiConfirm();
	}
	
	void onOptionsButtonPressed()
	{
		PanelManager.Instance.AddPanel("OptionsPanel");
		SfxLibrary.Instance.OnUiConfirm();
	}

	void Update () 
	{
		if ( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// Both panels are looked up by name each press, so they must be registered with
			// PanelManager.
			if ( PanelManager.Instance.GetPanel( "InputBlockerPanel" ).activeInHierarchy
				|| PanelManager.Instance.GetPanel( "OptionsPanel" ).activeInHierarchy )
			{
				// Do nothing
			}
			else
			{
				Application.Quit();
			}
		}
	}

	public void GotoPowersPanel()
	{
		// Takes the first TabManager found in this panel's children and selects tab index 1
		// without the second option.
		TabManager tabManager = this.transform.GetComponentInChildren<TabManager>();
		tabManager.SetTab( 1, false );
	}
}
