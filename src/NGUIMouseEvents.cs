/*
 * Turns a UIButton's NGUI press and click messages into four inspector lists of EventDelegates:
 * down, held, click and up. m_isPressed keeps the last OnPress value. Down fires on a press that
 * starts from not pressed, up fires on release, and the held list also runs every frame from
 * Update while pressed.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIButton))]
public class NGUIMouseEvents : MonoBehaviour
{
	private UIButton m_button;
	private bool m_isPressed;
	
	public List<EventDelegate> onMouseDown = new List<EventDelegate>();
	public List<EventDelegate> onMouseStay = new List<EventDelegate>();
	public List<EventDelegate> onMouseClick = new List<EventDelegate>();
	public List<EventDelegate> onMouseUp = new List<EventDelegate>();
	
	private void Awake()
	{
		m_button = GetComponent<UIButton>();
	}
	
	private void OnPress(bool pressed)
	{
		// Fires on any OnPress received while not already pressed.
		if(m_isPressed == false)
		{
			EventDelegate.Execute(onMouseDown);
		}
		
		if(m_isPressed == true && pressed == true)
		{
			EventDelegate.Execute(onMouseStay);
		}
		
		if(m_isPressed == true && pressed == false)
		{
			EventDelegate.Execute(onMouseUp);
		}
		m_isPressed = pressed;
	}
	
	private void OnClick()
	{
		EventDelegate.Execute(onMouseClick);
	}
	
	private void Update()
	{
		if(m_isPressed == true)
		{
			EventDelegate.Execute(onMouseStay);
		}
	}
}
