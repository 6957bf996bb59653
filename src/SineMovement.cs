/*
 * Moves the object's local position back and forth around where it started. Each axis is offset by
 * sin(Time.time * m_rate) times that axis of m_magnitude, so with a rate of 1 one cycle takes
 * about 6.28 seconds.
 */
using UnityEngine;

public class SineMovement : MonoBehaviour
{
    private Transform m_cachedTransform;
    private Vector3 m_cachedPosition;

    [SerializeField] private Vector3 m_magnitude;
    [SerializeField] private float m_rate = 1f;

    private void Start()
    {
        m_cachedTransform = transform;
        m_cachedPosition = m_cachedTransform.localPosition;
    }

    private void Update()
    {
        m_cachedTransform.localPosition = m_cachedPosition + Vector3.Scale(Vector3.one * Mathf.Sin(Time.time * m_rate), m_magnitude);
    }
}
