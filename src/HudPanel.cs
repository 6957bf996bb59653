/*
 * Drives the in-mission heads-up display. While enabled it listens to static gameplay, character,
 * objective, dialogue and recording events, and answers them by updating the player and VIP health
 * bars, the objective progress bar or timer and the dialogue box. It also spawns floating labels,
 * health bars and pointers that follow world objects. Setup runs in two stages: OnEnable restores
 * the health bar from an existing gameplay manager, and the gameplay-manager-ready event stores
 * the manager and calls InitDisplay, which shapes the widgets to the primary objective's type.
 * Handlers that read m_gameplayManager rely on that ready event having fired. Pausing opens the
 * pause panel, whose close event either resumes play or cancels the gameplay panel's pending
 * invokes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HudPanel : MonoBehaviour
{
    public UIProgressBar m_healthBar;
    public UITweener m_healthBarFlashTween;
    public UIProgressBar m_vipHealthBar;
    public HeroSpriteSwapper m_vipPortraitSwapper;
    /// <summary>
    /// Class whose health changes also drive the VIP bar; it is set by the Protect setup in
    /// InitDisplay or when a non-player hero initializes.
    /// </summary>
    CharacterManager.Characters m_vipCharacterClass;
	public GameObject m_timeContainer;
	public UILabel m_timeLabel;
    public GameObject DialogueBox;
    public UILabel DialogueBoxHeader;
    public UILabel DialogueBoxBody;
    public List<UITweener> DialogueBoxTweens;
    public GameObject m_floatingLabelPrefab;
    public GameObject m_floatingHealthBarPrefab;
    public GameObject m_floatingAllyLabelPrefab;
    public GameObject m_floatingDestructionLabelPrefab;
    public GameObject m_floatingCollectLabelPrefab;
    public GameObject m_floatingClosestEnemyPrefab;
    public GameObject m_floatingWavesLabelPrefab;
    /// <summary>
    /// Only the closest-enemy pointer is kept; it is destroyed at the next ready event before
    /// InitDisplay may create another one.
    /// </summary>
    private GameObject m_floatingClosestEnemy;
    [SerializeField] private UIWidget m_objectivesContainer;
    [SerializeField] private UITable m_widgetTable;
	[SerializeField] private UIProgressBar m_objectiveProgressBar;
    public UIButton m_pauseButton;
    private GameplayManager m_gameplayManager;
    [SerializeField] private UIWidget[] m_damagedCorners;
    [SerializeField] private UITweener[] m_damagedTweens;
    /// <summary>
    /// Fractions of the 0–1 health bar value: below the first, the damage corners fade towards red;
    /// at or below the second, they pulse.
    /// </summary>
    [SerializeField, Range(0, 1)] private float m_healthForRedColors;
    [SerializeField, Range(0, 1)] private float m_healthForDamagedTweens;
    private Color m_criticalNumberColor;
    private Color m_healNumberColor;
	/// <summary>
	/// Pointer over the escorted VIP, kept so it can be destroyed when the VIP reaches its target.
	/// </summary>
	private NGUIWorldSpaceObject m_allyVipWSO = null;
    [SerializeField] private GameObject m_stanInvisibleCountdownBarPrefab;
    [SerializeField] private HeroSpriteSwapper[] m_currentHeroSpriteSwappers;
    [SerializeField] private UIWidget m_everyplayAudioRecordingWidget;

    private void Awake()
    {
        // Set replaces any delegates already on onClick, so the pause handler is the only click
        // listener.
        EventDelegate.Set(m_pauseButton.onClick, OnPauseButtonPressed);

        m_criticalNumberColor = new Color(1f, 0.8235294f, 0);
        m_healNumberColor = new Color(0.6156863f, 0.96862745f, 0);
    }

	private void OnEnable() 
    {
        // Handlers attach on every enable, so the matching removals in OnDisable keep a later
        // enable from adding them a second time.
        GameplayManager.GameplayManagerReadyEvent += OnGameplayManagerReady;
        GameplayManager.OnGameplayContinue += OnGameplayContinue;
        GameplayManager.OnPlayerDeath += OnPlayerDeath;
        Character.OnCharacterHealthChanged += OnCharacterHealthChanged;
        Character.OnExperienceGained += OnCharacterExperienceGained;
        Character.OnCharacterInitialized += OnCharacterInitialized;
        DialogueManager.DialogueSet += OnDialogueSet;
        DialogueManager.DialogueDurationElapsed += OnDialogueDurationElapsed;
        Collect.OnCollectibleHudPointer += SpawnCollectionLabel;
        Collect.OnCollectibleCollected += OnCollectibleCollected;
        Vip.OnVipSpawned += OnVipSpawned;
        Vip.OnVipReachedTarget += OnVipReachedTarget;
        DefeatTheWaves.OnNewWaveSpawned += OnEnemyWaveSpawned;
        VipCharacter.OnHealthChanged += onVipHealthChanged;
        ExplodingBarrel.OnCountdownDecrement += SpawnTimerLabel;
        CharacterEffect.OnCharacterEffectActivated += OnCharacterEffectActivated;
        Everyplay.FaceCamSessionStarted += OnFaceCamSessionStarted;
        Everyplay.FaceCamSessionStopped += OnFaceCamSessionStopped;

        DialogueBox.SetActive(false);

        // Starts with the flash tween off, because OnCharacterHealthChanged only begins a new
        // flash while the tween is disabled.
        m_healthBarFlashTween.enabled = false;

        // When a gameplay manager already exists, the bar is restored from the player's current
        // health instead of waiting for the ready event.
        if (GameplayManager.Instance)
        {
            m_healthBar.value = GameplayManager.Instance.PlayerCharacter.Health / GameplayManager.Instance.PlayerCharacter.MaxHealth;
            UpdateDamagedCorners();
        }

        UpdateEveryplayDisplay();
    }

	private void OnDisable() 
    {
        GameplayManager.GameplayManagerReadyEvent -= OnGameplayManagerReady;
        GameplayManager.OnGameplayContinue -= OnGameplayContinue;
        Character.OnCharacterHealthChanged -= OnCharacterHealthChanged;
        Character.OnCharacterInitialized -= OnCharacterInitialized;
        Character.OnExperienceGained -= OnCharacterExperienceGained;
        DialogueManager.DialogueSet -= OnDialogueSet;
        DialogueManager.DialogueDurationElapsed -= OnDialogueDurationElapsed;
        Collect.OnCollectibleHudPointer -= SpawnCollectionLabel;
        Collect.OnCollectibleCollected -= OnCollectibleCollected;
        Vip.OnVipSpawned -= OnVipSpawned;
        Vip.OnVipReachedTarget -= OnVipReachedTarget;
        DefeatTheWaves.OnNewWaveSpawned -= OnEnemyWaveSpawned;
        VipCharacter.OnHealthChanged -= onVipHealthChanged;
        ExplodingBarrel.OnCountdownDecrement -= SpawnTimerLabel;
        CharacterEffect.OnCharacterEffectActivated -= OnCharacterEffectActivated;
        Everyplay.FaceCamSessionStarted -= OnFaceCamSessionStarted;
        Everyplay.FaceCamSessionStopped -= OnFaceCamSessionStopped;
    }

    void OnGameplayManagerReady(GameplayManager gameplayManager)
    {
        //display starting experience level
        OnCharacterExperienceGained(gameplayManager.PlayerCharacter, 0);

        m_gameplayManager = gameplayManager;

        // A fresh mission starts at full health; the corner update then computes alpha 1, which
        // gives a black tint and sends the pulse tweens back, and ResetDamagedCorners snaps them
        // to their start.
        m_healthBar.value = 1f;

        UpdateDamagedCorners();
        ResetDamagedCorners(false);

        //clear destroyed floating hud elements
        if (m_floatingClosestEnemy != null)
        {
            Destroy(m_floatingClosestEnemy);
            m_floatingClosestEnemy = null;
        }

        InitDisplay();
    }

	public void InitDisplay()
	{
        Debug.Log("InitDisplay");
        // Without a mission manager or a primary objective, the method returns before anything is
        // configured, including the table reposition.
        if (MissionManager.Instance == null)
        {
            return;
        }

        Objective primaryObjective = MissionManager.Instance.Mission.PrimaryObjective;
        if (primaryObjective == null)
        {
            return;
        }

        // Progress reports from this objective are what move m_objectiveProgressBar after it is
        // reset to zero below.
        primaryObjective.OnProgressUpdate += OnPrimaryObjectiveProgressUpdated;

        // Exactly one of the countdown timer and the progress bar is shown: the timer for
        // RaceTheClock, the progress bar for every other type.
        m_timeContainer.SetActive(primaryObjective.Type == ObjectiveType.RaceTheClock);

        // Without a sidekick, the VIP bar is hidden here; the Protect case below and
        // OnCharacterInitialized can show it again.
        if (GameplayManager.Instance.SidekickCharacter == null)
        {
            m_vipHealthBar.transform.parent.gameObject.SetActive(false);
        }
        
        m_objectiveProgressBar.gameObject.SetActive(primaryObjective.Type != ObjectiveType.RaceTheClock);
        m_objectiveProgressBar.value = 0f;

        // Stan Lee missions show his portrait in the current-hero swappers; other missions show
        // the hero stored in GameState.
        if (MissionTracker.Instance.SelectedMission.MissionDataForCharacter.IsStanLeeMission)
        {
            SetCurrentHeroSpriteSwappers(CharacterManager.Characters.StanLee);
        }
        else
        {
            SetCurrentHeroSpriteSwappers(GameState.CurrentHero);
        }

        // Only these objective types get extra HUD elements; any other type just gets the timer or
        // progress-bar choice made above.
        switch (primaryObjective.Type)
        {
            case ObjectiveType.Destruction:
                SpawnDestructionLabels((Destruction)MissionManager.Instance.Mission.PrimaryObjective);
                break;
            case ObjectiveType.ClearTheArea:
            case ObjectiveType.RaceTheClock:
                m_floatingClosestEnemy = (GameObject)Instantiate(m_floatingClosestEnemyPrefab, Vector3.zero, Quaternion.identity);
                // Pointers are parented under ControlsPanel rather than this panel, and the scale
                // is reset after the reparenting.
                m_floatingClosestEnemy.transform.parent = ControlsPanel.Instance.transform;
                m_floatingClosestEnemy.transform.localScale = Vector3.one;
                break;
			case ObjectiveType.Protect:
                m_vipHealthBar.transform.parent.gameObject.SetActive(true);
                m_vipHealthBar.value = 1f;
                // For Protect, the VIP class comes from the objective's spawn point, so the VIP
                // bar follows health changes of characters of that class.
                m_vipCharacterClass = ((Vip)MissionManager.Instance.Mission.PrimaryObjective).VipTargetSpawn.m_character;
                m_vipPortraitSwapper.SetHero(m_vipCharacterClass);
				break;
			case ObjectiveType.Collect:
				Collect collect = (Collect)MissionManager.Instance.Mission.PrimaryObjective;
                // Points at the collectible nearest the player; SpawnCollectionLabel ignores a
                // null result.
                SpawnCollectionLabel(collect.GetCollectibleClosestToGameObject(GameplayManager.Instance.PlayerCharacter.gameObject));
                break;
        }
		// Rows were shown or hidden above, so the table is laid out again.
		m_widgetTable.Reposition();
	}
	

	private void OnPrimaryObjectiveProgressUpdated(Objective objective)
	{
		// Writes the objective's progress straight into the bar, which as an NGUI progress bar
		// takes a value from 0 to 1.
		m_objectiveProgressBar.value = objective.Progress;
	}


	void OnGameplayContinue(GameplayManager gameplayManager)
	{
	}


    void OnEnemyWaveSpawned(DefeatTheWaves defeatTheWaves)
    {
        GameObject floatingLabelInstance = (GameObject)Instantiate(m_floatingWavesLabelPrefab, Vector3.zero, Quaternion.identity);
        floatingLabelInstance.transform.parent = this.gameObject.transform;
        floatingLabelInstance.transform.localScale = Vector3.one;

        FloatingLabel waveLabel = floatingLabelInstance.GetComponent<FloatingLabel>();
        waveLabel.SetTarget(m_gameplayManager.PlayerCharacter.transform);
        // Follows the same pattern as the other floating labels: the offset on Y is the negated
        // height from the player's character definition.
        waveLabel.m_offset = new Vector3(0f, -m_gameplayManager.PlayerCharacter.CharacterDefinition.Height, 0f);
        waveLabel.m_label.color = Color.white;

        // Past the last wave, the generic new-wave text is shown; otherwise %N and %M are filled
        // in, e.g. wave 2 of 5 puts 2 and 5 into the localized string.
        if (defeatTheWaves.CurrentWave > defeatTheWaves.TotalWaves)
        {
            waveLabel.SetText(Localization.Get("DEFEAT_THE_WAVES_NEW_WAVE"));
        }
        else
        {
            waveLabel.SetText(Localization.Get("DEFEAT_THE_WAVES_PROGRESS").Replace("%N", defeatTheWaves.CurrentWave.ToString()).Replace("%M", defeatTheWaves.TotalWaves.ToString()));
        }
    }

	void OnVipSpawned(Character character)
	{
		m_allyVipWSO = SpawnAllyLabel(character);
	}
	

	void OnVipReachedTarget()
	{
        // The null check makes a second call, or a call with no spawned VIP, do nothing; the
        // target is cleared before the pointer is destroyed.
        if (m_allyVipWSO != null)
        {
            m_allyVipWSO.SetTarget(null);
            Destroy(m_allyVipWSO.gameObject);
            m_allyVipWSO = null;
        }
	}

	void Update() 
    {
        if (MissionManager.Instance != null && MissionManager.Instance.Mission.PrimaryObjective != null)
        {
            // Turns the objective's seconds left into mm:ss, e.g. 125 seconds gives "02:05".
            TimeSpan t = TimeSpan.FromSeconds((double)MissionManager.Instance.Mission.PrimaryObjective.TimeLeft);
            m_timeLabel.text = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
        }

        // Escape pauses only when no transition is running, the dialogue panel is not shown and
        // the pause button is enabled, the same conditions under which the button itself could be
        // pressed.
        if (Input.GetKeyDown(KeyCode.Escape) &&
             TransitionPanel.Instance.State == TransitionPanel.TransitionState.None &&
             !PanelManager.Instance.GetPanel("DialoguePanel").activeInHierarchy &&
             m_pauseButton.isEnabled)
        {
            OnPauseButtonPressed();
        }
    }


    /*******************************************************************************************************

                                                   SPAWN HUDS

    *******************************************************************************************************/
    private NGUIWorldSpaceObject SpawnAllyLabel(Character character)
    {
        GameObject floatingLabelInstance = (GameObject)Instantiate(m_floatingAllyLabelPrefab, Vector3.zero, Quaternion.identity);
        floatingLabelInstance.transform.parent = ControlsPanel.Instance.transform;
        floatingLabelInstance.transform.localScale = Vector3.one;
        NGUIWorldSpaceObject worldSpaceObject = floatingLabelInstance.GetComponent<NGUIWorldSpaceObject>();
        worldSpaceObject.SetTarget(character.transform);
        // Returns the component so the caller can keep it and destroy the pointer later.
        return worldSpaceObject;
    }


    private void SpawnDestructionLabels(Destruction destruction)
    {
        List<Character> destructibles = destruction.DestructibleObjects;
        int destructiblesNum = destructibles.Count;
        // Adds one pointer per destructible, offset by that object's class height; the pointers
        // are not stored here.
        for (int i=0; i<destructiblesNum; ++i)
        {
            GameObject floatingLabelInstance = (GameObject)Instantiate(m_floatingDestructionLabelPrefab, Vector3.zero, Quaternion.identity);
            floatingLabelInstance.transform.parent = ControlsPanel.Instance.transform;
            floatingLabelInstance.transform.localScale = Vector3.one;

            NGUIWorldSpaceObject worldSpaceObject = floatingLabelInstance.GetComponent<NGUIWorldSpaceObject>();
            float height = CharacterManager.GetCharacterDefinition(destructibles[i].CharacterClass).Height;
            worldSpaceObject.m_offset = new Vector3(0, -height, 0);
            worldSpaceObject.SetTarget(destructibles[i].transform);
        }
    }

	void OnCollectibleCollected(Collect collect, Collectible collectible)
	{
		// Ignores collections reported by any Collect objective other than the primary one; when
		// the primary objective is not a Collect, the cast gives null and every non-null collect
		// returns here.
		if (collect != (MissionManager.Instance.Mission.PrimaryObjective as Collect))
		{
			return;
		}
		
		// Only mission collectibles pop the progress text over the player, e.g. 3 of 5 fills %N
		// with 3 and %M with 5.
		if (collectible.IsMissionCollectible)
		{
			GameObject floatingLabelInstance = (GameObject)Instantiate(m_floatingLabelPrefab, Vector3.zero, Quaternion.identity);
			floatingLabelInstance.transform.parent = this.gameObject.transform;
			floatingLabelInstance.transform.localScale = Vector3.one;
            
			FloatingLabel collectLabel = floatingLabelInstance.GetComponent<FloatingLabel>();
			collectLabel.SetTarget(m_gameplayManager.PlayerCharacter.transform);
			collectLabel.m_offset = new Vector3(0, -m_gameplayManager.PlayerCharacter.CharacterDefinition.Height, 0);
			collectLabel.m_label.color = Color.white;
			collectLabel.SetText(Localization.Get("COLLECT_PROGRESS").Replace("%N", collect.NumObjectsCollected.ToString()).Replace("%M", collect.NumObjectsToCollect.ToString()));
		}
	}
	

	private void SpawnCollectionLabel(Collectible collectible)
	{
        if (collectible == null)
		{
			return;
		}

        GameObject floatingLabelInstance = (GameObject)Instantiate(m_floatingCollectLabelPrefab, Vector3.zero, Quaternion.identity);
        floatingLabelInstance.transform.parent = ControlsPanel.Instance.transform;
        floatingLabelInstance.transform.localScale = Vector3.one;

        NGUIWorldSpaceObject worldSpaceObject = floatingLabelInstance.GetComponent<NGUIWorldSpaceObject>();
        worldSpaceObject.SetTarget(collectible.gameObject.transform);
        // The pointer is recorded on the collectible itself, and this panel keeps no reference to
        // it.
        collectible.HasSpawnedHudPointer = true;
        collectible.WorldSpaceObject = worldSpaceObject;
	}


    private void SpawnTimerLabel(Character character, string countdown)
    {
        // Shows the countdown string reported by an exploding barrel above the given character, in
        // white.
        GameObject floatingLabelInstance = (GameObject)Instantiate(m_floatingLabelPrefab, Vector3.zero, Quaternion.identity);
        floatingLabelInstance.transform.parent = this.gameObject.transform;
        floatingLabelInstance.transform.localScale = Vector3.one;

        FloatingLabel timerLabel = floatingLabelInstance.GetComponent<FloatingLabel>();
        timerLabel.SetTarget(character.transform);
        timerLabel.m_offset = new Vector3(0, -character.CharacterDefinition.Height, 0);
        timerLabel.m_label.color = Color.white;
        timerLabel.SetText(countdown);
    }

    void OnCharacterEffectActivated(CharacterEffect effect, Character targetCharacter)
    {
        switch (effect.CharacterEffectType)
        {
            case CharacterEffect.EffectType.Invisible:
                // NGUITools.AddChild instantiates the bar under this panel, so no manual parenting
                // or rescaling is needed; Invisible is the only effect type handled.
                GameObject floatingTimerBarInstance = NGUITools.AddChild(this.gameObject, m_stanInvisibleCountdownBarPrefab);
                FloatingCountdownBar timerBar = floatingTimerBarInstance.GetComponent<FloatingCountdownBar>();
                timerBar.SetTarget(targetCharacter.transform);
                timerBar.SetDuration(effect.TimeRemaining);
                timerBar.m_offset = new Vector3(0, -targetCharacter.CharacterDefinition.Height, 0);
                break;
        }
    }

    void OnCharacterInitialized(Character character)
    {
        // The current hero, hazards and explodables get no floating health bar. A hero that is not
        // player-controlled also takes over the VIP bar, and every remaining character gets a
        // floating bar.
        if (character.CharacterClass == GameState.CurrentHero)
        {
            return;
        }
        else if (CharacterManager.IsHazard(character.CharacterClass))
        {
            return;
        }
        else if (CharacterManager.IsExplodable(character.CharacterClass))
        {
            return;
        }

        if (CharacterManager.IsHero(character.CharacterClass) && !character.IsPlayerControlled)
        {
            m_vipHealthBar.transform.parent.gameObject.SetActive(true);
            m_vipHealthBar.value = 1f;
            m_vipCharacterClass = character.CharacterClass;
            m_vipPortraitSwapper.SetHero(character.CharacterClass);
            m_widgetTable.Reposition();
        }
        
        GameObject floatingHealthBarInstance = (GameObject)Instantiate(m_floatingHealthBarPrefab, Vector3.zero, Quaternion.identity);
        floatingHealthBarInstance.transform.parent = this.gameObject.transform;
        floatingHealthBarInstance.transform.localScale = Vector3.one;

        FloatingHealthBar healthBar = floatingHealthBarInstance.GetComponent<FloatingHealthBar>();
        healthBar.SetCharacter(character);
    }
	
	void OnCharacterHealthChanged(Character character, int amount, AttackProperties attackProperties) 
    {
        // Explodables and environmental objects get no damage or heal numbers, and their changes
        // skip the health-bar updates below.
        if (CharacterManager.IsExplodable(character.CharacterClass) || 
            CharacterManager.IsEnvironmental(character.CharacterClass))
        {
            return;
        }
        
        GameObject floatingLabelInstance = (GameObject)Instantiate(m_floatingLabelPrefab, Vector3.zero, Quaternion.identity);
        floatingLabelInstance.transform.parent = this.gameObject.transform;
        floatingLabelInstance.transform.localScale = Vector3.one;

        FloatingLabel healthLabel = floatingLabelInstance.GetComponent<FloatingLabel>();
        healthLabel.SetTarget(character.transform);
        healthLabel.m_offset = new Vector3(0, -character.CharacterDefinition.Height, 0);

        // Damage and zero show the raw number, e.g. "-12". It is red on heroes, critical-hit
        // colour on a critical hit against others, and white otherwise; heals show "+5" in the
        // heal colour.
        if (amount <= 0)
        {
            healthLabel.SetText(amount.ToString());
            if (CharacterManager.IsHero(character.CharacterClass))
            {
                healthLabel.m_label.color = Color.red;
            }
            else if(attackProperties.IsCriticalHit)
            {
                healthLabel.m_label.color = m_criticalNumberColor;
            }
            else
            {
                healthLabel.m_label.color = Color.white;
            }
        }
        else if (amount > 0)
        {
            healthLabel.SetText("+" + amount.ToString());
            healthLabel.m_label.color = m_healNumberColor;
        }

        // Any character whose class matches the VIP class updates the VIP bar.
        if (character.CharacterClass == m_vipCharacterClass)
        {
            m_vipHealthBar.value = character.Health / character.MaxHealth;
        }

        // Only player-controlled characters move the main bar; for other characters this return
        // also skips the damage-corner update at the end.
        if (!character.IsPlayerControlled)
        {
            return;
        }
        else
        {
            float currentHealth = character.Health;
            float maxHealth = character.MaxHealth;
            m_healthBar.value = currentHealth / maxHealth;

            // Starts one flash per hit only while none is running: the flash object's X scale is
            // set to the health fraction (e.g. 0.4), the tween plays forward, then reverses, and
            // the second finish disables it so the next hit can flash again.
            if (!m_healthBarFlashTween.enabled)
            {
                m_healthBarFlashTween.enabled = true;
                m_healthBarFlashTween.gameObject.transform.localScale = new Vector3(m_healthBar.value, 1, 1);
                m_healthBarFlashTween.PlayForward();
                m_healthBarFlashTween.ResetToBeginning();
                m_healthBarFlashTween.AddOnFinished(delegate()
                {
                    m_healthBarFlashTween.PlayReverse();
                    m_healthBarFlashTween.AddOnFinished(delegate()
                    {
                        m_healthBarFlashTween.enabled = false;
                    });
                });
            }
        }
        // Reached only for the player-controlled character, after m_healthBar holds the new value
        // that the corner tint reads.
        UpdateDamagedCorners();
    }

    /// <summary>
    /// Updates the VIP bar from the VipCharacter event, independently of the class-based update in
    /// OnCharacterHealthChanged.
    /// </summary>
    void onVipHealthChanged(Character charater)
    {
        m_vipHealthBar.value = charater.Health / charater.MaxHealth;
    }

	void OnPlayerDeath(Character character)
	{
	}

	void OnCharacterExperienceGained(Character character, int amount)
	{
	}


    /*******************************************************************************************************

                                                   DIALOUGE-RELATED

    *******************************************************************************************************/
    void OnDialogueSet(Dialogue dialogue, DialogueChain.ChainDisplayType displayType)
    {
        // Box dialogues play the box tweens forward and are hidden by OnDialogueDurationElapsed;
        // fullscreen dialogues pause gameplay until DialoguePanel calls back.
        switch (displayType)
        {
            case DialogueChain.ChainDisplayType.DialogueBox:
                
                DialogueBox.SetActive(true);
                DialogueBoxHeader.text = dialogue.Speaker;
                DialogueBoxBody.text = dialogue.Text;

                foreach (UITweener tween in DialogueBoxTweens)
                {
                    tween.PlayForward();
                }
                break;
            case DialogueChain.ChainDisplayType.Fullscreen:

                //Pause game play
                m_gameplayManager.PauseGameplay();

                // The current chain is passed to DialoguePanel before the manager's chains are
                // cleared, and the completion callback resumes gameplay.
                DialoguePanel.ShowDialogueChain(DialogueManager.Instance.CurrentDialogueChain, OnFullScreenDialogueChainComplete);
                DialogueManager.Instance.ClearDialogueChains();
                break;
        }
    }

    void OnFullScreenDialogueChainComplete()
    {
        m_gameplayManager.ResumeGameplay();
    }

    void OnDialogueDurationElapsed(Dialogue dialogue,DialogueChain.ChainDisplayType displayType)
    {
        // Only reverses the tweens; DialogueBox stays active until the next OnEnable turns it off.
        foreach (UITweener tween in DialogueBoxTweens)
        {
            tween.PlayReverse();
        }
    }

    /*******************************************************************************************************

                                                   INPUT

    *******************************************************************************************************/
    public void OnPauseButtonPressed()
    {
		// Before the ready event there is no manager to pause, so the button and Escape do
		// nothing.
		if (m_gameplayManager == null)
		{
			return;
		}
		
        m_gameplayManager.PauseGameplay();
        
        var panel = PanelManager.Instance.SwitchPanel("GameplayPanel", "PausePanel");
        var pausePanel = panel.GetComponent<PausePanel>();
        // The close handler removes itself, so each pause adds exactly one subscription to the
        // panel returned by SwitchPanel.
        pausePanel.OnClose += OnPausePanelClose;
        // Music stays muted while paused; closing unmutes both music and voice-over.
        AudioMgr.Instance.MuteMixGroup(MixedAudioSource.ChannelType.Music);
    }

    void OnPausePanelClose(PausePanel pausePanel, bool resumeGameplay = true)
    {
        pausePanel.OnClose -= OnPausePanelClose;
        AudioMgr.Instance.UnMuteMixGroup(MixedAudioSource.ChannelType.Music);
        AudioMgr.Instance.UnMuteMixGroup(MixedAudioSource.ChannelType.VoiceOver);

        // If not resuming, the time scale is set back to 1 directly and the gameplay panel's
        // pending Invoke calls are cancelled instead.
        if (resumeGameplay)
        {
            m_gameplayManager.ResumeGameplay();
        }
        else
        {
            Time.timeScale = 1f;
            var panel = PanelManager.Instance.GetPanel("GameplayPanel");
            GameplayPanel gameplayPanel = panel.GetComponent<GameplayPanel>();
            gameplayPanel.CancelInvoke();
        }
    }

    public void UpdateDamagedCorners()
    {
        // Example with m_healthForRedColors 0.3: health 0.15 gives alpha 0.5 and a tint of (0.5,
        // 0, 0). Any health at or above 0.3 keeps alpha 1, which gives black, and a threshold of 0
        // never divides.
        float health = m_healthBar.value;
        float alpha = 1f;
        if (health < m_healthForRedColors)
        {
            alpha = health / m_healthForRedColors;
        }

        //Push low health strength out to SFXLibrary to update Snapshot concentration
        SfxLibrary.Instance.HandleLowHealthLpFilter(health);

        Color color = new Color(1f - alpha, 0f, 0f);
        for (int i = 0, imax = m_damagedCorners.Length; i < imax; ++i)
        {
            m_damagedCorners[i].color = color;
        }

        for (int i = 0, imax = m_damagedTweens.Length; i < imax; ++i)
        {
            var local_tween = m_damagedTweens[i];
            // Pulses in ping-pong while health is at or below the tween threshold but above zero;
            // at exactly zero or above the threshold, the tween plays back once.
            if (m_healthBar.value <= m_healthForDamagedTweens && m_healthBar.value != 0f)
            {
                if (!local_tween.enabled)
                {
                    local_tween.enabled = true;
                    local_tween.style = UITweener.Style.PingPong;
                    local_tween.PlayForward();
                }
            }
            else
            {
                local_tween.style = UITweener.Style.Once;
                local_tween.PlayReverse();

                // SetOnFinished replaces earlier callbacks; the callback disables the tween and
                // then swaps in an empty one, so later forward plays are not switched off when
                // they finish.
                local_tween.SetOnFinished(delegate()
                {
                    local_tween.enabled = false;
                    local_tween.SetOnFinished(delegate() { });
                });
            }
        }
    }

    void ResetDamagedCorners(bool smooth = false)
    {
        for (int i = 0, imax = m_damagedTweens.Length; i < imax; ++i)
        {
            // Sampling at 0 snaps each tween to its start state before disabling it, so no corner
            // stays mid-pulse.
            m_damagedTweens[i].Sample(0f, true);
            m_damagedTweens[i].enabled = false;
        }
    }

    void OnFaceCamSessionStarted()
    {
        UpdateEveryplayDisplay();
    }

    void OnFaceCamSessionStopped()
    {
        UpdateEveryplayDisplay();
    }

    void UpdateEveryplayDisplay()
    {
        // The audio-recording widget is shown only while a face-cam session runs and the record
        // type is audio-only; it is rechecked on enable and on the session start and stop events.
        m_everyplayAudioRecordingWidget.gameObject.SetActive(Everyplay.FaceCamIsSessionRunning() && GameState.Instance.RecordType == GameState.EveryplayRecordType.AudioOnly);
    }

    void SetCurrentHeroSpriteSwappers(CharacterManager.Characters hero)
    {
        for (int i = 0, imax = m_currentHeroSpriteSwappers.Length; i < imax; ++i)
        {
            m_currentHeroSpriteSwappers[i].SetHero(hero);
        }
    }
}
