/*
 * Shows one hero row: its name, its portrait and either a recruit offer with its gem cost, a
 * select button, or a selected marker. Setting Definition refreshes the row, and so does every
 * current hero change while the row is enabled. Recruiting spends gems, marks the definition
 * recruited, saves, and raises the static HeroRecruitEvent that HeroCommandPanel listens to.
 */
using UnityEngine;

public class HeroListItem : MonoBehaviour 
{
	public delegate void HeroRecruitHandler();
	public static event HeroRecruitHandler HeroRecruitEvent;

	private const int s_recruitCost = 3; // 3 gems
	private const int s_finishNowCost = 5; // 5 gems

	[SerializeField] private UIButton m_recruitButton;
	[SerializeField] private UIButton m_selectButton;
	[SerializeField] private UIButton m_infoButton;
	[SerializeField] private UILabel m_headerLabel;
	[SerializeField] private UILabel m_recruitTimeLabel;
	[SerializeField] private UILabel m_selectedLabel;
	[SerializeField] private UILabel m_costLabel;
	[SerializeField] private UISprite m_currencySprite;
	[SerializeField] private UITexture m_heroTexture;

	private CharacterDefinition m_definition;
	public CharacterDefinition Definition
	{
		// Write-only; the row needs this set before it can display anything, because UpdateDisplay
		// reads the definition.
		set 
		{ 
			m_definition = value;
			OnDefinitionSet();
		}
	}

	private void OnDefinitionSet()
	{
		UpdateDisplay();
	}

	void Awake()
	{
		EventDelegate.Add( m_recruitButton.onClick, OnRecruitButtonPressed);
		EventDelegate.Add( m_selectButton.onClick, OnSelectButtonPressed);
		EventDelegate.Add( m_infoButton.onClick, OnInfoButtonPressed);
	}

	void OnEnable()
	{
		GameState.OnCurrentHeroChanged += OnCurrentHeroChanged;
	}
	
	void OnDisable()
	{
		GameState.OnCurrentHeroChanged -= OnCurrentHeroChanged;

		this.CancelInvoke("UpdateRecruitTimeLabel");
	}

	private void UpdateDisplay()
	{
		// Three cases: unrecruited shows the recruit button, cost and currency icon; recruited but
		// not current shows the select button; current shows the selected label.
		bool recruited = m_definition.IsRecruited;
		bool selected = GameState.CurrentCharacterDefinition == m_definition;

		m_recruitButton.gameObject.SetActive( !recruited );
		m_selectButton.gameObject.SetActive( recruited && !selected );

		m_costLabel.gameObject.SetActive( !recruited );
		m_currencySprite.gameObject.SetActive( !recruited );
		m_selectedLabel.gameObject.SetActive( selected );

		m_headerLabel.text = CharacterManager.GetCharacterName( m_definition.CharacterClass );
		m_heroTexture.MakePixelPerfect();

		if ( !recruited )
			m_costLabel.text = s_recruitCost.ToString("n0");
	}
	
	private void OnCurrentHeroChanged( CharacterManager.Characters previousHero, CharacterManager.Characters newHero )
	{
		UpdateDisplay();
	}
	
	private void OnRecruitButtonPressed()
	{
		int recruitCost = s_recruitCost; // we may eventually have variable recruit costs
		// With 2 gems against a cost of 3 the press is ignored with no feedback.
		if ( GemTracker.Instance.Gems < recruitCost )
			return;

		GemTracker.Instance.Gems -= recruitCost;
		m_definition.IsRecruited = true;

		UpdateDisplay();
		// The save happens before listeners hear of the recruit, so they see the stored state.
		GameState.Save();

		if (HeroRecruitEvent != null) HeroRecruitEvent();
	}
	
	private void OnSelectButtonPressed()
	{
		// Only sets the current hero; the row's own refresh comes through OnCurrentHeroChanged.
		GameState.CurrentHero = m_definition.CharacterClass;
	}
	
	private void OnInfoButtonPressed()
	{
	}
}
