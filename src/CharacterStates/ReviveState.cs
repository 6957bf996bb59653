/*
 * Brings a dead character back. On enter it zeroes reduced speed and plays a revive sound; after a
 * half-second delay it starts the Revive animation from its beginning. Once that animation has
 * played through, it clears the dead flag, re-enables the collider and rotation, and switches to
 * MovementState.
 */
using UnityEngine;

namespace CharacterStates
{
	public class ReviveState : GroundedState
	{
		private const float TimeBeforePlayAnimation = 0.5f;

		private float m_timeUntilPlayAnimation = TimeBeforePlayAnimation;

		public ReviveState(Character character) : base(character)
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();

			Character.ReducedSpeed = 0.0f;

			SfxLibrary.Instance.OnReviveSound();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			if (m_timeUntilPlayAnimation > 0.0f)
			{
				m_timeUntilPlayAnimation -= Time.deltaTime;

				if (m_timeUntilPlayAnimation <= 0.0f)
				{
					if (Character.Animator != null)
					{
						Character.Animator.Play("Revive", 0, 0);
					}
					// Clamping to zero keeps the outer check false, so the animation is started
					// only once.
					m_timeUntilPlayAnimation = 0.0f;
				}
			}

			// Check if animation has completed
			AnimatorStateInfo currentAnimatorStateInfo = Character.Animator.GetCurrentAnimatorStateInfo(0);
			// True only while the Animator is in the Revive state, so the frames before the
			// delayed Play never count as complete.
			bool isReviveComplete = currentAnimatorStateInfo.IsName("Revive") && currentAnimatorStateInfo.normalizedTime >= 1.0f;

			if (isReviveComplete)
			{
				Character.Dead = false;
				Character.collider.enabled = true;
				Character.RotateToDesiredRotation = true;
				Character.State = new MovementState(Character);

				// Give some progress so the character doesn't immediately die
				Character.Health = 1.0f;

				// Do the FTUE event
				Character.onHealthOrbCollected(1.0f);
			}
		}

		public override void OnExit()
		{
			base.OnExit();
		}
	}
}
