/*
 * Read-only record pairing a spawn group ID with resource paths for its melee and ranged prefabs.
 * All three values are set once in the constructor and exposed through getters.
 */
using UnityEngine;

public class SpawnGroupData
{
    private string m_id;
    private string m_meleePrefabPath;
    private string m_rangedPrefabPath;

    public SpawnGroupData(string id, string meleePrefabPath, string rangedPrefabPath)
    {
        m_id = id;
        m_meleePrefabPath = meleePrefabPath;
        m_rangedPrefabPath = rangedPrefabPath;
    }

    public string ID
    {
        get { return m_id; }
    }

    public string MeleePrefabPath
    {
        get { return m_meleePrefabPath; }
    }

    public string RangedPrefabPath
    {
        get { return m_rangedPrefabPath; }
    }
}
