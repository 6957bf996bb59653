/*
 * Serializable entry that names a skill by ID, with a minimum time before it can be used (3 by
 * default); only these two values are exposed.
 */
using UnityEngine;

[System.Serializable]
public class AttackPatternEntry
{
    [SerializeField]
    private int m_skillIndex;

    [SerializeField]
    private string m_skillID;

    [SerializeField]
    private float m_minTimeBeforeAbleToUse = 3.0f;

    public string SkillID
    {
        get { return m_skillID; }
    }

    public float MinTimeBeforeAbleToUse
    {
        get { return m_minTimeBeforeAbleToUse; }
    }
}
