/*
 * Holds four stat thresholds for one hero at one requirement index. MissionReader creates these
 * from the XML definitions, or as an all-zero fallback when no definition matches. Values are
 * fixed at construction; there are no setters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionStatRequirements
{
    private CharacterManager.Characters m_character;
    private int m_index;
    private int m_health;
    private int m_defense;
    private int m_attack;
    private int m_criticalChance;
    /// <summary>
    /// Filled once in the constructor with the same four values keyed by StatId, so callers can
    /// look stats up generically. Changing the dictionary does not change the int properties.
    /// </summary>
    private Dictionary<CharacterDefinition.StatId, int> m_intAttributeMap;

    /// <summary>
    /// Parameters come in the order attack, defense, health, criticalChance, which differs from the
    /// field order. Callers must pass them in this order.
    /// </summary>
    public MissionStatRequirements(CharacterManager.Characters character, int index, int attack, int defense, int health, int criticalChance)
    {
        m_character = character;
        m_index = index;
        m_attack = attack;
        m_defense = defense;
        m_health = health;
        m_criticalChance = criticalChance;

        m_intAttributeMap = new Dictionary<CharacterDefinition.StatId, int>();
        m_intAttributeMap.Add(CharacterDefinition.StatId.Attack, m_attack);
        m_intAttributeMap.Add(CharacterDefinition.StatId.Defense, m_defense);
        m_intAttributeMap.Add(CharacterDefinition.StatId.Health, m_health);
        m_intAttributeMap.Add(CharacterDefinition.StatId.CriticalHitChance, m_criticalChance);
    }

    public Dictionary<CharacterDefinition.StatId, int> IntAttributeMap
    {
        get { return m_intAttributeMap; }
    }

    public CharacterManager.Characters Character
    {
        get { return m_character; }
    }

    public int Index
    {
        get { return m_index; }
    }

    public int Health
    {
        get { return m_health; }
    }

    public int Defense
    {
        get { return m_defense; }
    }

    public int Attack
    {
        get { return m_attack; }
    }

    public int CriticalChance
    {
        get { return m_criticalChance; }
    }
}
