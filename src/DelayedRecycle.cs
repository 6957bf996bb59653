/*
 * Returns its GameObject to ResourceFactory m_duration seconds after each enable. Disabling
 * cancels every pending Invoke on this component.
 */
using UnityEngine;


public class DelayedRecycle : MonoBehaviour {

    public float m_duration = 1f;

    void OnEnable() {
        Invoke("OnDurationElapsed", m_duration);
    }

    private void OnDisable() {
        CancelInvoke();
    }

    private void OnDurationElapsed() {
        ResourceFactory.RecycleGameObject(gameObject);
    }
}
