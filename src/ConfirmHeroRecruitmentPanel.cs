/*
 * Asks the player to confirm spending shields on a hero. Display activates the panel and fills in
 * the hero art, colour modifiers and cost labels. Confirm raises the static OnConfirmRecruitment
 * event with the stored hero, then hides the panel. Close or Escape only hides it and plays the
 * back sound. Because the event is static, listeners receive confirmations from any instance.
 */
using UnityEngine;

public class ConfirmHeroRecruitmentPanel : MonoBehaviour
{
	public delegate void ConfirmHeroRecruitmentHandler(CharacterManager.Characters hero);
	public static event ConfirmHeroRecruitmentHandler OnConfirmRecruitment;
	
	[SerializeField] private HeroTextureSwapper m_heroTextureSwapper;
	[SerializeField] private HeroWidgetColorModifier[] m_colorModifiers;
	[SerializeField] private UILabel m_descriptionLabel;
	[SerializeField] private UIButton m_confirmButton;
	[SerializeField] private UIButton m_closeButton;
	[SerializeField] private UILabel m_costLabel;

	private CharacterManager.Characters m_hero;
	
	public static void Display(CharacterManager.Characters hero, int cost)
	{
		GameObject panel = PanelManager.Instance.AddPanel("ConfirmHeroRecruitmentPanel");
		ConfirmHeroRecruitmentPanel script = panel.GetComponent<ConfirmHeroRecruitmentPanel>();
		script.DisplayForHero(hero, cost);
	}
	
	private void Awake()
	{
		EventDelegate.Add(m_confirmButton.onClick, OnConfirmButtonPressed);
		EventDelegate.Add(m_closeButton.onClick, OnCloseButtonPressed);
	}
	
	/// <summary>
	/// Example: a cost of 250 gives the text "Are you sure you want to use 250 shields to recruit
	/// this hero?" and a cost label of "250". m_hero is kept for the confirm event.
	/// </summary>
	public void DisplayForHero(CharacterManager.Characters hero, int cost)
	{
		m_hero = hero;
		
		m_heroTextureSwapper.SetHero(hero);
		
		int numColorModifiers = m_colorModifiers.Length;
		for(int i = 0; i < numColorModifiers; i++)
		{
			m_colorModifiers[i].SetHero(hero);
		}		
		
		m_descriptionLabel.text = "Are you sure you want to use " + cost.ToString() + " shields to recruit this hero?";
		
		m_costLabel.text = cost.ToString();
	}
	
	private void OnConfirmButtonPressed()
	{
		// Listeners run while the panel is still active; it is removed afterwards.
		if(OnConfirmRecruitment != null)
		{
			OnConfirmRecruitment(m_hero);
		}
		
		PanelManager.Instance.RemovePanel(this.gameObject);
	}
	
	private void OnCloseButtonPressed()
	{
		PanelManager.Instance.RemovePanel(this.gameObject);
		SfxLibrary.Instance.OnUiBack();
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Sends Escape through the close button's own OnClick handling, so it reaches
			// OnCloseButtonPressed the same way a real press would.
			m_closeButton.SendMessage("OnClick");
		}
	}
}
