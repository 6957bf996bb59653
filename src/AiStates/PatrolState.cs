/*
 * Walks an AI character along the controller's point path and inherits the guard state's periodic
 * enemy scan, so an enemy in range still interrupts the patrol. On entry it turns movement back on
 * after the guard base disables it, marks the character as patrolling and awake, and falls back to
 * guarding when no path is set. Each update steers horizontally toward the current point and
 * advances once the character is within the path's desired distance. The point index is stored on
 * the controller's path behavior, so progress carries over between patrol state instances, and the
 * last patrol position is recorded on exit.
 */
using UnityEngine;

namespace AiStates
{
	public class PatrolState : GuardState
	{
		private Vector3 m_targetPosition;
		
		public PatrolState( AiController aiController ) : base( aiController )
		{
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
			
			// Must come after base.OnEnter, which turns movement off.
			m_aiController.Character.MovementAllowed = true;
			
			m_aiController.Character.IsPatrolling = true;
			m_aiController.Character.IsAwake = true;
			
			if ( m_aiController.PathFollowBehavior == null || m_aiController.PathFollowBehavior.PointPath == null )
			{
				m_aiController.State = new GuardState( m_aiController );
				return;
			}
			
			m_targetPosition = m_aiController.PathFollowBehavior.PointPath.PathPositions[ m_aiController.PathFollowBehavior.CurrentPathPoint ];
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			Vector3 curPosition = this.m_aiController.Character.transform.position;
			Vector3 deltaTargetPosition = m_targetPosition - curPosition;
			// The direction is normalized with height included and flattened afterward, so the
			// vector passed on can be shorter than one when the point sits above or below the
			// character.
			Vector3 direction = deltaTargetPosition.normalized;
			
			deltaTargetPosition.y = 0;
			float mag = deltaTargetPosition.magnitude;
		   	if ( mag < m_aiController.PathFollowBehavior.DesiredDistanceToPoints )
			{
				TargetNextPathPoint();	
			}
			direction.y = 0;
			m_aiController.Character.DesireDirection( direction );
		}
		
		public override void OnExit()
		{
			base.OnExit();
			m_aiController.Character.AiController.LastPatrolPosition = m_aiController.Character.transform.position;
			m_aiController.Character.IsPatrolling = false;
		}
		
		/// <summary>
		/// Picks the neighbouring index in the current travel direction. At either end, PingPong
		/// keeps the end index and reverses direction, Once returns to guarding without changing
		/// the index, and any other type wraps around. E.g. with 4 points at index 3 going forward,
		/// PingPong targets 3 again and steps to 2 on the next call, while a wrapping type targets
		/// 0.
		/// </summary>
		public void TargetNextPathPoint()
		{
			int nextPathPoint = m_aiController.PathFollowBehavior.CurrentPathPoint;
			if ( m_aiController.PathFollowBehavior.IsTraversingForward )
			{
				nextPathPoint = m_aiController.PathFollowBehavior.CurrentPathPoint + 1;
				if ( nextPathPoint > m_aiController.PathFollowBehavior.PointPath.PathPositions.Count - 1 )
				{
					// Fire event indicating that we have reached the end of the path
					m_aiController.Character.FireReachPathEndEvent();
					
					// Determine action to take based on follow type
					if ( m_aiController.PathFollowBehavior.PathFollowType == AiStates.PathFollowType.PingPong )
					{
						--nextPathPoint;
						m_aiController.PathFollowBehavior.IsTraversingForward = !m_aiController.PathFollowBehavior.IsTraversingForward;
					}
					else if ( m_aiController.PathFollowBehavior.PathFollowType == AiStates.PathFollowType.Once )
					{
						m_aiController.State = new GuardState( m_aiController );
						return;
					}
					else
					{
						nextPathPoint = 0;
					}
					
					// Fire event indicating that we have reached the end of the path
					m_aiController.Character.FireReachPathEndEvent();
				}
			}
			else
			{
				nextPathPoint = m_aiController.PathFollowBehavior.CurrentPathPoint - 1;
				if ( nextPathPoint < 0 )
				{
					// Fire event indicating that we have reached the end of the path
					m_aiController.Character.FireReachPathEndEvent();
					
					// Determine action to take based on follow type
					if ( m_aiController.PathFollowBehavior.PathFollowType == AiStates.PathFollowType.PingPong )
					{
						++nextPathPoint;
						m_aiController.PathFollowBehavior.IsTraversingForward = !m_aiController.PathFollowBehavior.IsTraversingForward;
					}
					else if ( m_aiController.PathFollowBehavior.PathFollowType == AiStates.PathFollowType.Once )
					{
						m_aiController.State = new GuardState( m_aiController );
						return;
					}
					else
					{
						nextPathPoint = m_aiController.PathFollowBehavior.PointPath.PathPositions.Count - 1;
					}
				}
			}
			
			m_aiController.PathFollowBehavior.CurrentPathPoint = nextPathPoint;
			m_targetPosition = m_aiController.PathFollowBehavior.PointPath.PathPositions[ nextPathPoint ];
		}
	}
}
