/*
 * Makes a mesh flicker. It waits a random interval, hides the MeshRenderer for a short random
 * duration, then shows it again and picks a new interval, repeating indefinitely.
 */
using UnityEngine;

public class RandomMeshBlink : MonoBehaviour
{
    [SerializeField] private float m_minTimeBetweenBlinks = 0.01f;
    [SerializeField] private float m_maxTimeBetweenBlinks = 1f;

    [SerializeField] private float m_minBlinkDuration = 0.05f;
    [SerializeField] private float m_maxBlinkDuration = 0.2f;

    private float m_timeUntilBlink;
    private float m_timeUntilUnblink;

    private MeshRenderer m_meshRenderer;

    private void Awake()
    {
        m_meshRenderer = GetComponent<MeshRenderer>();
        m_timeUntilBlink = Random.Range(m_minTimeBetweenBlinks, m_maxTimeBetweenBlinks);
    }

    private void Update()
    {
        if(m_timeUntilBlink > 0)
        {
            m_timeUntilBlink -= Time.deltaTime;

            // The early return stops the hide timer from counting down in the same frame it was
            // set. For example, an interval of 0.5 s and a blink of 0.1 s hide the mesh from 0.5 s
            // to about 0.6 s.
            if(m_timeUntilBlink <= 0)
            {
                m_meshRenderer.enabled = false;
                m_timeUntilUnblink = Random.Range(m_minBlinkDuration, m_maxBlinkDuration);
                return;
            }
        }

        if(m_timeUntilUnblink > 0)
        {
            m_timeUntilUnblink -= Time.deltaTime;

            if(m_timeUntilUnblink <= 0)
            {
                m_meshRenderer.enabled = true;
                m_timeUntilBlink = Random.Range(m_minTimeBetweenBlinks, m_maxTimeBetweenBlinks);
                return;
            }
        }
    }
}
