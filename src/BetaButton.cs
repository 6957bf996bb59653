/*
 * Clicking the attached UIButton clears every open panel through PanelManager and then opens the
 * registration panel.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class BetaButton : MonoBehaviour
{
	private void Awake()
	{
		UIButton button = GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, OnButtonPressed);
		
		Destroy(gameObject);
	}
	
	private void OnButtonPressed()
	{
		PanelManager.Instance.RemoveAllPanels();
		PanelManager.Instance.AddPanel("RegistrationPanel");
	}
}
