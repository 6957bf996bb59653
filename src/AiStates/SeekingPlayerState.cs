/*
 * Follows the target enemy's trail. The enemy's position is added to a queue every 0.05 seconds,
 * and the character steers toward the oldest entry, dropping each waypoint once it is within one
 * unit. On each physics step a ray is cast from the AI toward the enemy; if the first thing hit is
 * tagged "Player", control passes to a chase state. TargetEnemy must be set before entry, since
 * OnEnter reads its position.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AiStates
{
	public class SeekingPlayerState : AiState
	{
		private const float MinDistanceToWaypoint = 1.0f;
		private const float DelayToAddWaypoint = 0.05f;
		private float m_timerToAddWaypoint = DelayToAddWaypoint;
		private List< Vector3 > m_targetWaypoints = new List<Vector3>();
		
		public SeekingPlayerState( AiController aiController ) : base( aiController )
		{
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// Set initial target waypoint
			m_targetWaypoints.Add( m_aiController.TargetEnemy.transform.position );
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			m_timerToAddWaypoint -= Time.deltaTime;
			if ( m_timerToAddWaypoint <= 0.0f )
			{
				m_targetWaypoints.Add( m_aiController.TargetEnemy.transform.position );
				m_timerToAddWaypoint = DelayToAddWaypoint;
			}
			
			if ( m_targetWaypoints.Count > 0 )
			{
				Vector3 deltaFromWaypoint = m_targetWaypoints[ 0 ] - m_aiController.transform.position;
				float distToWaypoint = deltaFromWaypoint.magnitude;
				deltaFromWaypoint = deltaFromWaypoint / distToWaypoint;
				
				// A waypoint that has just been reached still steers this update; the next one
				// takes over from the following update.
				if ( distToWaypoint <= MinDistanceToWaypoint )
				{
					m_targetWaypoints.RemoveAt( 0 );
				}
				
				m_aiController.Character.DesireDirection( deltaFromWaypoint );
			}
		}
		
		public override void OnFixedUpdate()
		{
			base.OnFixedUpdate();
			
			// Raycast toward the target character to see if we can see them
			Vector3 directionToenemy = m_aiController.TargetEnemy.transform.position - m_aiController.transform.position;
			float distToEnemy = directionToenemy.magnitude;
			directionToenemy = directionToenemy/distToEnemy;
			
			RaycastHit hit = new RaycastHit();
			if ( Physics.Raycast( m_aiController.transform.position, directionToenemy, out hit, distToEnemy ) )
			{
				if( hit.transform.gameObject.CompareTag( "Player" ) )
				{
					// Chase them down!
					m_aiController.State = new ChaseEnemyState( m_aiController, m_aiController.TargetEnemy );
				}
			}
		}
		
		public override void OnExit()
		{
			base.OnExit();
			m_targetWaypoints = null;
		}
	}
}
