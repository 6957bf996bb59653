/*
 * Hooks the required UIButton's click so each click is logged and then opens a new browser window
 * by running JavaScript in the hosting web page.
 */
using UnityEngine;

[RequireComponent (typeof (UIButton))]
public class DownloadFullAppButton : MonoBehaviour
{
	/* Private Properties
	***************************************/
	
	private UIButton m_button;
	
	
	/* Start / End methods
	***************************************/
	
	private void Awake()
	{
		m_button = GetComponent<UIButton>();
		
		EventDelegate.Add(m_button.onClick, OnDownloadFullAppButtonClick);
	}
	
	private void OnDownloadFullAppButtonClick()
	{
		Debug.Log("OnDownloadFullAppButtonClick()");
		
		Application.ExternalEval("window.open('https://itunes.apple.com/us/app/hero-command/idAPP_STORE_ID?mt=8&at=AFFILIATE_TOKEN');");
	}
}
