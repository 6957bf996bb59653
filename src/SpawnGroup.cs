/*
 * Binds a spawn group id to its melee and ranged enemy prefabs. The fields are serialized for
 * Unity but set here only through the constructor and exposed read-only.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnGroup 
{
	#region fields
	[SerializeField] private string m_id;
	[SerializeField] private GameObject m_meleeEnemy; 
	[SerializeField] private GameObject m_rangedEnemy;
	#endregion
	
	#region properties
	public string Id 
	{
		get
		{
			return m_id;
		}
	}

	public GameObject MeleeEnemy 
	{
		get
		{
			return m_meleeEnemy;
		}
	}

	public GameObject RangedEnemy
	{
		get
		{
			return m_rangedEnemy;
		}
	}
	#endregion
	
	#region constructors.
	/// <summary>
	/// Either prefab may be null; nothing here checks for it.
	/// </summary>
	public SpawnGroup(string id, GameObject meleePrefab, GameObject rangedPrefab)
	{
		m_id = id;
		m_meleeEnemy = meleePrefab;
		m_rangedEnemy = rangedPrefab;
	}
	#endregion
}
