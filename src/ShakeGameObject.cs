/*
 * Jitters the object's local position randomly in X and Y for a set time, then holds it at the
 * local origin.
 */
using UnityEngine;

public class ShakeGameObject : MonoBehaviour
{
    private Vector3 m_shakeOffset;
    private float m_shakeDuration;
    private float m_shakeMagnitude;

    [SerializeField] private bool m_shakeOnEnable;
    [SerializeField] private float m_onEnableDuration;
    [SerializeField] private float m_onEnableMagnitude;

    private void OnEnable()
    {
        if(m_shakeOnEnable)
        {
            Shake(m_onEnableDuration, m_onEnableMagnitude);
        }
    }

    public void Shake(float duration, float magnitude)
    {
        // A weaker shake is ignored while a stronger one runs; an equal or stronger one replaces
        // it and restarts the duration.
        if(magnitude < m_shakeMagnitude)
        {
            return;
        }

        m_shakeDuration = duration;
        m_shakeMagnitude = magnitude;
    }

    private void Update()
    {
        if(m_shakeDuration > 0)
        {
            m_shakeDuration -= Time.deltaTime;

            if(m_shakeDuration <= 0)
            {
                m_shakeOffset = Vector3.zero;
                m_shakeMagnitude = 0;
            }
            else
            {
                m_shakeOffset = new Vector3(Random.Range(-m_shakeMagnitude, m_shakeMagnitude), Random.Range(-m_shakeMagnitude, m_shakeMagnitude), 0f);
            }

            gameObject.transform.localPosition = m_shakeOffset;
        }
        else
        {
            // While idle, the local position is forced to zero every frame, so this component
            // controls the object's local position.
            gameObject.transform.localPosition = Vector3.zero;   
        }
    }
}
