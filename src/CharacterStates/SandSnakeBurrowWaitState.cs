/*
 * Holds a burrowed sand snake underground with collision off for a given time. One second before
 * that time ends, it moves the snake onto its AI's target enemy; once the time is used up, it
 * activates the BurrowOutAttack skill.
 */
using UnityEngine;
using AiStates;

namespace CharacterStates
{
	public class SandSnakeBurrowWaitState : CharacterState
	{
		private float m_duration;
		private float m_timeUntilTeleport;

		public SandSnakeBurrowWaitState(Character character, float duration) : base(character)
		{
			m_duration = duration;
			// For a 2.5 s wait the teleport comes after 1.5 s. A wait of one second or less gives
			// a non-positive timer, so no teleport happens.
			m_timeUntilTeleport = m_duration - 1.0f;
		}

		public override void OnEnter()
		{
			Debug.Log("SandSnakeBurrowWaitState::OnEnter()");

			base.OnEnter();

			Character.EnableCollision(false);
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			m_duration -= Time.deltaTime;
			
			if (m_duration <= 0.0f)
			{
				Character.ActivateSkill("BurrowOutAttack");
			}

			if (m_timeUntilTeleport > 0.0f)
			{
				m_timeUntilTeleport -= Time.deltaTime;
				if (m_timeUntilTeleport <= 0.0f)
				{
					AiController aiController = Character.GetComponent<AiController>();
					Character target = aiController.TargetEnemy;
					if (target != null)
					{
						// We need to teleport the character to the target's position
						Character.transform.position = target.transform.position;
					}
				}
			}
		}

		public override void OnExit()
		{
			Debug.Log("SandSnakeBurrowWaitState::OnExit()");

			base.OnExit();
		}
	}
}
