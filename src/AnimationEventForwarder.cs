/*
 * Passes each animation event's string parameter on to a separate receiver GameObject, or drops it
 * when none is set.
 */
using UnityEngine;

public class AnimationEventForwarder : MonoBehaviour {
	


	public GameObject m_eventReceiver;
	private void OnAnimationEvent(string eventParameter) {
		
		if(m_eventReceiver == null) return;
		
		m_eventReceiver.SendMessage("OnAnimationEvent", eventParameter);
	}
	
}
