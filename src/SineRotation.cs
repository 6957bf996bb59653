/*
 * Each frame adds sin(Time.time * m_rate) times m_magnitude to the current local Euler angles. The
 * sine therefore sets a per-frame rotation step, and the object swings back and forth by an amount
 * that depends on the frame rate.
 */
using UnityEngine;

public class SineRotation : MonoBehaviour
{
    private Transform m_cachedTransform;

    [SerializeField] private Vector3 m_magnitude;
    [SerializeField] private float m_rate = 1f;

    private void Start()
    {
        m_cachedTransform = transform;
    }

    private void Update()
    {
        Vector3 eulerAngles = m_cachedTransform.localRotation.eulerAngles;
        eulerAngles += Vector3.Scale(Vector3.one * Mathf.Sin(Time.time * m_rate), m_magnitude);

        m_cachedTransform.localRotation = Quaternion.Euler(eulerAngles);
    }
}
