/*
 * Shows one upgradeable skill of the current character and lets the player unlock it with gems and
 * then equip or unequip it. Setting Definition fills the labels and icon and chooses which buttons
 * show. Unlocking spends gems, sets the level to 1, saves the game and raises the static
 * OnSkillUnlocked event. While enabled, each item listens to
 * UpgradeableDefinition.OnSelectionUpdated and re-checks its buttons when that fires, because the
 * number of equipped skills decides whether equip is allowed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI Item for the Character Skill List
/// </summary>
public class CharacterSkillListItem : MonoBehaviour
{
	private const int MaxSelectableSkills = 4;
	private const int SkillUnlockCost = 5;

	#region Events
	public delegate void SkillListItemHandler(UpgradeableDefinition definition);
	/// <summary>
	/// Static, so one subscription hears unlocks from every list item.
	/// </summary>
	public static event SkillListItemHandler OnSkillUnlocked;
	#endregion
	
	UpgradeableDefinition m_definition;

	public UpgradeableDefinition Definition
	{
		get
		{
			return m_definition;
		}
		
		set
		{
			m_definition = value;
			OnDefinitionSet();
		}
	}


	//------------------------------------------------
	public UILabel m_headerLabel;
	public UILabel m_descriptionLabel;
	public UILabel m_costLabel;
	public UISprite m_iconSprite;
	public UIButton m_unlockButton;
	public UIButton m_equipButton;
	public UIButton m_unequipButton;
	public GameObject m_lockedFooter;
	public GameObject m_slotsFullGameObject;
	public GameObject m_trainedGameObject;

	private int m_cost;

	public void SetIconSprite(string spriteName)
	{
		m_iconSprite.spriteName = spriteName;
		m_iconSprite.MakePixelPerfect();
	}

	//--------------------------------------------------------
	private void Awake()
	{
		EventDelegate.Add(m_unlockButton.onClick, OnUnlockButtonPressed);
		EventDelegate.Add(m_equipButton.onClick, OnEquipButtonPressed);
		EventDelegate.Add(m_unequipButton.onClick, OnUnequipButtonPressed);
	}
	
	//--------------------------------------------------------
	private void OnEnable()
	{
		// Subscribing only while enabled keeps hidden items from refreshing, and unsubscribing in
		// OnDisable keeps repeated enables from stacking handlers.
		UpgradeableDefinition.OnSelectionUpdated += OnDefinitionSelectionUpdated;
	}
	
	//--------------------------------------------------------
	private void OnDisable()
	{
		UpgradeableDefinition.OnSelectionUpdated -= OnDefinitionSelectionUpdated;
	}
	
	//--------------------------------------------------------
	private void OnUnlockButtonPressed()
	{
		// check the amounts against what we current have
		if(m_cost > GemTracker.Instance.Gems)
		{
			// not enough resources so try to purchase it.
			Debug.Log("Not enough gems");
			
			// Short on gems: the store popup opens and the deny sounds play, and nothing is
			// deducted or saved.
			StorePopupPanel.Display(StorePopupPanel.DisplayType.Shields, true);
			SfxLibrary.Instance.OnUiDeny();
			SfxLibrary.Instance.VoPurchaseNotifications(0);
		}
		else
		{
			// Gems are deducted and the level is set before GameState.Save, so the saved state
			// already includes the unlock.
			GemTracker.Instance.Gems -= m_cost;
			m_definition.Level = 1;
			UpdateDisplay();
			
			// save on unlock!
			GameState.Save();
			SfxLibrary.Instance.OnUiUnlockSkill();
			SfxLibrary.Instance.VoSkillUpgrade();
			
			if(OnSkillUnlocked != null){
				OnSkillUnlocked(m_definition);
			}

			// The analytics event name embeds the hero, so hero X logs "OnXSkillPurchased" with
			// the skill id as a parameter.
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("SkillId", m_definition.UpgradeType);
			F84Flurry.LogEventWithParameters("On"+GameState.CurrentHero.ToString()+"SkillPurchased", parameters, false);
		}
	}

	//--------------------------------------------------------
	private void OnEquipButtonPressed()
	{
		m_definition.IsSelected = true;
		SfxLibrary.Instance.OnUiConfirm();
	}
	
	//--------------------------------------------------------
	private void OnUnequipButtonPressed()
	{
		m_definition.IsSelected = false;
		SfxLibrary.Instance.OnUiBack();
	}
	
	//--------------------------------------------------------
	private void OnDefinitionSet()
	{
		UpdateDisplay();
	}

	//--------------------------------------------------------
	private void UpdateDisplay()
	{
		m_headerLabel.text = m_definition.Name;
		// The cost is the fixed constant 5 for every skill and does not depend on the definition.
		m_cost = SkillUnlockCost;
		
		m_costLabel.text = m_cost.ToString("n0");
		m_descriptionLabel.text = m_definition.Description;
		SetIconSprite(IconHelper.GetSpriteNameForSkillId(m_definition.UpgradeType));
		m_lockedFooter.SetActive(m_definition.Level == 0);

		UpdateEquipButtonDisplays();
	}

	//--------------------------------------------------------
	private void OnDefinitionSelectionUpdated(UpgradeableDefinition definition, bool selected)
	{
		UpdateEquipButtonDisplays();
	}

	//--------------------------------------------------------
	private void UpdateEquipButtonDisplays()
	{
		// Level 0 means locked, so all equip-related controls are hidden until the skill is
		// bought.
		bool locked = m_definition.Level == 0;
		
		if(locked)
		{
			m_equipButton.gameObject.SetActive(false);
			m_unequipButton.gameObject.SetActive(false);
			m_trainedGameObject.SetActive(false);
			m_slotsFullGameObject.SetActive(false);
		}
		else if(m_definition.IsSelected)
		{
			m_unequipButton.gameObject.SetActive(true);
			m_equipButton.gameObject.SetActive(false);
			m_trainedGameObject.SetActive(true);
			m_slotsFullGameObject.SetActive(false);
		}
		else
		{
			// Counts the selected skills across all of the current character's definitions.
			int count = 0;
			foreach(KeyValuePair<string, UpgradeableDefinition> kvp in GameState.CurrentCharacterDefinition.SkillDefinitions)
			{
				UpgradeableDefinition definition = kvp.Value;
				if(definition.IsSelected)	count++;
			}
			
			// Equip is allowed while fewer than 5 skills are selected. With 4 selected, equip is
			// enabled. With 5, it is greyed out and the slots-full marker shows.
			bool slotAvailable = count < 5;
			m_equipButton.gameObject.SetActive(true);
			m_equipButton.isEnabled = slotAvailable;
			m_unequipButton.gameObject.SetActive(false);
			m_trainedGameObject.SetActive(slotAvailable);
			m_slotsFullGameObject.SetActive(!slotAvailable);
		}
	}
}
