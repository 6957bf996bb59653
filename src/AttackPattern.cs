/*
 * Serializable inspector data that ties a set of attack pattern entries to a band of health
 * fractions, from MinHealth (default 0) to MaxHealth (default 1); code can only read these values.
 */
using UnityEngine;

[System.Serializable]
public class AttackPattern
{
    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float m_minHealth;

    [SerializeField]
    private AttackPatternEntry[] m_attackPatternEntries;

    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float m_maxHealth = 1.0f;

    public float MinHealth
    { 
        get { return m_minHealth; }              
    }

    public float MaxHealth
    { 
        get { return m_maxHealth; }
    }

    public AttackPatternEntry[] AttackPatternEntries
    { 
        get { return m_attackPatternEntries; }
    }
}
