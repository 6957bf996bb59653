/*
 * Runs an escort objective. Awake hooks the configured spawn point, and when the VIP spawns it is
 * set to follow the path once, with the path's total length computed. Progress is the distance
 * along the path divided by that length, and Update reports it every frame. Reaching the path end
 * completes the objective and death fails it. A continue revives or heals the VIP and reapplies
 * completion if the end was reached.
 */
using UnityEngine;
using AiStates;

[AddComponentMenu("Hero Command/Maps/Objectives/VIP")]
public class Vip : Objective 
{
	#region Properties
	public Character VipTarget
	{
		get { return m_vipTarget; }
	}
	
	public override float Progress
	{
		get
		{
			if (m_vipTarget == null || m_pointPath == null)
				return 0.0f;
			
			// Worked example: a path of length 20 with the VIP 5 along gives 0.25.
			return m_pointPath.DistanceAlongPath(m_vipTarget.transform.position)/m_pathLength;
		}
	}
	
	public SpawnPoint VipTargetSpawn
	{
		get{ return m_vipTargetSpawn; }
	}
	
	public override ObjectiveType Type
	{
		get{ return ObjectiveType.Protect; }
	}
	#endregion

	public delegate void VipHandler(Character vip);
	public static event VipHandler OnVipSpawned;
	
	[SerializeField] private SpawnPoint m_vipTargetSpawn;
	[SerializeField] private PointPath m_pointPath;

	private float m_pathLength = 0.0f;
	private Character m_vipTarget;

	// track completion if the player dies before reaching the end of the path,
	// and then continues after having respawned. Ensures that objective check doesn't
	// fail.
	private bool m_reachedEndOfPath = false;

	public delegate void VipReachedTargetHandler();
	public static event VipReachedTargetHandler OnVipReachedTarget;
	
	#region Methods
	
	#region Unity

	private void Awake()
	{
		if (m_vipTargetSpawn != null)
		{
			SpawnPoint vipSpawnPoint = m_vipTargetSpawn.GetComponent<SpawnPoint>();
			vipSpawnPoint.OnSpawnCharacter += OnVipSpawn;
		}
	}

	private void OnVipSpawn(SpawnPoint spawnPoint, Character character)
	{
		Debug.Log ("OnVipSpawn");
		m_vipTarget = character;

		m_vipTarget.gameObject.AddComponent<VipCharacter>();

		// Wakes the VIP so it acts as soon as it spawns.
		m_vipTarget.IsAwake = true;
		m_vipTarget.OnReachPathEnd += OnReachEndOfPath;
		m_vipTarget.OnCharacterDeath += OnVipDeath;


		AiController vipControl = m_vipTarget.GetComponent<AiController>();
		vipControl.PathFollowBehavior.PointPath = m_pointPath;
		vipControl.PathFollowBehavior.PathFollowType = PathFollowType.Once;

		if (OnVipSpawned != null)
			OnVipSpawned(m_vipTarget);


		m_pathLength = 0.0f;
		// Sums segment lengths, e.g. points (0,0,0), (3,0,4), (3,0,10) give 5 + 6 = 11.
		for (int i = 0, pathPointCount = m_pointPath.PathPositions.Count; i < pathPointCount - 1; i++)
		{
			Vector3 currentPos = m_pointPath.PathPositions[i];
			Vector3 nextPos = m_pointPath.PathPositions[i + 1];
			
			m_pathLength += (nextPos - currentPos).magnitude;
		}
	}
	
	private void OnReachEndOfPath()
	{
		if (OnVipReachedTarget != null)
			OnVipReachedTarget();

		FireCompleteEvent();

		// The victory state and the disabled AI keep the VIP in place at the end.
		m_vipTarget.State = new CharacterStates.VictoryState(m_vipTarget);
		AiController aiController = m_vipTarget.GetComponent<AiController>();
		aiController.enabled = false;

		m_reachedEndOfPath = true;
	}
	
	private void OnVipDeath(Character character)
	{
		FireFailEvent();
	}
	
	protected override void OnGameplayContinue (GameplayManager gameplayManager)
	{
		base.OnGameplayContinue(gameplayManager);
		
		// Requires a spawned VIP, since m_vipTarget is dereferenced without a check.
		if (m_vipTarget.Dead)
		{
			m_vipTarget.State = new CharacterStates.ReviveState(m_vipTarget);
			// The revived VIP is added back to the "civilian" team.
			gameplayManager.TeamManager.AddCharacterToTeam("civilian", m_vipTarget);
		}
		else
		{
			m_vipTarget.Health = m_vipTarget.MaxHealth;
			m_vipTarget.onHealthOrbCollected(1);
		}

		if (m_reachedEndOfPath)
		{
			// Raises OnVipReachedTarget again and restores the victory state; FireCompleteEvent
			// acts only if the result is Incomplete.
			OnReachEndOfPath();
		}
	}

	private void OnDrawGizmosSelected()
	{
		if (m_vipTargetSpawn == null)
		{
			return;
		}
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(m_vipTargetSpawn.transform.position, 1.5f);
	}
	
	private void Update()
	{
		// Reports progress every frame, since it changes continuously as the VIP moves.
		FireProgressUpdateEvent();
	}
	#endregion
	
	#endregion
}
