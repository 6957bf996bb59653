/*
 * Blocks input while a store purchase is in progress. On enable it clears any leftover
 * InputBlockerPanel, subscribes to the purchase events and requests product data 0.01 s later. A
 * purchase start adds the blocker, success or failure removes it, and returning from an
 * application pause removes it too.
 */
using UnityEngine;

public class StorePanel : MonoBehaviour 
{
	private void OnEnable() 
	{
		PanelManager.Instance.RemovePanel("InputBlockerPanel");
		
		F84IAPManager.PurchaseStartedEvent += OnPurchaseStarted;
		F84IAPManager.PurchaseSuccessfulEvent += OnPurchaseSuccessful;
		F84IAPManager.PurchaseFailedEvent += OnPurchaseFailed;
		
		Invoke("RequestProductData", 0.01f);
	}
	
	private void OnDisable() 
	{
		F84IAPManager.PurchaseStartedEvent -= OnPurchaseStarted;
		F84IAPManager.PurchaseSuccessfulEvent -= OnPurchaseSuccessful;
		F84IAPManager.PurchaseFailedEvent -= OnPurchaseFailed;
	}
	
	private void RequestProductData() 
	{
		F84IAPManager.RequestProductData(GameState.ProductIDs);
	}
	
	private void OnPurchaseStarted()
	{
		PanelManager.Instance.AddPanel("InputBlockerPanel");
	}
	
	private void OnPurchaseSuccessful(string productID)
	{
		PanelManager.Instance.RemovePanel("InputBlockerPanel");
	}
	
	private void OnPurchaseFailed()
	{
		PanelManager.Instance.RemovePanel("InputBlockerPanel");
	}
	
	private void OnApplicationPause(bool paused)
	{
		if (paused == true)
			return;
		
		PanelManager.Instance.RemovePanel("InputBlockerPanel");
	}
}
