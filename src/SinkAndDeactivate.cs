/*
 * After enable, waits m_timeBeforeSink seconds, then moves the object down at m_sinkDistance /
 * m_sinkDuration units per second and deactivates it once m_sinkDuration has passed. OnEnable
 * resets the timers, so the sequence repeats each time the object is reused.
 */
using UnityEngine;

public class SinkAndDeactivate : MonoBehaviour
{
    [SerializeField] private float m_timeBeforeSink = 2;
    [SerializeField] private float m_sinkDistance = 3;
    [SerializeField] private float m_sinkDuration = 3;

    private float m_timeUntilStartSinking;
    private bool m_isSinking;
    private float m_timeUntilDeactivate;

    private void OnEnable()
    {
        m_timeUntilStartSinking = m_timeBeforeSink;
        m_timeUntilDeactivate = m_sinkDuration;
        m_isSinking = false;
    }

    private void OnDisable()
    {
        
    }

    private void Update()
    {
        if(m_timeUntilStartSinking > 0) 
        {
            m_timeUntilStartSinking -= Time.deltaTime;

            if(m_timeUntilStartSinking < 0)
            {
                m_timeUntilStartSinking = 0;
            }
        }
        else
        {
            if(m_sinkDuration > 0)
            {
                // With the defaults of 3 and 3, the object sinks 1 unit per second, 3 units in
                // all. A zero duration skips the movement and deactivates the object on the first
                // sinking frame.
                transform.localPosition = transform.localPosition - new Vector3(0, m_sinkDistance / m_sinkDuration) * Time.deltaTime;
            }

            m_timeUntilDeactivate -= Time.deltaTime;

            if(m_timeUntilDeactivate <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
