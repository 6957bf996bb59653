/*
 * Switches between tab buttons. It activates the default tab on enable and the clicked tab
 * afterwards, deactivating the previous one, and deactivates the current tab on disable.
 */
using UnityEngine;

public class TabManager : MonoBehaviour
{
	[SerializeField] private TabButton[] m_buttons;
	[SerializeField] private int m_defaultTabIndex;
	
	private int m_currentTabIndex;
	
	private void Awake()
	{
		for (int i = 0, ilen = m_buttons.Length; i < ilen; i++)
		{
			TabButton button = m_buttons[i];
			
			UIButton uiButton = button.GetComponent<UIButton>();
			// Copied on each pass so that each click closure captures its own index rather than
			// the shared loop variable.
			int buttonIndex = i;
			EventDelegate.Add(uiButton.onClick, () =>
			{
				OnTabButtonPressed(buttonIndex);
			});
		}
	}
	
	private void OnEnable()
	{
		m_currentTabIndex = m_defaultTabIndex;
		m_buttons[m_currentTabIndex].Activate();
	}
	
	private void OnTabButtonPressed(int index)
	{	
		SetTab(index);
	}
	
	public void SetTab(int index, bool playSndFx = true)
	{
		// Choosing the current tab again does nothing and plays no sound.
		if (index == m_currentTabIndex)
		{
			return;
		}
		
		m_buttons[m_currentTabIndex].Deactivate();
		m_buttons[index].Activate();
		m_currentTabIndex = index;
		
		if (playSndFx)
		{
			SfxLibrary.Instance.OnUiConfirm();
		}
	}
	
	private void OnDisable()
	{
		m_buttons[m_currentTabIndex].Deactivate();
	}
}
