/*
 * Freezes a character for a given time. Horizontal movement stops, Stunned plays from its start,
 * and rotation toward the desired direction stays off until exit, which restores it and plays the
 * stun-end sound.
 */
using UnityEngine;

namespace CharacterStates
{
	public class StunnedState : GroundedState
	{
		private float m_stunDuration;

		public StunnedState(Character character, float stunDuration) : base(character)
		{
			m_stunDuration = stunDuration;
		}

		public override void OnEnter()
		{
			base.OnEnter();

			Character.StopXZVelocity();

			if (Character.Animator != null)
			{
				Character.Animator.Play("Stunned", 0, 0.0f);
			}

			Character.RotateToDesiredRotation = false;

			if (Character.CharacterClass != CharacterManager.Characters.GenericDestructible)
			{
				SfxLibrary.Instance.StunStart();
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			m_stunDuration -= Time.deltaTime;

			// The duration counts down by frame time, so a zero or negative duration leaves on the
			// first update.
			if (m_stunDuration <= 0.0f)
			{
				Character.State = new MovementState(Character);
			}
		}

		public override void OnExit()
		{
			base.OnExit();

			Character.RotateToDesiredRotation = true;

			SfxLibrary.Instance.StunEnd();
		}
	}
}
