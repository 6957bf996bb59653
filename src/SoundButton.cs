/*
 * Button that toggles mute on the scene's audio manager and shows localized sound on or off text.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class SoundButton : MonoBehaviour
{
	[SerializeField] private UILabel m_label;
	private AudioMgr m_audioManager;
	
	/// <summary>
	/// The click handler is added once in Awake, so enabling again does not add it twice.
	/// </summary>
	private void Awake()
	{
		UIButton uiButton = GetComponent<UIButton>();
		EventDelegate.Add(uiButton.onClick, OnButtonPressed);
	}
	
	private void OnEnable()
	{
		// The manager is looked up once and reused on later enables.
		if (m_audioManager == null)
		{
			m_audioManager = FindObjectOfType<AudioMgr>();
		}
		
		UpdateDisplay();
	}
	
	private void UpdateDisplay()
	{
		if (m_label != null)
		{
			m_label.text = Localization.Get(m_audioManager.Muted ? "BUTTON_SOUND_OFF" : "BUTTON_SOUND_ON");
		}
	}
	
	private void OnButtonPressed()
	{	
		if (m_audioManager != null)
		{
			if (m_audioManager.Muted)
			{
				m_audioManager.UnMuteAllSounds();
			}
			else
			{
				m_audioManager.MuteAllSounds();
			}
			
			UpdateDisplay();
		}
	}
}
