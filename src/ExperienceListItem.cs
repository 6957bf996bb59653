/*
 * One store entry that sells a fixed amount of experience for a fixed gem price. Both values are
 * set on the component in the scene. Buying checks the gem balance, moves the currency, saves the
 * game and logs an analytics event.
 */
using UnityEngine;

public class ExperienceListItem : MonoBehaviour
{
	[SerializeField]
	private int m_cost;
	[SerializeField]
	private int m_amount;
	[SerializeField]
	private UILabel m_headerLabel;
	[SerializeField]
	private UILabel m_amountLabel;
	[SerializeField]
	private UILabel m_costLabel;
	[SerializeField]
	private UIButton m_buyButton;
	
	private void Awake ()
	{
		EventDelegate.Add(m_buyButton.onClick, OnBuyButtonPressed);
	}
	
	private void OnEnable()
	{
		UpdateDisplay();
	}

	private void UpdateDisplay()
	{
		// Fill in amount
		m_amountLabel.text = m_amount.ToString("n0");
		
		// Fill in cost
		m_costLabel.text = m_cost.ToString("n0");
	}
	
	private void OnBuyButtonPressed() 
	{
		// Can we afford premium currency?
		if(GemTracker.Instance.Gems < m_cost)
		{
			// Show store popup
			StorePopupPanel.Display(StorePopupPanel.DisplayType.Shields, true);
			
			SfxLibrary.Instance.VoPurchaseNotifications(0);
			return;
		}
		
		// Subtract the currency
		GemTracker.Instance.Gems -= m_cost;
		
		// Give player the experience
		GameState.CurrentCharacterDefinition.ExperiencePoints += m_amount;
		
		// Save game state
		GameState.Save();
		
		SfxLibrary.Instance.OnUiPurchase();
		
		// Flurry Event
		System.Collections.Generic.Dictionary<string, string> eventDictionary = new System.Collections.Generic.Dictionary<string, string>();
      	eventDictionary.Add("Hero", GameState.CurrentHero.ToString());
      	// The Amount parameter holds the gem cost, formatted with digit separators.
      	eventDictionary.Add("Amount", m_cost.ToString("n0"));
    	F84Flurry.LogEventWithParameters("OnExperiencePurchased", eventDictionary, false);
	}
}
