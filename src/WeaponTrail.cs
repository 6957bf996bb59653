using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trail behind a moving object: TrailEffect samples it in small steps into sections that last
/// for time seconds.
/// </summary>
public class WeaponTrail : MonoBehaviour
{
    public float time = 0.5f;

    private List<TronTrailSection> m_sections = new List<TronTrailSection>();

    public int SectionCount
    {
        get { return m_sections.Count; }
    }

    public void Itterate(float itterateTime)
    {
        m_sections.Insert(0, new TronTrailSection(transform.position, itterateTime));
        m_sections[0].upDir = transform.TransformDirection(Vector3.up);
    }

    public void UpdateTrail(float currentTime, float deltaTime)
    {
        m_sections.RemoveAll(section => currentTime - section.time > time);
    }

    public void ClearTrail()
    {
        m_sections.Clear();
    }
}
