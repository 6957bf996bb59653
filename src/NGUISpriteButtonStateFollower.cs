/*
 * Swaps its own sprite to match a UIButton's current state. It polls the state every frame and
 * acts only when the state differs from the last one seen.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class NGUISpriteButtonStateFollower : MonoBehaviour
{
	private UISprite m_sprite;
	
	[SerializeField] private UIButton m_button;
	
	[SerializeField] private string m_normalSprite;
	[SerializeField] private string m_hoverSprite;
	[SerializeField] private string m_pressedSprite;
	[SerializeField] private string m_disabledSprite;
	
	private UIButtonColor.State m_lastState;
	
	private void Awake()
	{
		m_sprite = GetComponent<UISprite>();
	}
	
	private void Update()
	{
		// m_lastState starts at the enum's default value, so a button already in that state gets
		// no swap until its state changes.
		if(m_button.state != m_lastState)
		{
			string spriteName = string.Empty;
			
			switch(m_button.state)
			{
			case UIButtonColor.State.Normal:
				spriteName = m_normalSprite;
				break;
			case UIButtonColor.State.Hover:
				spriteName = m_hoverSprite;
				break;
			case UIButtonColor.State.Pressed:
				spriteName = m_pressedSprite;
				break;
			case UIButtonColor.State.Disabled:
				spriteName = m_disabledSprite;
				break;
			}
			
			// An empty name for a state leaves the current sprite in place, but the state is still
			// recorded.
			if(spriteName != string.Empty)
			{
				m_sprite.spriteName = spriteName;
				m_sprite.MakePixelPerfect();
			}
			
			m_lastState = m_button.state;
		}
	}
}
