/*
 * Tab button whose sprite shows default, activated or disabled art. m_activated remembers the last
 * Activate or Deactivate call, so enabling the button again restores the matching sprite.
 */
using UnityEngine;

public class TabButton : MonoBehaviour
{
	[SerializeField] private UISprite m_sprite;
	[SerializeField] private string m_defaultSpriteName;
	[SerializeField] private string m_activatedSpriteName;
	[SerializeField] private string m_deactivateSpriteName;
	
	private bool m_activated;
	
	public virtual void Activate()
	{
		if (m_sprite != null)
		{
			m_sprite.spriteName = m_activatedSpriteName;
		}
		
		m_activated = true;
	}
	
	public virtual void Deactivate()
	{
		if (m_sprite != null)
		{
			m_sprite.spriteName = m_defaultSpriteName;
		}
		
		m_activated = false;
	}
	
	public void EnableButton(bool enable)
	{
		// Requires a UIButton on the same object; disabling overrides the sprite, and enabling
		// restores the one for the current activation state.
		UIButton uiButton = GetComponent<UIButton>();
		uiButton.isEnabled = enable;
		
		if (m_sprite != null)
		{
			if (enable)
			{
				m_sprite.spriteName = m_activated ? m_activatedSpriteName : m_defaultSpriteName;
			}
			else
			{
				m_sprite.spriteName = m_deactivateSpriteName;
			}
		}
	}
}
