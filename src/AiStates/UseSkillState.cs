using UnityEngine;

namespace AiStates
{
	/// <summary>
	/// Activates one named skill, then hands over to the given next state when the animation on
	/// layer 0 finishes.
	/// </summary>
	public class UseSkillState : AiState
	{
		private string m_skillName = "";
		private bool m_hasPerformedSkill = false;
		private AiState m_nextState = null;
		
		public UseSkillState( AiController aiController, string skillName, AiState nextState ) : base( aiController )
		{
			m_skillName = skillName;
			m_nextState = nextState;
		}
		
		public override void OnEnter()
		{
			base.OnEnter();
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			Character aiCharacter = m_aiController.Character;
			
			// Have we performed the skill?
			if ( !m_hasPerformedSkill )
			{
				// Perform the skill
				if ( m_aiController.Character.CurrentSkill.SkillName != m_skillName )
				{
					aiCharacter.ActivateSkill( m_skillName );
					m_hasPerformedSkill = true;
				}
			}
			// If we have completed the skill, move on to the next state
			else if ( aiCharacter.Animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f )
			{
				m_aiController.State = m_nextState;
			}
		}
		
		public override void OnExit()
		{
			base.OnExit();
		}
	}
}
