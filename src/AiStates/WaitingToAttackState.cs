/*
 * Keeps an AI character near its target, turning it toward the enemy each update and switching to
 * a chase state once the horizontal distance exceeds the controller's minimum desired distance.
 * Turning eases by 20 times the frame time, about a third of the remaining angle per frame at 60
 * frames per second.
 */
using UnityEngine;

namespace AiStates
{
	public class WaitingToAttackState : AiState
	{
		public WaitingToAttackState( AiController aiController ) : base( aiController )
		{
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			Vector3 targetOffset = m_aiController.TargetEnemy.transform.position - m_aiController.Character.transform.position;
			targetOffset.y = 0.0f;
			float magnitude = targetOffset.magnitude;
			targetOffset = targetOffset / magnitude;
			
			if ( magnitude > m_aiController.MinDesiredDistanceToEnemy )
			{
				m_aiController.State = new ChaseEnemyState( m_aiController, m_aiController.TargetEnemy );
			}
			
			// Turn the character toward the player
			m_aiController.Character.transform.rotation = Quaternion.Slerp( m_aiController.Character.transform.rotation, Quaternion.LookRotation(targetOffset), 20.0f * Time.deltaTime );
		}
	}
}
