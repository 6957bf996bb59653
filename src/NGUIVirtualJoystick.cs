/*
 * A touch joystick. The first touch that begins in the left part of the screen moves the joystick
 * there and shows its sprites, and only that finger is tracked until it ends. As the finger moves,
 * the thumb follows it within a radius, or the base is pulled along in draggable mode. The thumb's
 * scaled local position is then sent through JoystickMovementEvent. A stationary finger resends
 * the last value; lifting or cancelling sends zero and hides the sprites. Every tunable distance
 * is multiplied by 0.002604167 before being compared with world distances.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIVirtualJoystick : MonoBehaviour
{
	public float m_deadZone = 5f;
	public float m_radius = 50f;
	public float m_dragRadius = 55.5f;
	public float m_thumbPositionScale = 0.5f;
	
	public delegate void JoystickMovementHandler(Vector2 position);
	public event JoystickMovementHandler JoystickMovementEvent;
	
	public Camera m_camera;
	[Range(0f,1f)]
	public float screenPercent = 0.5f;
	public int screenBorderBuffer;
	public bool m_draggable;
	
	public List<UISprite> m_sprites;
	public GameObject m_thumb;
	
	private bool m_active;
	private int m_activeFingerId = -1;
	private Vector2 m_joystickPosition;
	
	private void Awake()
	{
		EnableSprites(false);
	}
	
	private void OnDisable()
	{
		m_active = false;
		EnableSprites(false);
	}
	
	private void Update ()
	{
		int fingerCount = Input.touchCount;
		for(int i = 0; i < fingerCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			
			if(touch.phase == TouchPhase.Began && m_active == false)
			{
				// Example: on a screen 1920 wide with screenPercent 0.5 and a buffer of 20, a
				// touch is accepted only when x is at most 940.
				if(touch.position.x <= Screen.width * screenPercent - screenBorderBuffer)
				{
					m_active = true;
					m_activeFingerId = touch.fingerId;
					m_joystickPosition = Vector2.zero;
				
					transform.position = m_camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y));
					EnableSprites(true);
				}
			}
				
			// A touch that has just begun also reaches this block, but none of the phase branches
			// below handles Began.
			if(m_active == true && touch.fingerId == m_activeFingerId)
			{
				if(touch.phase == TouchPhase.Moved)
				{
					Vector3 worldTouchPos = m_camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y));
					// With the defaults, a radius of 50 gives about 0.130, a drag radius of 55.5
					// gives about 0.1445, and a dead zone of 5 gives about 0.0130.
					float joystickRadius = m_radius * 0.002604167f;
					float joystickDrag = m_dragRadius * 0.002604167f;
					
					Vector3 finalPosition = worldTouchPos; 
					
					Vector3 direction = worldTouchPos - transform.position;
					float distance = Vector3.Distance(worldTouchPos, transform.position);
					
					// Example: a touch 0.2 from the base. In draggable mode the base moves 0.2 -
					// 0.1445 = 0.0555 toward the finger and the thumb stays on the finger.
					// Otherwise the thumb is placed 0.130 from the base in the same direction.
					if(distance > joystickDrag)
					{
						direction.Normalize();
						if(m_draggable)
						{
							transform.position = (direction * (distance - joystickDrag)) + transform.position;
						}
						else
						{
							finalPosition = (direction * joystickRadius) + transform.position;
						}
					}
					
					m_thumb.transform.position = finalPosition;
					// Scaling the local position pulls the thumb toward the base. The reported
					// value is this scaled local offset, not the world distance.
					m_thumb.transform.localPosition *= m_thumbPositionScale;
					
					float deadZone = m_deadZone * 0.002604167f;
					
					// Inside the dead zone, neither the value nor the event is updated. The last
					// value outside the dead zone stays in m_joystickPosition, and that is what a
					// stationary finger resends.
					if(distance > deadZone)
					{
						m_joystickPosition = Vector2.zero;
						m_joystickPosition.x = m_thumb.transform.localPosition.x;
						m_joystickPosition.y = m_thumb.transform.localPosition.y;
						
						if(JoystickMovementEvent != null)
						{
							JoystickMovementEvent(m_joystickPosition);
						}
					}
					
					// Keeps the base inside the accepted left region and the screen height, each
					// inset by screenBorderBuffer.
					Vector3 screenPos = m_camera.WorldToScreenPoint(this.transform.position);
					screenPos.x = Mathf.Clamp(screenPos.x, screenBorderBuffer, Screen.width * screenPercent - screenBorderBuffer);
					screenPos.y = Mathf.Clamp(screenPos.y, screenBorderBuffer, Screen.height - screenBorderBuffer);
					
					this.transform.position = m_camera.ScreenToWorldPoint(screenPos);
				}
				else if(touch.phase == TouchPhase.Stationary && JoystickMovementEvent != null)
				{
					JoystickMovementEvent(m_joystickPosition);
				}
				
				if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					m_active = false;
					m_activeFingerId = -1;
					if(JoystickMovementEvent != null)
					{
						// Sends zero so listeners see the stick return to rest on release.
						JoystickMovementEvent(Vector2.zero);
					}
					EnableSprites(false);
				}
			}
		}
	}
	
	private void EnableSprites(bool enable)
	{
		int spriteCount = m_sprites.Count;
		for(int i = 0; i < spriteCount; i++)
		{
			m_sprites[i].enabled = enable;
		}
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
	    Gizmos.DrawWireSphere (this.transform.position, m_deadZone * 0.002604167f);
			
		Gizmos.color = Color.red;
	    Gizmos.DrawWireSphere (this.transform.position, m_radius * 0.002604167f);
		
		Gizmos.color = Color.magenta;
	    Gizmos.DrawWireSphere (this.transform.position, m_dragRadius * 0.002604167f);
		
		Gizmos.color = Color.green;
	    Gizmos.DrawWireSphere (this.transform.position, m_dragRadius * m_thumbPositionScale * 0.002604167f);
		
		Gizmos.color = Color.gray;
	}
}
