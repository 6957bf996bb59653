/*
 * Drives one upgrade row with a front face (level ticks, cost, upgrade and finish-now buttons) and
 * a back face (current stat value and description). Assigning Definition runs UpdateDisplay, which
 * reads the live state from UpgradeManager, GameState and CharacterManager and redraws both faces.
 * Starting an upgrade spends experience and registers an UpgradingItem. Finishing early spends
 * gems and asks UpgradeManager to complete it. UpgradeManager's finish event triggers a redraw.
 * The two static events are shared by every instance, so a listener hears from all rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CharacterUpgradeListItem : MonoBehaviour {
	
	public delegate void UpgradeItemDisplayHandler(CharacterUpgradeListItem HeroListItem);
	public static event UpgradeItemDisplayHandler OnUpgradeItemDisplayUpdated;
	
	public delegate void UpgradeItemPressedHandler(CharacterUpgradeListItem HeroListItem);
	public static event UpgradeItemPressedHandler OnUpgradeItemPressed;
	
	private const float MinsToSeconds = 60.0f;
	private const float HoursToSeconds = 3600.0f;
	private const float GemCostPerHour = 2.0f;

	/// <summary>
	/// Indexed by the current level. For example, a definition at level 2 costs 4750 experience,
	/// and entry 2 of s_upgradeTimes is passed to the UpgradingItem.
	/// </summary>
	private static int[] s_upgradeCost = new int[]{ 250, 1750, 4750, 9250, 15250, 22750, 31750, 42250, 54250, 67750};
	private static float[] s_upgradeTimes = new float[]{120.0f, 300.0f, 600.0f, 1200.0f, 2100.0f, 3600.0f, 7200.0f, 10800.0f, 18000.0f, 28800.0f};
	
	private static string s_experienceSpriteName = "HC-UI-header-icon-orb";
	private static string s_premiumCurrencySpriteName = "HC-UI-header-icon-shield";
	
	private UpgradeableDefinition m_definition;
	public UpgradeableDefinition Definition
	{
		get
		{
			return m_definition;
		}
		set
		{
			// Setting the definition redraws the row at once, so the UI fields must already be
			// assigned when this setter runs.
			m_definition = value;
			OnDefinitionSet();
		}
	}
	
	//////////////////////////////////
	// Front
	//////////////////////////////////
	
	public UILabel m_headerLabel;
	public UILabel m_levelLabel;
	public UILabel m_costLabel;
	public UILabel m_trainingTimeLabel;
	public GameObject m_maxLevelGameObject;
	public UISprite m_iconSprite;
	public UISprite m_currencySprite;
	public List<UISprite> m_levelTicks;
	public UIButton m_upgradeButton;
	public UIButton m_finishNowButton;
	public GameObject m_upgradeRotatable;
	private GoTween m_upgradeRotationTween;
	public GameObject m_frontContainer;
	
	/// <summary>
	/// Keeps the front and back icons identical; MakePixelPerfect resizes each sprite to its new
	/// image.
	/// </summary>
	public void SetIconSprite(string spriteName)
	{
		m_iconSprite.spriteName = spriteName;
		m_iconSprite.MakePixelPerfect();
		
		m_backIconSprite.spriteName = spriteName;
		m_backIconSprite.MakePixelPerfect();
	}
	
	//////////////////////////////////
	// Back
	//////////////////////////////////
	
	public GameObject m_backContainer;
	public UIButton m_helpButton;
	public UIButton m_closeButton;
	public UISprite m_backIconSprite;
	public UILabel m_backAmountLabel;
	public UILabel m_backDescriptionLabel;
	
	//////////////////////////////////
	// General
	//////////////////////////////////
	
	public static int[] UpgradeCost
	{
		get
		{
			return s_upgradeCost;
		}	
	}
	
	private void Awake ()
	{
		// Awake wires each button once, so re-enabling the object adds no duplicate handlers.
		EventDelegate.Add(m_upgradeButton.onClick, OnUpgradeButtonPressed);
		EventDelegate.Add(m_finishNowButton.onClick, OnFinishNowButtonPressed);
		
		EventDelegate.Add(m_helpButton.onClick, OnHelpButtonPressed);
		EventDelegate.Add(m_closeButton.onClick, OnCloseButtonPressed);
		
	}
		
	private void OnEnable()
	{
		// Subscribed only while enabled and removed in OnDisable, so a hidden row ignores finished
		// upgrades.
		UpgradeManager.OnUpgradeFinishedEvent += OnUpgradeFinished;
	}
	
	private void OnDisable()
	{
		UpgradeManager.OnUpgradeFinishedEvent -= OnUpgradeFinished;
		// Stops the once-per-second timer label, which UpdateDisplay restarts while an upgrade is
		// running.
		CancelInvoke("UpdateTrainingTimeLabel");
		
		if(Go.removeTween(m_upgradeRotationTween))
		{
			Debug.Log("OnDisable");	
		}
	}
	
	private void OnDefinitionSet()
	{
		UpdateDisplay();
	}
	
	private void UpdateDisplay()
	{
		// Cancelled first so that repeated refreshes never stack several repeating timers.
		CancelInvoke("UpdateTrainingTimeLabel");
		
		bool isUpgrading = IsUpgrading();
		
		//Fill in level y
		UpdateLevelDisplay();
		
		if (isUpgrading)
		{
			//starts now
			InvokeRepeating("UpdateTrainingTimeLabel", 0.0f, 1.0f);
			
			// The looping spin is created only once. Further refreshes during the same upgrade
			// keep the existing tween.
			if(m_upgradeRotationTween == null)
			{
				m_upgradeRotationTween = Go.to(m_upgradeRotatable.transform, 6.0f, new GoTweenConfig().localRotation(new Vector3(0.0f, 0.0f, 360.0f), true)
					                                                             .setIterations(-1));
			}
		}
		else if(Go.removeTween(m_upgradeRotationTween))
		{
			// When a spin was running, it is removed and the icon eases back to zero rotation over
			// one second. The field is then cleared so the next upgrade creates a new spin.
			Go.to(m_upgradeRotatable.transform, 1.0f, new GoTweenConfig().localRotation(new Vector3(0.0f, 0.0f, 0.0f), false ).setEaseType(GoEaseType.QuadOut));	
			
			m_upgradeRotationTween = null;
		}
		
		//Fill in name
		m_headerLabel.text = m_definition.Name;
		
		CharacterDefinition curHeroDefinition = CharacterManager.GetCharacterDefinition(GameState.CurrentHero);
		
		// UpgradeType must spell a StatId member exactly, or Enum.Parse throws.
		CharacterDefinition.StatId statId = (CharacterDefinition.StatId) Enum.Parse(typeof(CharacterDefinition.StatId), m_definition.UpgradeType);
				
		// Fill in back amount
		m_backAmountLabel.text = ((int)curHeroDefinition.getCalculatedStatValue(statId)).ToString();
		
		// Fill in back description
		m_backDescriptionLabel.text = Localization.Get(m_definition.UpgradeType.ToUpper() + "_DESC");
		
		m_maxLevelGameObject.SetActive(m_definition.HasReachedMaxLevel);
		
		// At max level every cost and action control is hidden and the method returns early, so
		// OnUpgradeItemDisplayUpdated is not raised in that case.
		if(m_definition.HasReachedMaxLevel)
		{
			m_upgradeButton.gameObject.SetActive(false);
			m_finishNowButton.gameObject.SetActive(false);
			
			m_costLabel.gameObject.SetActive(false);
			m_trainingTimeLabel.gameObject.SetActive(false);
			m_currencySprite.gameObject.SetActive(false);
			return;
		}
		else
		{
			//Toggle proper buttons
			m_upgradeButton.gameObject.SetActive(!isUpgrading);
			m_finishNowButton.gameObject.SetActive(isUpgrading);
			
			m_trainingTimeLabel.gameObject.SetActive(isUpgrading);		

			UpdateCostDisplay();
		}

		//Notify any listeners
		if(OnUpgradeItemDisplayUpdated != null)
		{
			OnUpgradeItemDisplayUpdated(this);
		}		
	}
	
	private void UpdateCostDisplay()
	{
		bool isUpgrading = IsUpgrading();
		
		if(isUpgrading)
		{
			//Fill in shields in cost box and change to shield
			m_currencySprite.spriteName = s_premiumCurrencySpriteName;
			UpgradingItem upgradingItem = UpgradeManager.Instance.getUpgradingItem(m_definition, GameState.CurrentHero);
			float hoursRemaining = (float)upgradingItem.TimeRemaining.TotalHours;
			// The gem price rounds the remaining hours up at 2 per hour. For example, 1.25 hours
			// gives 2.5, which rounds to 3, and 0.1 hours still costs 1.
			int gemCost = Mathf.CeilToInt(hoursRemaining*GemCostPerHour);
			
			//Fill in cost
			m_costLabel.text = gemCost.ToString("n0");
		}
		else
		{
			//Fill in exp in cost box
			m_currencySprite.spriteName = s_experienceSpriteName;
			m_costLabel.text = s_upgradeCost[m_definition.Level].ToString("n0");
		}
		
		m_currencySprite.MakePixelPerfect();
	}
	
	private void UpdateLevelDisplay()
	{
		bool isUpgrading = IsUpgrading();
		
		//Fill in current level
		m_levelLabel.text = m_definition.Level.ToString();
		
		// A tick is shown for each level already reached, plus the tick at index Level while that
		// level is training. For example, at level 3 while upgrading, ticks 0 to 3 are visible.
		for (int i = 0, iMax = m_levelTicks.Count; i < iMax; i++)
		{
			bool hasLevel = m_definition.Level > i;
			bool isUpgradingLevel = isUpgrading && (i == m_definition.Level);
			
			UISprite levelTick = m_levelTicks[i];
			levelTick.gameObject.SetActive(hasLevel || isUpgradingLevel);
			
			if(hasLevel)
			{
				//needed because the hue gets screwed up after the shake is done
				levelTick.alpha = 1;
				
				TweenAlpha tickAlphaTween = levelTick.GetComponent<TweenAlpha>();
				// Inside this branch isUpgradingLevel is always false, because hasLevel needs
				// Level > i, so reached ticks have their pulsing tween turned off.
				tickAlphaTween.enabled = isUpgradingLevel;
			}
		}
	}
	
	private void UpdateTrainingTimeLabel()
	{
		UpgradingItem upgradingItem = UpgradeManager.Instance.getUpgradingItem(m_definition, GameState.CurrentHero);
		if(upgradingItem != null)
		{
			m_trainingTimeLabel.text = upgradingItem.TimeLeft;
		}
	}

	public bool IsUpgrading()
	{
		// An upgrade counts as running only while UpgradeManager holds an item for this definition
		// and the current hero.
		return (UpgradeManager.Instance.getUpgradingItem(m_definition, GameState.CurrentHero) != null);
	}
	
	#region Handlers	
	
	private void OnUpgradeButtonPressed() 
	{
		int level = m_definition.Level;
		int cost = UpgradeCost[level];
		

		// Check to see if we are able to afford the upgrade
		CharacterDefinition hero = GameState.CurrentCharacterDefinition;
		// When experience is short, the store opens on the experience tab and nothing is spent.
		if(hero.ExperiencePoints < cost)
		{
			Debug.Log("Not enough experience");
			StorePopupPanel.Display(StorePopupPanel.DisplayType.Excelsiorbs, true);
			SfxLibrary.Instance.OnUiDeny();
			SfxLibrary.Instance.VoPurchaseNotifications(1);
			return;
		}
		
		hero.ExperiencePoints -= cost;
		// The start time is stamped on the definition; checkForUpgrades later uses it to tell that
		// an upgrade was begun.
		m_definition.TimeUpgradeStarted = GameState.NowTimeDateTime;	
		
		UpgradeManager.Instance.registerItem(new UpgradingItem(m_definition, GameState.CurrentHero, s_upgradeTimes[level]));
		
		// The redraw comes after registration, so IsUpgrading already returns true and the row
		// switches to the timer and the gem price.
		UpdateDisplay();
		GameState.Save();
		
		SfxLibrary.Instance.OnUiUnlockUpgrade();
		SfxLibrary.Instance.VoStatsUpgrade();
			
		Dictionary<string, string> eventDictionary = new Dictionary<string, string>();
          	eventDictionary.Add("UpgradeType", m_definition.UpgradeType);
          	eventDictionary.Add("FromLevel", m_definition.Level.ToString());
          	eventDictionary.Add("ToLevel", (m_definition.Level + 1).ToString());
        F84Flurry.LogEventWithParameters("On" + GameState.CurrentHero.ToString() + "UpgradeStarted", eventDictionary, false);
	}
	
	private void OnFinishNowButtonPressed() 
	{
		UpgradingItem upgradingItem = UpgradeManager.Instance.getUpgradingItem(m_definition, GameState.CurrentHero);
		
		if(upgradingItem == null)
		{
			Debug.Log("Couldn't find upgrade item");
			return;
		}
		
		// Check to see if we are able to finish instantly
		float hoursRemaining = (float)upgradingItem.TimeRemaining.TotalHours;	
		// Uses the same rounding as UpdateCostDisplay, so the charged price matches the price
		// shown.
		int gemCost = Mathf.CeilToInt(hoursRemaining*GemCostPerHour);
			
		if(GemTracker.Instance.Gems < gemCost)
		{
			Debug.Log("Not enough premium currency");
			StorePopupPanel.Display(StorePopupPanel.DisplayType.Shields, true);
			SfxLibrary.Instance.OnUiDeny();
			SfxLibrary.Instance.VoPurchaseNotifications(0);
			return;
		}
			
		GemTracker.Instance.Gems -= gemCost;
		// The row is redrawn here, and OnUpgradeFinished may also redraw it if the manager raises
		// its finish event.
		UpgradeManager.Instance.finishUpgrade(upgradingItem, true);

		UpdateDisplay();
		GameState.Save();
	}
	
	private void OnSelectButtonPressed() 
	{
		Debug.Log("Select button pressed");
		
		if(OnUpgradeItemPressed != null)
		{
			OnUpgradeItemPressed(this);
		}
	}
	
	private void OnUpgradeFinished(UpgradeableDefinition upgradeableDefinition, CharacterManager.Characters character)
	{
		if(character != GameState.CurrentHero)
		{
			return;
		}
		
		// Definitions are matched by Name, so any row showing the same upgrade name for the
		// current hero is refreshed.
		if(upgradeableDefinition.Name != m_definition.Name)
		{
			return;
		}
	
		UpdateDisplay();
	
		//Select it automatically
		if(upgradeableDefinition == m_definition && m_definition.Level == 1 && !m_definition.IsSelected)
			OnSelectButtonPressed();	
	}
	
	#endregion
	
	/// <summary>
	/// For a definition whose start time is stamped but which UpgradeManager is not tracking, this
	/// registers a new item using the timing for the current level, then redraws. DateTime.MinValue
	/// means no upgrade was started.
	/// </summary>
	public void checkForUpgrades()
	{
		if(m_definition.TimeUpgradeStarted != DateTime.MinValue)
		{
			int level = m_definition.Level;
			
			if(UpgradeManager.Instance.getUpgradingItem(m_definition, GameState.CurrentHero) == null)
			{
				UpgradeManager.Instance.registerItem(new UpgradingItem(m_definition, GameState.CurrentHero, s_upgradeTimes[level]));
			}
			
			UpdateDisplay();
		}
	}
	
	/// <summary>
	/// The help and close buttons flip which face is active; only one container is shown at a time.
	/// </summary>
	private void OnHelpButtonPressed() 
	{
		m_backContainer.SetActive(true);
		m_frontContainer.SetActive(false);
	}
	
	private void OnCloseButtonPressed() 
	{
		m_backContainer.SetActive(false);
		m_frontContainer.SetActive(true);
	}
	
	/// <summary>
	/// Toggles the isEnabled state of the four wired buttons together.
	/// </summary>
	public void EnableAllButtons(bool enable)
	{
		m_upgradeButton.isEnabled = enable;
		m_finishNowButton.isEnabled = enable;
		
		m_helpButton.isEnabled = enable;
		m_closeButton.isEnabled = enable;
	}
}
