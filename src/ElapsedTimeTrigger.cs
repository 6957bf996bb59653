using UnityEngine;

/// <summary>
/// Elapsed time trigger.
/// </summary>
public class ElapsedTimeTrigger : MonoBehaviour {

    /// <summary>
    /// Fires once: after the method is sent, the component disables itself and stops counting.
    /// </summary>
    public float seconds;
    public MonoBehaviour scriptToNotify;
    public string methodToInvoke;

    private float m_elapsedTime;

    // Use this for initialization
    void Awake ( ) {
	}
	
	// Update is called once per frame
	void Update ( ) {
        m_elapsedTime += Time.deltaTime;

        if (m_elapsedTime >= seconds) {
            OnTimeElapsed();
            enabled = false;
        }
	}

    void OnTimeElapsed() {
        // SendMessage calls the method by name, so a rename breaks it with no compile error.
        scriptToNotify.SendMessage( methodToInvoke );
    }
}
