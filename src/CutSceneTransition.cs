/*
 * Swaps m_fromPanel for m_toPanel inside TransitionPanel.Instance.Enter. The swap runs when
 * Transition is called, or one second after Start when m_transitionOnStart is set.
 */
using UnityEngine;

public class CutSceneTransition : MonoBehaviour {
	
	[SerializeField] private GameObject m_fromPanel;
	[SerializeField] private GameObject m_toPanel;
	
	public bool m_transitionOnStart;
	
	// Use this for initialization
	void Start () {
		if( m_transitionOnStart ){
			Invoke("Transition", 1.0f);	
		}
	}
	
	public void Transition () {
		
		TransitionPanel.Instance.Enter( 
			delegate {
				m_fromPanel.SetActive(false);
				m_toPanel.SetActive(true);
			}, null, 0.0f
       	);
		
	}
}
