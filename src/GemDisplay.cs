/*
 * Shows the gem balance, counting to a new value over half a second whenever GemTracker reports a
 * change. The optional get-more button opens the gem store popup or switches a tab. It listens to
 * GemTracker only while enabled.
 */
using UnityEngine;

public class GemDisplay : MonoBehaviour
{
	private const float CountTime = 0.5f;

	public enum GetMoreType
	{
		Popup,
		Tab
	}
	
	[SerializeField]
	private UILabel m_amountLabel;
	[SerializeField]
	private UIButton m_getMoreButton;
	[SerializeField]
	private GetMoreType m_getMoreType;
	[SerializeField]
	private TabManager m_getMoreTabManager;
	[SerializeField]
	private int m_getMoreTabIndex;
	
	private int m_previousGemAmount;
	private int m_from;
	private int m_to;
	private float m_timeRemaining;
	
	private void Awake()
	{
		if(m_getMoreButton != null)
		{
			EventDelegate.Add(m_getMoreButton.onClick, OnGetMoreButtonPressed);
		}
		
	}

	private void OnEnable()
	{
		// A count left unfinished when the display was hidden stops here.
		m_timeRemaining = 0.0f;
		UpdateAmountLabel(false);
		
		GemTracker.OnGemsUpdated += OnGemsUpdated;
	}
	
	private void OnDisable()
	{
		GemTracker.OnGemsUpdated -= OnGemsUpdated;
	}

	private void OnGemsUpdated()
	{
		UpdateAmountLabel(true);
	}

	private void UpdateAmountLabel(bool animated = false)
	{
		if(animated)
		{
			m_from = m_previousGemAmount;
			m_to = GemTracker.Instance.Gems;
			m_timeRemaining = CountTime;
		}
		else
		{
			m_amountLabel.text = GemTracker.Instance.Gems.ToString("n0");
		}
		// Stored on every call, so the next animated count starts from the last balance.
		m_previousGemAmount = GemTracker.Instance.Gems;
	}
	
	private void Update()
	{
		if(m_timeRemaining > 0.0f)
		{
			m_timeRemaining -= Time.deltaTime;
			
			if(m_timeRemaining < 0.0f)
			{
				m_timeRemaining = 0.0f;
			}
			
			// The count runs linearly from m_from to m_to. For example, from 40 to 10, halfway
			// through the label shows 25.
			int lerpValue = (int)Mathf.Lerp(m_from, m_to, (CountTime-m_timeRemaining)/CountTime);
			
			m_amountLabel.text = lerpValue.ToString("n0");
		}
	}
	
	private void OnGetMoreButtonPressed()
	{
		if(m_getMoreType == GetMoreType.Popup)
		{
			StorePopupPanel.Display(StorePopupPanel.DisplayType.Shields, false);
			SfxLibrary.Instance.VoPurchaseNotifications(0);
		}
		else
		{
		     m_getMoreTabManager.SetTab(m_getMoreTabIndex, true);
		}
    }
}
