using UnityEngine;
using System;

/// <summary>
/// Plays enter tweens, then calls the midpoint callback and waits m_holdDuration, then plays exit
/// tweens and calls the endpoint callback.
/// </summary>
public class TransitionPanel : MonoBehaviour
{
	public enum TransitionState
	{
		None,
		Entering,
		Exiting
	}
	
	public delegate void TransitionPanelHandler();
	public static event TransitionPanelHandler OnTransitionEntered;
	public static event TransitionPanelHandler OnTransitionExited;
	
	private TransitionState m_state;
	public TransitionState State
	{
		get
		{
			return m_state;
		}
	}
	
	[SerializeField] private float m_holdDuration = 0.5f;
	[SerializeField] private GameObject m_graphics;
	[SerializeField] private UITweener[] m_enterTweens;
	[SerializeField] private UITweener[] m_exitTweens;
	
	private Action m_onMidpointReached;
	private Action m_onEndpointReached;
	
	private static TransitionPanel m_instance;
	public static TransitionPanel Instance 
	{
		get 
		{
			if (m_instance == null) 
			{
				m_instance = PanelManager.Instance.GetPanel("TransitionPanel").GetComponent<TransitionPanel>();
			}
			
			return m_instance;
		}
	}
	
	public void Enter(Action onMidpointReached = null, Action onEndpointReached = null, float delay = 0.0f) 
	{
		PanelManager.Instance.AddPanel(gameObject);
		
		// Graphics stay hidden until StartEnter runs, so nothing shows during the optional delay.
		m_graphics.SetActive(false);
		
		if (delay == 0.0f) 
		{
			StartEnter();
		}
		else 
		{
			Invoke("StartEnter", delay);
		}
		
		// Callbacks are stored after StartEnter may already have run. This works because the
		// midpoint fires from a tween finishing, not synchronously.
		m_onMidpointReached = onMidpointReached;
		m_onEndpointReached = onEndpointReached;
	}
	
	private void StartEnter() 
	{
		// Activate the graphics
		m_graphics.SetActive(true);
		
		// Find the tween that will take the longest.
		UITweener maxTweener = m_enterTweens[0];
		
		// Start all the enter tweens.
		int count = m_enterTweens.Length;
		for (int i = 0; i < count; i++) 
		{
			UITweener tweener = m_enterTweens[i];
			tweener.ResetToBeginning();
			tweener.Play();
			tweener.enabled = true;
			
			// The tween with the largest duration plus delay finishes last, so its completion
			// marks the end of the whole phase. Both tween arrays must be non-empty.
			if ((tweener.duration + tweener.delay) > (maxTweener.duration + maxTweener.delay))
			{
				maxTweener = tweener;
			}
		}
		
		// Attach callback to the longest tweener.
		maxTweener.SetOnFinished(OnFinalEnterTweenComplete);
		
		// Play the transition sfx.
		SfxLibrary.Instance.OnTransitionStart();
		
		// Disable the exit tweens.
		count = m_exitTweens.Length;
		for (int i = 0; i < count; i++) 
		{
			// The opposing tweens are disabled so they cannot fight over the same properties.
			m_exitTweens[i].enabled = false;
		}
		
		// Update the state property.
		m_state = TransitionState.Entering;
	}
	
	private void OnFinalEnterTweenComplete() 
	{
		if(OnTransitionEntered != null)
        {
			OnTransitionEntered();
        }
		
		// Callback to anyone listening that we've finished the transition panel in.
		if (m_onMidpointReached != null) 
		{
			m_onMidpointReached();
		}
		// Cleared after being called, so a later Exit-only cycle does not call it again.
		m_onMidpointReached = null;
		
		// Wait on the screen for a set amount of time
		Invoke("Exit", m_holdDuration);
	}
	
	public void Exit() 
	{
		// Adds the panel again, so Exit also works when it is called directly without Enter.
		PanelManager.Instance.AddPanel(gameObject);
		
		// Find the tween that will take the longest.
		UITweener maxTweener = m_exitTweens[0];

		int count = m_exitTweens.Length;
		for (int i = 0; i < count; i++) 
		{
			UITweener tweener = m_exitTweens[i];
			tweener.ResetToBeginning();
			tweener.Play();
			tweener.enabled = true;
			
			if ((tweener.duration + tweener.delay) > (maxTweener.duration + maxTweener.delay))
			{
				maxTweener = tweener;
			}
		}
		
		// Attach callback to the longest tweener.
		maxTweener.SetOnFinished(OnFinalExitTweenComplete);
		
		// Disable the enter tweens.
		count = m_enterTweens.Length;
		for (int i = 0; i < count; i++) 
		{
			m_enterTweens[i].enabled = false;
		}
		
		// Update the state property.
		m_state = TransitionState.Exiting;
	}
	
	private void OnFinalExitTweenComplete() 
	{
		// Update the state property.
		m_state = TransitionState.None;
		
		// Remove the transition panel.
		PanelManager.Instance.RemovePanel(gameObject);
		
		if(OnTransitionExited != null)
		{
			OnTransitionExited();
		}

		// Callback to anyone listening that we've finished the transition panel out.
		if (m_onEndpointReached != null) 
		{
			m_onEndpointReached();
		}
		m_onEndpointReached = null;
	}
}
