/*
 * Shows one premium-currency purchase entry and drives its buy button from the F84IAPManager
 * events. OnEnable fills the title and amount from the debug product list and disables the entry.
 * A successful product-data request then fills in the price and re-enables it, and the purchase
 * started, successful and failed events disable and re-enable it around a purchase. The events are
 * subscribed in OnEnable and unsubscribed in OnDisable, so a hidden entry reacts to none of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PremiumCurrencyListItem : MonoBehaviour 
{
	[SerializeField] private string m_productID;
	[SerializeField] private UILabel m_headerLabel;
	[SerializeField] private UILabel m_amountLabel;
	[SerializeField] private UILabel m_costLabel;
	[SerializeField] private UIButton m_buyButton;
	
	private UIWidget m_widget;
	
	/// <summary>
	/// Write-only switch: false dims the widget to 40% opacity and disables the buy button, and
	/// true restores full opacity and enables it.
	/// </summary>
	private bool IsIAPActive
	{
		set 
		{
			m_widget.alpha = value ? 1.0f : 0.4f;
			m_buyButton.isEnabled = value;
		}
	}
	
	private void Awake()
	{
		m_widget = GetComponent<UIWidget>();
		EventDelegate.Add(m_buyButton.onClick, OnBuyButtonPressed);
	}
	
	private void OnEnable() 
	{
		// Subscribe to the F84IAP events
		F84IAPManager.RequestProductDataSuccessfulEvent += OnRequestProductDataSuccessful;
		F84IAPManager.PurchaseStartedEvent += OnPurchaseStarted;
		F84IAPManager.PurchaseSuccessfulEvent += OnPurchaseSuccessful;
		F84IAPManager.PurchaseFailedEvent += OnPurchaseFailed;
		
		foreach (var iap in F84IAPManager.DebugProducts) 
		{
			if (iap.ProductID.Equals(m_productID)) 
			{
				m_headerLabel.text = iap.Title;
				// The amount comes from GameState.ProductAmounts rather than from the debug
				// product, and the cost stays blank until real product data arrives.
				m_amountLabel.text = GameState.ProductAmounts[m_productID].ToString();
				m_costLabel.text = string.Empty;
				break;
			}
		}
		
		// Keep all iaps off for now.
		IsIAPActive = false;
	}
	
	private void OnDisable() 
	{
		// Unsubscribe from the F84IAP events
		F84IAPManager.RequestProductDataSuccessfulEvent -= OnRequestProductDataSuccessful;
		F84IAPManager.PurchaseStartedEvent -= OnPurchaseStarted;
		F84IAPManager.PurchaseSuccessfulEvent -= OnPurchaseSuccessful;
		F84IAPManager.PurchaseFailedEvent -= OnPurchaseFailed;
	}
	
	private void OnRequestProductDataSuccessful(List<F84IAPManager.IAPProduct> iaps)
	{
		foreach (var iap in iaps) 
		{
			if (iap.ProductID.Equals(m_productID)) 
			{
				m_headerLabel.text = iap.Title;
				m_costLabel.text = iap.FormattedPrice;
				IsIAPActive = true;
				break;
			}
		}
	}
	
	private void OnPurchaseStarted()
	{
		IsIAPActive = false;
	}
	
	private void OnPurchaseSuccessful(string productID)
	{
		IsIAPActive = true;
	}
	
	private void OnPurchaseFailed()
	{
		IsIAPActive = true;
	}
	
	private void OnBuyButtonPressed()
	{
		// The analytics event is logged straight after the purchase request, so it records an
		// attempt, not a completed purchase.
		F84IAPManager.PurchaseProduct(m_productID);
		
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Amount", GameState.ProductAmounts[m_productID].ToString());
		parameters.Add("Hero", GameState.CurrentHero.ToString());
		
		F84Flurry.LogEventWithParameters("OnPremiumCurrencyPurchasedStarted", parameters, false);
	}
}
