/*
 * Runs a wave-based objective. Awake collects the minion spawn points under this object and turns
 * off their automatic spawning, and Start subscribes to each one's all-killed callback. A
 * countdown in Update spawns the spawn points listed in the current WaveDefinition. Each cleared
 * spawn point lowers a per-wave counter, and when that counter reaches zero the remaining-wave
 * count drops. At that point the objective either completes or restarts the countdown for the next
 * wave.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Hero Command/Maps/Objectives/Defeat the Waves")]
public class DefeatTheWaves : Objective
{
	#region Properties
	public int CurrentWave
	{
		// Worked example: with 3 waves total and 3 remaining this gives 1. Once all waves are
		// cleared it gives 4, which is why ProgressDescription clamps it with Mathf.Min.
		get{ return m_totalWavesToDefeat - m_numWavesToDefeat + 1; }
	}
	
	public int TotalWaves
	{
		get{ return m_totalWavesToDefeat; }
	}
	
	public override float Progress
	{
		// Fraction of waves cleared, e.g. 1 cleared out of 4 gives 0.25.
		get{ return (float)(m_totalWavesToDefeat - m_numWavesToDefeat) / (float)m_totalWavesToDefeat; }	
	}
	
	public override string ProgressDescription
	{
		get{ return base.ProgressDescription + " (" + Mathf.Min(CurrentWave, TotalWaves) + " / " + TotalWaves + ")"; }
	}
	
	public override ObjectiveType Type
	{
		get{ return ObjectiveType.DefeatTheWaves; }
	}

	public int NumWavesToDefeat 
	{ 
		get{ return m_numWavesToDefeat; }
	}

	public WaveDefinition[] WavesToDefeat
	{
		get{ return m_wavesToDefeat; }
	}
	
	public List<SpawnPoint> AllSpawnPoints
	{
		get{ return m_allSpawnPoints; }
	}
	#endregion

	#region Fields
	protected const float TimeUntilSpawnInitialWave		= 2.0f;
	protected const float TimeUntilSpawnSuccessiveWave	= 2.0f;
	
	/// <summary>
	/// Starts at the wave count and counts down as waves are cleared; zero or below means every
	/// wave is done.
	/// </summary>
	protected int m_numWavesToDefeat;
	
	[SerializeField] protected WaveDefinition[] m_wavesToDefeat;
	/// <summary>
	/// Raised once per spawn point spawned in SpawnWave and lowered once per cleared callback; a
	/// wave ends when it falls to zero or below.
	/// </summary>
	protected int m_numSpawnPointsToClearThisWave;
	protected int m_totalWavesToDefeat;
	
	protected List<SpawnPoint> m_allSpawnPoints = new List<SpawnPoint>();

	/// <summary>
	/// Update treats any value above zero as a running countdown and zero as idle, so the first
	/// wave spawns about two seconds after updates begin.
	/// </summary>
	protected float m_timeUntilSpawnWave = TimeUntilSpawnInitialWave;

	public delegate void WaveSpawnHandler(DefeatTheWaves defeatTheWaves);
	/// <summary>
	/// Static, so a handler hears wave spawns from every DefeatTheWaves instance.
	/// </summary>
	public static event WaveSpawnHandler OnNewWaveSpawned;
	#endregion
	
	#region Methods

	#region Unity

	private void Awake()
	{
		// With no array, counts stay at zero and no spawn points are collected.
		if (WavesToDefeat == null)
		{
			Debug.LogError("DefeatTheWaves Objective's WavesToDefeat property is null.");
			return;
		}
		
		m_numWavesToDefeat = WavesToDefeat.Length;
		
		if (m_numWavesToDefeat == 0)
		{
			Debug.LogError("DefeatTheWaves Objective has no Spawn Points assigned.");
			// Disabling the component stops Update, so no wave is ever spawned.
			enabled = false;
			return;
		}

		SpawnPoint[] allSpawnPoints = gameObject.GetComponentsInChildren<SpawnPoint>();
		for ( int i = 0, spawnPointCount = allSpawnPoints.Length; i < spawnPointCount; i++ )
		{
			SpawnPoint spawnPoint = allSpawnPoints[i].GetComponent<SpawnPoint>();
			CharacterManager.CharacterType charType = spawnPoint.CharacterType;
			// Only minion spawn points are collected; other spawn points keep their own spawning
			// behaviour.
			if (charType != CharacterManager.CharacterType.Minion)
				continue;
			
			m_allSpawnPoints.Add(spawnPoint);
			// Minion points spawn only when SpawnWave calls Spawn on them.
			spawnPoint.AutoSpawn = false;
		}

		// The total stays fixed, while m_numWavesToDefeat counts down from the same value.
		m_totalWavesToDefeat = NumWavesToDefeat;
	}
	
	protected virtual void Start()
	{
		for ( int i = 0, spawnPointCount = m_allSpawnPoints.Count; i < spawnPointCount; i++ )
		{
			SpawnPoint spawnPoint = m_allSpawnPoints[i];
			// This subscription is what ends each wave; without it the per-wave counter never
			// falls.
			spawnPoint.OnAllSpawnedCharactersKilled += OnSpawnPointCleared;

			if (spawnPoint.collider != null)
				spawnPoint.collider.enabled = false;
		}
	}
	
	protected void OnSpawnPointCleared(SpawnPoint spawnPoint)
	{
		m_numSpawnPointsToClearThisWave--;
		Debug.Log("OnSpawnPointCleared()");
		Debug.Log(m_numSpawnPointsToClearThisWave);

		if (m_numSpawnPointsToClearThisWave <= 0)
		{
			OnSpawnPointsClearedThisWave();
		}
	}
	
	protected virtual void OnSpawnPointsClearedThisWave()
	{
		m_numWavesToDefeat--;

		if (m_numWavesToDefeat <= 0)
		{
			FireCompleteEvent();
		}
		else
			m_timeUntilSpawnWave = TimeUntilSpawnSuccessiveWave;

		FireProgressUpdateEvent();
	}

	protected override void OnGameplayContinue (GameplayManager gameplayManager)
	{
		base.OnGameplayContinue(gameplayManager);
		
		// The base call has already reset a Failed result to Incomplete, so a run whose waves were
		// all cleared completes again here.
		if (m_numWavesToDefeat <= 0)
		{
			FireCompleteEvent();			
		}
	}

	private void OnDrawGizmosSelected()
	{
	}

	protected virtual void SpawnWave()
	{
		// Waves are taken in array order, e.g. 3 total with 3 remaining gives index 0, and with 1
		// remaining gives index 2.
		int waveIndex = m_totalWavesToDefeat - m_numWavesToDefeat;
		
		// When no waves remain the index would pass the end, so a random wave is chosen instead.
		if (waveIndex > m_totalWavesToDefeat - 1)
		{
			waveIndex = UnityEngine.Random.Range(0, m_totalWavesToDefeat);
		}

		SpawnPoint[] spawnPointsThisWave = WavesToDefeat[waveIndex].SpawnPointsThisWave;

		for ( int i = 0, spawnCount = spawnPointsThisWave.Length; i < spawnCount; i++ )
		{
			SpawnPoint spawnPoint = spawnPointsThisWave[i];

			spawnPoint.Spawn(true);
			// Counts spawn points, not spawned characters.
			m_numSpawnPointsToClearThisWave++;
		}

		if (OnNewWaveSpawned != null)
			OnNewWaveSpawned(this);
	}
	
	private void Update()
	{
		if (m_timeUntilSpawnWave > 0)
		{
			m_timeUntilSpawnWave -= Time.deltaTime;
			if (m_timeUntilSpawnWave <= 0)
			{
				SpawnWave();
				// Resetting to exactly zero keeps Update idle until a cleared wave sets a new
				// countdown.
				m_timeUntilSpawnWave = 0.0f;
			}
		}
	}
	#endregion

	#endregion
}








/// <summary>
/// Serializable so each wave's spawn point list can be edited in the inspector inside the
/// objective's array.
/// </summary>
[Serializable]
public class WaveDefinition
{
	public SpawnPoint[] SpawnPointsThisWave
	{
		get{ return m_spawnPointsThisWave; }
	}
	
	[SerializeField] private SpawnPoint[] m_spawnPointsThisWave;
}
