/*
 * Drives a melee AI that is already close to its target. Each update it counts down the
 * controller's attack timer, requests the default melee skill when the timer runs out, and
 * releases a held skill when its random hold time expires. It keeps the character facing the
 * target enemy, returns to guarding when the target is gone or dies, and switches back to chasing
 * when the character ends up farther than the maximum desired distance from its target point. The
 * hold fields are protected so a derived skill state reuses the same release path.
 */
using UnityEngine;

namespace AiStates
{
	public class MeleeFightState : AiState
	{
		/// <summary>
		/// Counts down from a random hold time; the held skill is released only on the update where
		/// it crosses zero, and zero means nothing is being held.
		/// </summary>
		protected float m_holdSkillTimeLeft = 0.0f;
		protected string m_heldSkillId = string.Empty;
		
		public MeleeFightState (AiController aiController) : base (aiController)
		{
			
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			if( m_holdSkillTimeLeft > 0.0f ) 
			{
				m_holdSkillTimeLeft -= Time.deltaTime;
				if( m_holdSkillTimeLeft <= 0.0f )
				{
					m_aiController.Character.DesireAttackEndIndex( m_heldSkillId );
				}
			}
			
			// Check for time until attack
			m_aiController.TimeUntilDesireAttack -= Time.deltaTime;
			if ( m_aiController.TimeUntilDesireAttack <= 0.0f )
			{
				OnTimeUntilNextAttackElapse();
			}
			
			if( m_aiController.TargetEnemy == null )
			{
				m_aiController.State = new GuardState( m_aiController );
				m_aiController.TargetEnemy = null;
				return;
			}
			
			// Determine where to base direction on (surround point vs. enemy position)
			Vector3 targetOffset = Vector3.zero;
			SurroundPoint occupiedSurroundPoint = m_aiController.TargetEnemy.CharacterOccupyingSurroundPoint( m_aiController.Character );
			if ( occupiedSurroundPoint != null )
			{
				// When this character holds a surround point on the target, it aims for a spot
				// MinDesiredDistanceToEnemy out along that point's direction, e.g. direction
				// (1,0,0) and distance 2 gives the enemy position plus (2,0,0).
				targetOffset = occupiedSurroundPoint.Direction * m_aiController.MinDesiredDistanceToEnemy;
			}
			
			// Base target position on target enemy position and offset
			Vector3 targetPosition = m_aiController.TargetEnemy.Transform.position + targetOffset;
			Vector3 curPosition = m_aiController.transform.position;
			Vector3 deltaTargetPosition = targetPosition - curPosition;
			float magDeltaTargetPosition = deltaTargetPosition.magnitude;
			if ( magDeltaTargetPosition > 0.0f )
			{
				// Point toward the enemy
				Vector3 towardEnemy = m_aiController.TargetEnemy.Transform.position - curPosition;
				m_aiController.Character.DesireLookRotation( Quaternion.LookRotation( towardEnemy ) );
			}
			
			// Chase the enemy if we get too far away
			if ( magDeltaTargetPosition > m_aiController.MaxDesiredDistanceToEnemy )
			{
				m_aiController.State = new ChaseEnemyState( m_aiController, m_aiController.TargetEnemy );
			}
		}
		
		public override void OnExit()
		{
			base.OnExit();
			
			m_aiController.Character.DesireAttackEndIndex( m_heldSkillId );
		}
		
		protected virtual void OnTimeUntilNextAttackElapse()
		{
			m_aiController.Character.DesireAttack( m_aiController.DefaultMeleeAttackSkillId );
			
			AiSkillUsage skillUsage = m_aiController.GetAiSkillUsageById( m_aiController.DefaultMeleeAttackSkillId );
			if( null != skillUsage )
			{
				m_holdSkillTimeLeft = Random.Range( skillUsage.MinHoldTime, skillUsage.MaxHoldTime );
				m_heldSkillId = skillUsage.SkillID;
			}
			
			RollNextAttack();
		}
		
		protected void RollNextAttack()
		{
			m_aiController.TimeUntilDesireAttack = Random.Range( m_aiController.MinAttackFrequency, m_aiController.MaxAttackFrequency );
			if ( !m_aiController.HasThrownFirstAttack )
			{
				// Before the first attack the random delay is scaled, e.g. a roll of 2 seconds
				// with a modifier of 1.5 waits 3 seconds.
				m_aiController.TimeUntilDesireAttack *= m_aiController.FirstAttackDelayModifier;
			}
		}
		
		public override void OnAttackedByCharacter( Character character )
		{
			base.OnAttackedByCharacter( character );
			m_aiController.TargetEnemy = character;
		}
		
		public override void OnTargetEnemyDeath()
		{
			base.OnTargetEnemyDeath();
			m_aiController.State = new GuardState( m_aiController );
			m_aiController.TargetEnemy = null;
		}
	}
}
