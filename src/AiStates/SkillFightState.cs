/*
 * Extends melee fighting with skill choice. When the attack timer runs out, it uses the initial
 * skill once if one was given. Otherwise it picks a random skill suited to the target when no
 * attack pattern is set, or the next pattern skill when the pattern is ready, and failing both it
 * waits the pattern's advance time. It also continues combos the character allows, and moves to a
 * follow state, giving up its surround point, when the followed character is beyond the maximum
 * follow distance.
 */
using UnityEngine;

namespace AiStates
{
	public class SkillFightState : MeleeFightState
	{
		private string m_initialSkill;
		
		public SkillFightState (AiController aiController, string initialSkill = null) : base (aiController)
		{
			m_initialSkill = initialSkill;
			if( m_initialSkill != null )
			{
				// Fires the first attack straight from the constructor, before the state is
				// entered, so the initial skill does not wait for the attack timer.
				OnTimeUntilNextAttackElapse();
			}
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			if( m_aiController.CharacterToFollow != null )
			{
				Vector3 destination = m_aiController.CharacterToFollow.Transform.position;
				Vector3 current = m_aiController.transform.position;
				if( ( destination - current ).magnitude > m_aiController.MaxFollowDistance )
				{
					m_aiController.TargetEnemy.UnregisterCharacterFromSurroundPoint( m_aiController.Character );
					m_aiController.State = new FollowPlayerState( m_aiController );
					return;
				}
			}
			
			if( m_aiController.Character.State is CharacterStates.ComboAttackState )
			{
				CharacterStates.ComboAttackState state = (CharacterStates.ComboAttackState)m_aiController.Character.State;
				if( state.IsComboAllowed )
				{
					m_aiController.Character.DesireAttack( state.AttackId );
				}
			}
		}
		
		public override void OnExit()
		{
			base.OnExit();
		}
		
		protected override void OnTimeUntilNextAttackElapse()
		{
			if( m_initialSkill != null )
			{
				AiSkillUsage skillUsage = null;
				skillUsage = m_aiController.GetAiSkillUsageById( m_aiController.DefaultMeleeAttackSkillId );
				if( null == skillUsage )
				{
					skillUsage = new AiSkillUsage();
					skillUsage.SkillID = m_initialSkill;
				}
				m_initialSkill = null;
				ProcessSkillUsage( skillUsage );
			}
			else if( !m_aiController.HasAttackPattern )
			{
				AiSkillUsage skillUsage = m_aiController.GetRandomSkillForTargetEnemy();
				ProcessSkillUsage( skillUsage );
			}
			else if( m_aiController.IsReadyForNextAttackInPattern )
			{
				AiSkillUsage skillUsage = m_aiController.GetNextSkillInPattern();
				
				ProcessSkillUsage( skillUsage );
				m_aiController.CurrentAttackPatternIndex++;
			}
			else
			{
				m_aiController.TimeUntilDesireAttack = m_aiController.TimeUntilNextAttackPatternAdvance;
			}
		}
		
		private void ProcessSkillUsage( AiSkillUsage skillUsage )
		{
			// While a previous skill is still held, no new skill is requested, but the next attack
			// time is still rolled; a skill ID of "Heal" goes to the controller's heal handling
			// instead of an attack request.
			if(  m_holdSkillTimeLeft <= 0.0f )
			{
				if( skillUsage.SkillID.Equals( "Heal" ) )
				{
					m_aiController.ProcessHealSkill( skillUsage );
				}
				else
				{
					m_aiController.Character.DesireAttack( skillUsage.SkillID );
					m_holdSkillTimeLeft = Random.Range( skillUsage.MinHoldTime, skillUsage.MaxHoldTime );
					m_heldSkillId = skillUsage.SkillID;
				}
			}
			
			RollNextAttack();
		}
	}
}
