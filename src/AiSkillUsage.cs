/*
 * Holds one rule, editable in the Unity inspector, for how an AI uses a skill. The rule has a
 * skill ID, a minimum and a maximum range, a chance set by a 0-to-1 slider, and a minimum and a
 * maximum hold time. Unity serializes the private fields, and each property reads or writes its
 * field unchanged.
 */
using UnityEngine;

[System.Serializable]
public class AiSkillUsage
{
    [SerializeField]
    private string m_skillID;

    [SerializeField]
    private float m_minRange;

    [SerializeField]
    private float m_maxRange;

    /// <summary>
    /// The Range attribute only limits the inspector slider; the Chance setter accepts any float.
    /// </summary>
    [SerializeField]
    [Range(0.0f, 1.0f)]
    private float m_chance;

    [SerializeField]
    private float m_minHoldTime;

    [SerializeField]
    private float m_maxHoldTime;

    public string SkillID
    {
        get { return m_skillID; } 
        set { m_skillID = value; }
    }

    public float MinRange
    {
        get { return m_minRange; } 
        set { m_minRange = value; }
    }

    public float MaxRange
    {
        get { return m_maxRange; }
        set { m_maxRange = value; }
    }

    public float Chance
    {
        get { return m_chance; } 
        set { m_chance = value; }
    }

    public float MinHoldTime
    {
        get { return m_minHoldTime; } 
        set { m_minHoldTime = value; }
    }

    public float MaxHoldTime
    {
        get { return m_maxHoldTime; } 
        set { m_maxHoldTime = value; }
    }
}
