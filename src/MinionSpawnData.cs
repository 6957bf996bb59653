/*
 * Holds one queued minion spawn. Prefab, position, owning squad and wave flag are fixed at
 * construction, while TimeUntilSpawn stays writable so SpawnPoint.Update can count it down each
 * frame and spawn the minion once it reaches zero or below.
 */
using UnityEngine;

public class MinionSpawnData 
{
	private GameObject m_prefab;
	private Vector3 m_position;
	private EnemySquad m_enemySquad;
	private float m_timeUntilSpawn;
	private bool m_isWaveSpawn;
	
	public MinionSpawnData(GameObject prefab, Vector3 position, EnemySquad enemySquad, float timeUntilSpawn, bool isWaveSpawn)
	{
		m_prefab = prefab;
		m_position = position;
		m_enemySquad = enemySquad;
		m_timeUntilSpawn = timeUntilSpawn;
		m_isWaveSpawn = isWaveSpawn;
	}
	
	public GameObject Prefab
	{
		get { return m_prefab; }
	}
	
	public Vector3 Position
	{
		get { return m_position; }
	}
	
	public EnemySquad EnemySquad
	{
		get { return m_enemySquad; }
	}
	
	public float TimeUntilSpawn
	{
		get { return m_timeUntilSpawn; }
		set { m_timeUntilSpawn = value; }
	}
	
	public bool IsWaveSpawn
	{
		get { return m_isWaveSpawn; }
	}
}
