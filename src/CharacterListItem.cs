/*
 * Gives callers one character row's labels and buttons, which are assigned in the inspector, so
 * they can set its texts and attach click handlers. The row adds no handlers of its own. The
 * selection marker is hidden in Awake and after that changes only through showMarker.
 */
using UnityEngine;

public class CharacterListItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_nameLabel;

	[SerializeField]
	private UILabel m_recruitingLabel;

	[SerializeField]
	private UIButton m_recruitButton;

	[SerializeField]
	private UIButton m_upgradeButton;

	[SerializeField]
	private UIButton m_finishNowButton;

	[SerializeField]
	private UIButton m_selectionButton;

	[SerializeField]
	private GameObject m_selectionMarker;
	
	//--------------------------------------------------------
	#region Properties

	public string NameText
	{
		get
		{
			return m_nameLabel.text;
		}
		set
		{
			m_nameLabel.text = value;
		}
	}
	
	public string RecruitingText
	{
		get
		{
			return m_recruitingLabel.text;
		}
		
		set
		{
			m_recruitingLabel.text = value;
		}
	}

	/// <summary>
	/// The buttons are returned as they are, so any onClick wiring is done by the caller.
	/// </summary>
	public UIButton RecruitButton
	{
		get
		{
			return m_recruitButton;
		}
	}

	public UIButton UpgradeButton
	{
		get
		{
			return m_upgradeButton;
		}
	}

	public UIButton FinishNowButton
	{
		get
		{
			return m_finishNowButton;
		}
	}

	public UIButton SelectionButton
	{
		get
		{
			return m_selectionButton;
		}
	}

	#endregion

	//--------------------------------------------------------
	private void Awake()
	{
		m_selectionMarker.SetActive(false);
	}

	//--------------------------------------------------------
	public void showMarker(bool showMarker)
	{
		// The parameter shares the method's name, so inside the body it is the bool argument.
		m_selectionMarker.SetActive(showMarker);
	}

	//--------------------------------------------------------
	public void setTimeForRecruitText(string time) 
	{
		// Writes the same label as the RecruitingText setter.
		m_recruitingLabel.text = time;
	}
}
