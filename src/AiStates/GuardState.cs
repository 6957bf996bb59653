/*
 * Holds an AI character in place and, every quarter second during late update, looks for the
 * closest enemy within the controller's aggro radius. On finding one it wakes the character and
 * hands control to a chase state for melee, ranged and skill-user styles, or to a cower state for
 * cowards. With no enemy it switches to patrolling when a point path is set, or else to following
 * when a character to follow is set. Movement is disabled on entry and turned back on in OnExit.
 */
using UnityEngine;

namespace AiStates
{
	public class GuardState : AiState
	{
		private const float TimePerEnemyCheck = 0.25f;
		/// <summary>
		/// Starts at the full interval, so the first scan happens about a quarter second after the
		/// state is created.
		/// </summary>
		private float m_timeUntilEnemyCheck = TimePerEnemyCheck;
		
		public GuardState (AiController aiController) : base (aiController)
		{
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
			m_aiController.Character.MovementAllowed = false;
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
		}
		
		public override void OnLateUpdate()
		{
			base.OnLateUpdate();
			
			// Check for enemies by aggro radius
			m_timeUntilEnemyCheck -= Time.deltaTime;
			if ( m_timeUntilEnemyCheck <= 0.0f )
			{
				Character enemyCharacter = m_aiController.Character.GetClosestEnemy( m_aiController.AggroRadius );
				if ( enemyCharacter != null )
				{
					// Change to the correct state based on our fighting style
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
				// If there is no enemy to chase, move on to the next behavior this controller can take
				else if ( m_aiController.PathFollowBehavior != null && m_aiController.PathFollowBehavior.PointPath != null )
				{
					m_aiController.State = new PatrolState( m_aiController );
				}
				else if( m_aiController.CharacterToFollow != null ) 
				{
					m_aiController.State = new FollowPlayerState( m_aiController );
				}
				m_timeUntilEnemyCheck = TimePerEnemyCheck;
			}
		}
		
		public override void OnExit()
		{
			base.OnExit ();
			m_aiController.Character.MovementAllowed = true;
		}
	}
}
