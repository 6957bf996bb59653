/*
 * A yes/no dialog: each button hides the panel through PanelManager, then runs its stored
 * callback, and Escape counts as No. Each callback is cleared before it is called, so one
 * assignment fires at most once, and a callback may set a new one or reopen the dialog. The button
 * sound plays only when a callback was set.
 */
using UnityEngine;
using System;

public class ConfirmDialogPanel : MonoBehaviour 
{
	private Action m_onConfirm;
	public Action OnConfirm
	{
		set {m_onConfirm = value;}
	}
	
	private Action m_onNoConfirm;
	public Action OnNoConfirm
	{
		set {m_onNoConfirm = value;}
	}
	
	[SerializeField] private UILabel m_header;
	[SerializeField] private UIButton m_yesButton;
	[SerializeField] private UIButton m_noButton;
	
	public string HeaderText
	{
		get { return m_header.text; }
		set { m_header.text = value; }
	}
	
	public void Awake()
	{
		EventDelegate.Add(m_yesButton.onClick, onYesButton);
		EventDelegate.Add(m_noButton.onClick, onNoButton);
	}
	
	private void onYesButton()
	{
		PanelManager.Instance.RemovePanel(gameObject);
		
		if(m_onConfirm != null)
		{
			Action confirm = m_onConfirm;
			m_onConfirm = null;
			confirm();
		
			SfxLibrary.Instance.OnUiConfirm();
		}
	}
	
	private void onNoButton()
	{
		PanelManager.Instance.RemovePanel(gameObject);
		
		if(m_onNoConfirm != null)
		{
			Action onNoConfirm = m_onNoConfirm;
			m_onNoConfirm = null;
			onNoConfirm();
		
			SfxLibrary.Instance.OnUiBack();
		}
	}
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			onNoButton();
		}
	}
}
