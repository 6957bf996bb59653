/*
 * Popup store that pauses gameplay while shown and blocks input during purchases, as the store
 * panel does. Display adds the panel through PanelManager, chooses which "not enough" alert is
 * shown and which group of items is numbered first. The pause and the event subscriptions are tied
 * to OnEnable and OnDisable, so closing the popup resumes gameplay.
 */
using UnityEngine;

public class StorePopupPanel : MonoBehaviour 
{
	public enum DisplayType
	{
		Excelsiorbs,
		Shields
	}
	
	[SerializeField] private UIButton m_closeButton;
	
	[SerializeField] private UIGrid m_itemGrid;
	[SerializeField] private GameObject[] m_shieldItems;
	[SerializeField] private GameObject[] m_experienceItems;
	
	[SerializeField] private UIGrid m_alertGrid;
	[SerializeField] private GameObject m_notEnoughExpAlert;
	[SerializeField] private GameObject m_notEnoughShieldsAlert;
	
	public static void Display(DisplayType displayType, bool withAlert = false)
	{
		GameObject panelGob = PanelManager.Instance.AddPanel("StorePopupPanel");
		StorePopupPanel panel = panelGob.GetComponent<StorePopupPanel>();
		
		panel.UpdateDisplay(displayType, withAlert);
	}
	
	/// <summary>
	/// Only the alert for the chosen type can show, and only when withAlert is true; the other
	/// alert is always hidden.
	/// </summary>
	public void UpdateDisplay(DisplayType displayType, bool withAlert = false)
	{
		switch (displayType)
		{
		case DisplayType.Excelsiorbs:
			m_notEnoughExpAlert.SetActive(withAlert);
			m_notEnoughShieldsAlert.SetActive(false);
			break;
		case DisplayType.Shields:
			m_notEnoughShieldsAlert.SetActive(withAlert);
			m_notEnoughExpAlert.SetActive(false);
			break;
		}
		
		int expCount = m_experienceItems.Length;
		int shieldCount = m_shieldItems.Length;
		
		for (int i = 0; i < shieldCount; i++)
		{
			GameObject itemGob = m_shieldItems[i];
			// Items are renamed with position numbers before Reposition runs. For example, with 3
			// shield and 2 experience items, Shields names the shields 1 to 3 and the experience
			// items 4 to 5, while Excelsiorbs names the experience items 1 to 2 and the shields 3
			// to 5.
			itemGob.name = displayType == DisplayType.Shields ? (i + 1).ToString() : (i + 1 + expCount).ToString();
		}
		
		for (int i = 0; i < expCount; i++)
		{
			GameObject itemGob = m_experienceItems[i];
			itemGob.name = displayType == DisplayType.Excelsiorbs ? (i + 1).ToString() : (i + 1 + shieldCount).ToString();
		}
		
		m_alertGrid.Reposition();
		m_itemGrid.Reposition();
	}
	
	private void Awake() 
	{
		EventDelegate.Add(m_closeButton.onClick, OnCloseButtonPressed);
	}
	
	private void OnEnable() 
	{
		if (GameplayManager.Instance != null)
		{
			GameplayManager.Instance.PauseGameplay();
		}
		
		PanelManager.Instance.RemovePanel("InputBlockerPanel");
		
		F84IAPManager.PurchaseStartedEvent += OnPurchaseStarted;
		F84IAPManager.PurchaseSuccessfulEvent += OnPurchaseSuccessful;
		F84IAPManager.PurchaseFailedEvent += OnPurchaseFailed;
		
		Invoke("RequestProductData", 0.01f);
	}
	
	private void OnDisable() 
	{
		if (GameplayManager.Instance != null)
		{
			GameplayManager.Instance.ResumeGameplay();
		}
		
		F84IAPManager.PurchaseStartedEvent -= OnPurchaseStarted;
		F84IAPManager.PurchaseSuccessfulEvent -= OnPurchaseSuccessful;
		F84IAPManager.PurchaseFailedEvent -= OnPurchaseFailed;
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
	
	private void OnCloseButtonPressed()
	{
		PanelManager.Instance.RemovePanel(gameObject);
		SfxLibrary.Instance.OnUiBack();
	}
	
	private void RequestProductData() 
	{
		F84IAPManager.RequestProductData(GameState.ProductIDs);
	}
	
	private void Update() 
	{
		// Escape closes the popup only while the input blocker is not active in the hierarchy, so
		// it is ignored during a purchase.
		if (Input.GetKeyDown(KeyCode.Escape) && !PanelManager.Instance.GetPanel("InputBlockerPanel").activeInHierarchy) 
		{
			OnCloseButtonPressed();
		}
	}
	
	private void OnApplicationPause(bool paused)
	{
		if (paused == true)
			return;
		
		PanelManager.Instance.RemovePanel("InputBlockerPanel");
	}
}
