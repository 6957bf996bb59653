/*
 * Runs a civilian rescue objective. Awake counts the civilian spawn points under this object as
 * the target. Each spawned civilian is made untargetable, set to a waiting state and paired with a
 * rescue trigger instance. Each rescue vanish event lowers the count, and the objective completes
 * at zero.
 */
using UnityEngine;
using CharacterStates;

public class RescueCivilians : Objective
{
	public override float Progress
	{
		get{ return (float)(m_totalCivilians - m_numCiviliansToRescue) / (float)m_totalCivilians; }	
	}
	
	public override string ProgressDescription
	{
		get{ return base.ProgressDescription + " (" + (m_totalCivilians - m_numCiviliansToRescue) + " / " + m_totalCivilians + ")"; }
	}
	
	public override ObjectiveType Type
	{
		get{ return ObjectiveType.RescueCivilians; }
	}
	
	private void Awake()
	{
		if (m_civilianRescueTrigger == null)
		{
			// The field is static, so the prefab is loaded once and shared by every instance.
			m_civilianRescueTrigger = ResourceFactory.LoadResource<GameObject>("CivilianRescueTrigger");
		}
		
		SpawnPoint[] allSpawnPoints = gameObject.GetComponentsInChildren<SpawnPoint>();
		for (int i= 0, spawnPointCount = allSpawnPoints.Length; i < spawnPointCount; i++)
		{
			SpawnPoint spawnPoint = allSpawnPoints[i];
			if (spawnPoint.CharacterType == CharacterManager.CharacterType.Civilian)
			{
				// One civilian is counted per spawn point, without regard to group size.
				m_numCiviliansToRescue++;
			}
		}

		m_totalCivilians = m_numCiviliansToRescue;
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		if (GameplayManager.Instance != null)
			GameplayManager.Instance.OnCivilianSpawn += OnCivilianSpawn;

		// The event is static, so every rescue vanish counts, whichever civilian it belongs to.
		RescueVanishState.RescueVanishEvent += OnRescueCivilian;
	}
	
	protected override void OnDisable()
	{
		base.OnDisable();

		if (GameplayManager.Instance != null)
			GameplayManager.Instance.OnCivilianSpawn -= OnCivilianSpawn;

		RescueVanishState.RescueVanishEvent -= OnRescueCivilian;
	}
	
	private void OnCivilianSpawn(Character character)
	{
		GameObject civilianRescueTrigger = Instantiate(m_civilianRescueTrigger, character.transform.position, Quaternion.identity) as GameObject;
		character.CanBeTargetedAsEnemy = false;
		character.State = new RescueWaitState(character);
		CivilianRescueTrigger civilianRescueTriggerComp = civilianRescueTrigger.GetComponent<CivilianRescueTrigger>();
		// Links the new trigger to the civilian it rescues.
		civilianRescueTriggerComp.CivilianToSave = character;
	}

	private void OnRescueCivilian(Character character)
	{
		m_numCiviliansToRescue--;
		
		if (m_numCiviliansToRescue <= 0)
		{
			FireCompleteEvent();	
		}
		// Progress is reported on every rescue, including the one that completes.
		FireProgressUpdateEvent();
	}
	
	protected override void OnGameplayContinue (GameplayManager gameplayManager)
	{
		base.OnGameplayContinue(gameplayManager);
		
		// Re-fires completion after a continue if all civilians were already rescued.
		if (m_numCiviliansToRescue <= 0)
		{
			FireCompleteEvent();			
		}
	}
	
	private const float RescueTriggerRadius = 1.75f;
	
	private int m_numCiviliansToRescue;
	private int m_totalCivilians;
	
	private static GameObject m_civilianRescueTrigger = null;
}
