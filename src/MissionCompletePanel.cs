/*
 * Runs the mission win screen. Enabling it plays the intro tweens and particles, shows the base
 * experience, records the mission as complete for the current hero and stops any Everyplay
 * recording. Next either reveals a skill or shields reward widget, whose own continue button then
 * leaves, or leaves at once. Leaving clears sounds, pools and the level by loading EmptyScene,
 * then plays the mission's end cutscene if it has one and moves on to the ad panel or the
 * campaign-complete screen.
 */
using UnityEngine;

public class MissionCompletePanel : MonoBehaviour {
    
    [SerializeField]
    private UITweener[] m_tweens;

    [SerializeField]
    private ParticleSystem[] m_particleSystems;	

    [SerializeField]
    private UITweener[] m_experienceWidgetHideTweens;

    [SerializeField]
    private UITweener[] m_skillWidgetShowTweens;

    [SerializeField]
    private ParticleSystem[] m_skillWidgetParticleSystems;

    [SerializeField]
    private UILabel m_experienceAmount;

    [SerializeField]
    private UIWidget m_skillWidget;

    [SerializeField]
    private UILabel m_skillUnlockedName;

    [SerializeField]
    private UILabel m_skillUnlockedDescription;

    [SerializeField]
    private UISprite m_skillUnlockedSprite;

    [SerializeField]
    private UIWidget m_shieldsWidget;

    [SerializeField]
    private UITweener[] m_shieldsWidgetShowTweens;

    [SerializeField]
    private ParticleSystem[] m_shieldsWidgetParticleSystems;
    
    [SerializeField]
    private UILabel m_shieldAmount;

    [SerializeField]
    private UIButton m_nextButton;

    [SerializeField]
    private UIButton m_skillNextButton;

    [SerializeField]
    private UIButton m_everyplayShareButton;

    [SerializeField]
    private UIButton m_backButton;

    #region MonoBehaviour
    void Awake() {
        // Add appends to each button's delegate list, keeping any set in the inspector. The back
        // button is optional and wired only when assigned.
        EventDelegate.Add(m_nextButton.onClick, OnNextButtonPressed);
        EventDelegate.Add(m_skillNextButton.onClick, OnSkillNextButtonPressed);
        EventDelegate.Add(m_everyplayShareButton.onClick, OnEveryplayShareButtonPressed);

        if (m_backButton != null) {
            EventDelegate.Add(m_backButton.onClick, OnBackButtonPressed);
        }
    }

