/*
 * Lazily created singleton that holds the gem count. It raises the static OnGemsUpdated event on
 * each change, either at once or after a delay run as a coroutine on GameStateUpdater, and can
 * save GameState.
 */
using UnityEngine;
using System.Collections;

public class GemTracker
{
	public delegate void GemHandler();
	public static event GemHandler OnGemsUpdated;
	private static GemTracker m_instance;
	
	public static GemTracker Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GemTracker();
			}
			
			return m_instance;
		}
	}
	
	private int m_gems;
	
	public int Gems
	{
		get { return m_gems; }
		set 
		{ 
			// Assigning clamps at zero, so -5 stores 0. The event always fires, and nothing is
			// saved.
			m_gems = Mathf.Max(0, value);
			FireGemsUpdatedEvent();
		}
	}
	
	public void updateGemCount(int value, bool save = true, float gemUpdateEventDelay = 0.0f)
	{
		// Only adds: a negative value is clamped to 0, so it leaves the count unchanged.
		m_gems += Mathf.Max(0, value);
		if (gemUpdateEventDelay > 0.0f)
		{
			// Let the updater handle this so that it doesn't happen immediately 
			// -- for instance with the rewards panel.
			GameStateUpdater.Instance.StartCoroutine(DelayedGemsUpdatedEvent(gemUpdateEventDelay));
		}
		else
		{
			FireGemsUpdatedEvent();
		}
		if (save)
		{
			GameState.Save();
		}
	}
	
	private IEnumerator DelayedGemsUpdatedEvent(float gemUpdateEventDelay)
	{
		yield return new WaitForSeconds(gemUpdateEventDelay);
		FireGemsUpdatedEvent();
	}
	
	private void FireGemsUpdatedEvent()
	{
		if (OnGemsUpdated != null)
		{
			OnGemsUpdated();	
		}
	}
}
