/*
 * Serializable pair of a RewardType and its value string, kept exactly as read from the config.
 * MissionReader builds one only when a mission's reward string is non-empty.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionReward
{
    [SerializeField]
    private CharacterManager.Characters m_character;
    [SerializeField]
    private RewardType m_rewardType;
    [SerializeField]
    private string m_value;

    public MissionReward(RewardType type, string value)
    {
        m_rewardType = type;
        m_value = value;
    }

    public RewardType Type
    {
        get { return m_rewardType; }
        set { m_rewardType = value; }
    }

    public string Value
    {
        get { return m_value; }
        set { m_value = value; }
    }
}