    void OnEnable () {

		PlayTweens (m_tweens);
		PlayParticleSystems (m_particleSystems);
        
        // The recap sound is scheduled 2 seconds after enabling.
        Invoke("PlayExperienceSound", 2.0f);
		
		// Widget and button states are reset on every enable, since a previous showing may have
		// left the skill or shields widget open.
		m_nextButton.gameObject.SetActive(true);
		m_skillWidget.gameObject.SetActive(false);
		m_skillNextButton.gameObject.SetActive(false);
        
		m_shieldsWidget.gameObject.SetActive(false);
        
        // Checked before recording is stopped further down, so the share button appears only when
        // this mission was being recorded.
        m_everyplayShareButton.gameObject.SetActive( Everyplay.IsRecordingSupported() && Everyplay.IsRecording() );
		
		// Shown as "+N" from the mission's base experience; for example, 150 gives "+150".
		int experience = MissionTracker.Instance.SelectedMission.BaseExperienceValue;
		m_experienceAmount.text = "+" + experience.ToString();
		
        SetComplete();
        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }
        if (Everyplay.FaceCamIsSessionRunning())
        {
            Everyplay.FaceCamStopSession();
        }

    }
	
	private void SetComplete()
	{
        GameState.Instance.WasMissionJustCompleted = true;	
        // Runs on each enable, so showing the panel again records the completion again.
        MissionTracker.Instance.SetMissionComplete(GameState.CurrentHero, MissionTracker.Instance.SelectedMission);
	}
    
    void OnDisable () {

    }	
	
    private void OnNextButtonPressed() {
		// The played mission's reward: the hotspot's current mission has moved on once it is complete.
		MissionReward reward = MissionManager.Instance.CurrentMissionData.Reward;
		// A null reward, or any other reward type, skips the reward widgets and leaves at once.
		if (reward != null && reward.Type == RewardType.Skill) {
			DisplaySkillUnlockedWidget();
		} else if (reward != null && reward.Type == RewardType.Shields) {
			DisplayShieldsEarnedWidget();
		} else {
			GoToHeroCommand();
		}
    }
	
	private void OnSkillNextButtonPressed() {

		GoToHeroCommand();		
    }
	
    private void DisplaySkillUnlockedWidget() {
        m_nextButton.gameObject.SetActive(false);
        m_skillWidget.gameObject.SetActive(true);
        m_skillNextButton.gameObject.SetActive(true);

        // The cast throws an InvalidCastException unless the primary objective is a
        // ClearTheAreaWithSkill, so a skill reward relies on that objective type for the skill
        // name.
        string skillName = ((ClearTheAreaWithSkill)MissionManager.Instance.Mission.PrimaryObjective).RequiredSkillName;

        UpgradeableDefinition skillDefinition = GameState.CurrentCharacterDefinition.SkillDefinitions[skillName];

        m_skillUnlockedName.text = skillDefinition.Name;
        m_skillUnlockedDescription.text = skillDefinition.Description;
        m_skillUnlockedSprite.spriteName = IconHelper.GetSpriteNameForSkillId(skillDefinition.UpgradeType);
        m_skillUnlockedSprite.MakePixelPerfect();
		
        SfxLibrary.Instance.OnUiUnlockSkill();
        PlayTweens (m_experienceWidgetHideTweens);
        PlayTweens (m_skillWidgetShowTweens);
        PlayParticleSystems (m_skillWidgetParticleSystems);
    }

	private void DisplayShieldsEarnedWidget() {
        m_nextButton.gameObject.SetActive(false);
        m_skillWidget.gameObject.SetActive(false);
        
		m_shieldsWidget.gameObject.SetActive(true);
        // The skill widget's continue button doubles as the shields one and leads to
        // GoToHeroCommand.
        m_skillNextButton.gameObject.SetActive(true);
		
        MissionReward reward = MissionManager.Instance.CurrentMissionData.Reward;
		// Reads the reward again from the current mission data, matching the check in
		// OnNextButtonPressed.
		m_shieldAmount.text = "+" + reward.Value;
		SfxLibrary.Instance.OnShieldCollect();
        PlayTweens (m_experienceWidgetHideTweens);
        PlayTweens (m_shieldsWidgetShowTweens);
        PlayParticleSystems (m_shieldsWidgetParticleSystems);		
	}
	
	
    private void GoToHeroCommand() {
        SfxLibrary.Instance.OnUiConfirm();

        SfxLibrary.Instance.PlayTitleMusic();

        SfxLibrary.Instance.CleanupEndMission();

        // The same teardown appears in OnBackButtonPressed and GoToAttractPanel; only the
        // destination panel differs.
        ResourceFactory.ClearPools();
        LoadManager.Instance.LoadLevel("EmptyScene");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // Read into a local before the cutscene starts, so the callback uses the value as it is
        // now, not whatever the mission data holds when the cutscene ends.
        bool isFinalStoryMission = MissionManager.Instance.CurrentMissionData.IsFinalStoryMission;

        string cutscene = MissionManager.Instance.CurrentMissionData.EndCutscene;
        if (string.IsNullOrEmpty(cutscene)) {
			PanelManager.Instance.SwitchPanel(gameObject, "FullscreenAdPanel");
			
        }
        else {
            // When the cutscene ends, the final story mission removes this panel and shows the
            // campaign-complete screen instead of the ad panel. Any other mission goes to the ad
            // panel.
            CutscenePanel.PlayCutscene(cutscene, GameState.CurrentHero.ToString(), ()=> {
                if (isFinalStoryMission) {
                    PanelManager.Instance.RemovePanel(gameObject);
                    HeroSelectPanel.DisplayCampaignComplete();
                }
                else {
                    PanelManager.Instance.SwitchPanel(gameObject, "FullscreenAdPanel");
                }
            }, false, true);
        }
    }
	
	private void OnEveryplayShareButtonPressed()
	{
		System.Collections.Generic.Dictionary<string, object> nameDict = new System.Collections.Generic.Dictionary<string, object>();
		nameDict.Add("hero_name", CharacterManager.GetCharacterName( GameState.CurrentHero ) );
		nameDict.Add("location_name", MissionTracker.Instance.SelectedMission.LocationName );
		// 1 marks a win; the failure screen sends 0 under the same key.
		nameDict.Add("mission_completed", 1);
		Everyplay.SetMetadata(nameDict);
		Everyplay.ShowSharingModal();
	}
	
	private void OnBackButtonPressed() {
		SfxLibrary.Instance.OnUiConfirm();
		SfxLibrary.Instance.PlayTitleMusic();
		
		SfxLibrary.Instance.CleanupEndMission();
		
		ResourceFactory.ClearPools ();
		LoadManager.Instance.LoadLevel("EmptyScene");
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		// Goes straight back to hero selection, with no cutscene or ad panel.
		PanelManager.Instance.SwitchPanel(gameObject, "InitialHeroSelectPanel");
	}

    private void GoToAttractPanel() {
        SfxLibrary.Instance.OnUiConfirm();

        SfxLibrary.Instance.CleanupEndMission();

        ResourceFactory.ClearPools ();
        LoadManager.Instance.LoadLevel("EmptyScene");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // Like the other exits, but without title music and ending at AttractPanel.
        PanelManager.Instance.SwitchPanel(gameObject, "AttractPanel");
    }

    private void PlayTweens (UITweener[] tweens)
    {
        for (int i = 0, iMax = tweens.Length; i < iMax; ++i) {
            UITweener current = tweens[i];
            // Resetting before PlayForward makes each call replay from the start, even if the
            // tween already ran.
            current.ResetToBeginning();
            current.PlayForward();
        }
    }

    private void PlayParticleSystems (ParticleSystem[] systems)
    {
        for (int i = 0, iMax = systems.Length; i < iMax; ++i) {
            ParticleSystem current = systems[i];
            // Rewinds to time 0, and Play(true) also starts child particle systems.
            current.time = 0f;
            current.Play (true);
        }
    }

    private void PlayExperienceSound () {
        SfxLibrary.Instance.OnUiRecap();
    }
    #endregion
}
