/*
 * Walks an AI character back to its controller's origin along a navigation mesh path, then puts it
 * to sleep in a guard state once it is within one unit horizontally. Every tenth of a second, if
 * the gameplay camera cannot see the character, it moves the character straight to the origin and
 * snaps it to the ground. Enemy scans wait until the accumulated return time reaches one second.
 * After that, an enemy inside the aggro radius sends the character to chase or to cower according
 * to its fighting style, as the guard state does.
 */
using UnityEngine;

namespace AiStates
{
	public class ReturnToOriginState : AiState
	{
		private const float TimePerEnemyCheck = 0.1f;
		private const float ReturnToPointDistance = 1.0f;
		private const float MinTimeToAttemptReturn = 1.0f;
		
		private float m_attemptedReturnTime = 0.0f;
		private float m_timeUntilEnemyCheck = TimePerEnemyCheck;
		
		public ReturnToOriginState( AiController aiController ) : base( aiController )
		{
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			// Calculate a pathfinding based target position - https://docs.unity3d.com/ScriptReference/NavMeshAgent.html
			NavMeshPath path = new NavMeshPath();
			Vector3 tempDesiredPosition = m_aiController.OriginPosition;
			NavMesh.CalculatePath( m_aiController.transform.position, tempDesiredPosition, NavMesh.AllAreas, path );
			// Same corner choice as the move-to state: on a bent path, the first corner more than
			// one unit away horizontally and distinct from corners[1] is steered at.
			if( 2 < path.corners.Length )
			{
				int len = path.corners.Length;
				tempDesiredPosition = path.corners[1];
				
				for( int i = 0; i < len; ++i ) 
				{
					Vector3 currentPathCorner = path.corners[i];
					
					Vector3 currentPos = m_aiController.transform.position;
					currentPos.y = 0;
					currentPathCorner.y = 0;
					
					Vector3 diffFromCurrent = currentPathCorner - currentPos;
					float diffMagnitude = diffFromCurrent.magnitude;
					
					if( 1.0f < diffMagnitude && !currentPathCorner.AlmostEquals( tempDesiredPosition, 0.1f ))
					{
						tempDesiredPosition = currentPathCorner;
						break;
					}
				}
			}
			
			Vector3 curPosition = this.m_aiController.transform.position;
			Vector3 deltaTargetPosition = tempDesiredPosition - curPosition;
			float mag = deltaTargetPosition.magnitude;
			
			// Direction based on AI position and desired position
			Vector3 deltaDesiredPosition = tempDesiredPosition - curPosition;
			deltaDesiredPosition.y = 0;
			float magDeltaPos = deltaDesiredPosition.magnitude;
			// Distance is measured horizontally to the chosen waypoint, so a height gap alone
			// never keeps the character walking.
			if ( 1.0f < magDeltaPos )
			{
				Vector3 directionToOrigin = deltaDesiredPosition.normalized;
				m_aiController.Character.DesireDirection( directionToOrigin );
			}
			// Return to idle state when we are back at the origin
			else
			{
				m_aiController.Character.IsAwake = false;
				m_aiController.State = new GuardState( m_aiController );
			}
			
			// Check for enemies
			m_timeUntilEnemyCheck -= Time.deltaTime;
			if ( m_timeUntilEnemyCheck <= 0.0f )
			{
				// An unseen character is placed at the origin and grounded with 20 passed to
				// ClampToGround, so a later update finds it within one unit and returns it to
				// guarding.
				if ( !GameplayManager.Instance.CharacterCamera.CanSeeGameObject( m_aiController.Character.gameObject ) )
				{
					m_aiController.Character.transform.position = m_aiController.OriginPosition;
					m_aiController.Character.ClampToGround( 20.0f );
				}
				
				// Don't check for new enemy until we have been running for a short time
				m_attemptedReturnTime += Time.deltaTime;
				if ( m_attemptedReturnTime >= MinTimeToAttemptReturn )
				{
					// Check for enemies
					Character enemyCharacter = m_aiController.Character.GetClosestEnemy( m_aiController.AggroRadius );
					if ( enemyCharacter != null )
					{
						switch ( m_aiController.AiFightingStyle )
						{
						case AiController.FightingStyle.Melee:
						case AiController.FightingStyle.Ranged:
						case AiController.FightingStyle.SkillUser:
							// Chase!
							m_aiController.Character.IsAwake = true;
							m_aiController.State = new ChaseEnemyState( m_aiController, enemyCharacter );
							break;
						case AiController.FightingStyle.Coward:
							// Run away
							m_aiController.Character.IsAwake = true;
							m_aiController.State = new CowerState( m_aiController );
							break;
						}
					}
				}
			}
		}
		
		public override void OnExit()
		{
			base.OnExit();
		}
	}
}
