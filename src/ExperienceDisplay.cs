/*
 * Shows the current hero's experience points, counting up or down over half a second when they
 * change. It follows hero switches by moving its subscription from the old hero's definition to
 * the new one. The optional get-more button opens the store popup or switches a tab.
 */
using UnityEngine;

public class ExperienceDisplay : MonoBehaviour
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

	/// <summary>
	/// Guards the first enable. OnEnable runs before Start, so the first subscription and first
	/// draw happen in Start, and later enables do them in OnEnable.
	/// </summary>
	private bool m_initialized;
	private int m_previousExpAmount;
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
		
		if(m_initialized)
		{
			// Paired with the unsubscribe in OnDisable, so the handler is attached to the current
			// hero only while enabled.
			GameState.CurrentCharacterDefinition.OnExperienceChange += OnExperienceChanged;
		}
		
		GameState.OnCurrentHeroChanged += OnHeroChanged;
	}
	
	private void OnDisable()
	{
		GameState.CurrentCharacterDefinition.OnExperienceChange -= OnExperienceChanged;
		
		GameState.OnCurrentHeroChanged -= OnHeroChanged;
	}

	private void Start()
	{
		m_initialized = true;
		
		GameState.CurrentCharacterDefinition.OnExperienceChange += OnExperienceChanged;
		
		UpdateAmountLabel(false);
	}
	
	private void OnHeroChanged(CharacterManager.Characters previousHero, CharacterManager.Characters newHero)
	{
		CharacterManager.GetCharacterDefinition(previousHero).OnExperienceChange -= OnExperienceChanged;
			
		CharacterManager.GetCharacterDefinition(newHero).OnExperienceChange += OnExperienceChanged;
			           
		// The button's enabled state follows whether the new hero is recruited, but only once the
		// tutorial is complete.
		if(m_getMoreButton != null && GameTutorial.TutorialManager.Instance.TutorialComplete)
		{
			m_getMoreButton.isEnabled = CharacterManager.GetCharacterDefinition(newHero).IsRecruited;
		}
		
		UpdateAmountLabel(false);
	}
	
	private void OnExperienceChanged(int experience)
	{
		UpdateAmountLabel(true);
	}

	private void UpdateAmountLabel(bool animated = false)
	{
		if(!m_initialized)
		{
			return;
		}
		// An animated update only arms the count from the last shown value to the new total;
		// Update writes the label over the next half second.
		if(animated)
		{
			m_from = m_previousExpAmount;
			m_to = GameState.CurrentCharacterDefinition.ExperiencePoints;
			m_timeRemaining = CountTime;
		}
		else
		{
			m_amountLabel.text = GameState.CurrentCharacterDefinition.ExperiencePoints.ToString("n0");
		}
		// Stored on every call, so the next animated count starts from this value.
		m_previousExpAmount = GameState.CurrentCharacterDefinition.ExperiencePoints;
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
			
			// The count runs linearly from m_from to m_to. For example, from 1000 to 2000, after
			// 0.25 of 0.5 seconds the label shows 1500.
			int lerpValue = (int)Mathf.Lerp(m_from, m_to, (CountTime-m_timeRemaining)/CountTime);
			
			m_amountLabel.text = lerpValue.ToString("n0");
		}
	}

	private void OnGetMoreButtonPressed()
	{
		if(m_getMoreType == GetMoreType.Popup)
		{
			StorePopupPanel.Display(StorePopupPanel.DisplayType.Excelsiorbs, false);
			SfxLibrary.Instance.VoPurchaseNotifications(1);
		}
		else
		{
		     m_getMoreTabManager.SetTab(m_getMoreTabIndex, true);
		}
    }
}
