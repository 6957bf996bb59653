/*
 * Confirmation panel for a recharge. The recharge button raises OnRecharge when the player has at
 * least RechargeCost gems, or otherwise opens the shields store popup with its alert. The close
 * button and the Escape key both raise OnClose.
 */
using UnityEngine;

public class RechargeEnergyPanel : MonoBehaviour 
{
	private const int RechargeCost = 1;
	
	[SerializeField] private UIButton m_rechargeButton;
	[SerializeField] private UIButton m_closeButton;
	
	public delegate void RechargeHandler();
	public event RechargeHandler OnRecharge;
	
	public delegate void CloseHandler();
	public event CloseHandler OnClose;
	
	private void Awake() 
	{
		EventDelegate.Set(m_rechargeButton.onClick, OnRechargeButtonClick);
		EventDelegate.Set(m_closeButton.onClick, OnCloseButtonClick);
		
		SfxLibrary.Instance.OnUiAlert();
	}
	
	private void OnRechargeButtonClick() 
	{
		if(GemTracker.Instance.Gems < RechargeCost)
		{
			StorePopupPanel.Display(StorePopupPanel.DisplayType.Shields, true);
			SfxLibrary.Instance.VoPurchaseNotifications(0);
        }
		else
		{
		    // Both the event and the recharge sound need a subscriber, so with no listener a click
		    // with enough gems does nothing.
		    if(OnRecharge != null)
			{
				OnRecharge();
				SfxLibrary.Instance.OnUiRecharge();
			}
		}
	}
	
	private void OnCloseButtonClick() 
	{
		if(OnClose != null)
		{
			OnClose();
			SfxLibrary.Instance.OnUiBack();
		}
	}
	
	private void Update() 
	{
		 if (Input.GetKeyDown(KeyCode.Escape)) 
		 {
			 OnCloseButtonClick();
		 }
	}
}
