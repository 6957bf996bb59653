/*
 * Pairs a character with a list of required skill ids, either set through properties or built by
 * Decode from a JSON-style hashtable.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class MissionSkillRequirements
{
    [SerializeField]
    private CharacterManager.Characters m_character;
    [SerializeField]
    private List<string> m_requiredSkillIds;

    public MissionSkillRequirements()
    {
        m_requiredSkillIds = new List<string>();
    }

    public CharacterManager.Characters Character
    {
        get { return m_character; }
        set { m_character = value; }
    }

    public List<string> RequiredSkillIds
    {
        get { return m_requiredSkillIds; }
        set { m_requiredSkillIds = value; }
    }

    /// <summary>
    /// The "character" string must name a Characters value, and a missing key throws on ToString.
    /// The "requiredSkillIds" string is split on commas without trimming, so "a, b" gives "a" and "
    /// b", and an empty string gives one empty id.
    /// </summary>
    public static MissionSkillRequirements Decode(Hashtable encoded)
    {
        CharacterManager.Characters character = (CharacterManager.Characters)Enum.Parse(typeof(CharacterManager.Characters), encoded["character"].ToString());

        List<string> requiredSkillIds = new List<string>(encoded["requiredSkillIds"].ToString().Split(new char[] { ',' }));

        return new MissionSkillRequirements()
        {
            RequiredSkillIds = requiredSkillIds,
            Character = character
        };
    }

}
