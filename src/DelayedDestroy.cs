/*
 * Destroys its GameObject m_duration seconds after Awake, using the duration as set at that
 * moment.
 */
using UnityEngine;


public class DelayedDestroy : MonoBehaviour {

    public float m_duration = 1f;

    void Awake() {
        Invoke("OnDurationElapsed", m_duration);
    }

    private void OnDurationElapsed() {
        GameObject.Destroy(gameObject);
    }

}
