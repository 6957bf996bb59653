/*
 * Shows one achievement as a row inside an NGUI scroll view and keeps the row as wide as the view.
 * SetAchievement stores the achievement and fills the labels, progress bar and tier markers.
 * OnEnable refills them so a row shown again reflects current progress. Each frame, Update looks
 * for a parent UIScrollView until one is found, caches it and resizes the widget to match it.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class AchievementListItem : MonoBehaviour
{
	public UILabel m_descriptionLabel;
	public UILabel m_rewardAmountLabel;
	public UILabel m_progressLabel;
	public UIProgressBar m_progressBar;
	public GameObject[] m_tierObjects;
	
	private Achievement m_achievement;
	private UIScrollView m_scrollView;
	private UIWidget m_widget;
	
	public int m_widthBuffer = 50;
	
	
	//-----------------------------------------------------------------
	public void SetAchievement(Achievement achievement)
	{
		m_achievement = achievement;
		UpdateCompletion();
	}
	
	//-----------------------------------------------------------------
	private void Awake()
	{
		m_widget = GetComponent<UIWidget>();
	}
	
	//-----------------------------------------------------------------
	private void OnEnable()
	{
		UpdateCompletion();
	}
	
	//-----------------------------------------------------------------
	private void Update()
	{
		UpdateScale();
	}

	//-----------------------------------------------------------------
	private void UpdateScale()
	{
		if(m_scrollView == null)
		{
			m_scrollView = GetComponentInParent<UIScrollView>();
		}

		if(m_scrollView == null)
		{
			return;
		}

		// Row width is the panel's visible width truncated to int minus the buffer, so a
		// 600.7-wide view with the default buffer of 50 gives 550. Only the width changes and the
		// height is kept.
		int width = (int)m_scrollView.panel.GetViewSize().x - m_widthBuffer;
		if(((int)m_widget.localSize.x) != width)
		{
			m_widget.SetDimensions(width, (int)m_widget.localSize.y);
			m_widget.SetDirty();
		}
	}

	//-----------------------------------------------------------------
	private void UpdateCompletion()
	{
		if(m_achievement != null)
		{
			m_descriptionLabel.text = m_achievement.Description;
			m_progressBar.value = m_achievement.PercentComplete;
			m_progressLabel.text = m_achievement.Value.ToString("n0")+"/"+m_achievement.Goal.ToString("n0");
			m_rewardAmountLabel.text = m_achievement.RewardAmount.ToString();
			
			for (int i = 0; i < m_tierObjects.Length; i++)
			{
				// Marker i shows once CurrentTier exceeds i, so tier 2 lights markers 0 and 1. A
				// complete achievement lights every marker.
				m_tierObjects[i].SetActive(m_achievement.CurrentTier > i || m_achievement.Complete);
			}
		}
	}
}
