/*
 * Brings a sand snake back above ground. It re-enables the collision that SandSnakeBurrowWaitState
 * turned off, plays BurrowOut from the start, and returns to MovementState once that animation
 * reaches its end.
 */
using UnityEngine;

namespace CharacterStates
{
	public class SandSnakeBurrowOutState : CharacterState
	{
		public SandSnakeBurrowOutState(Character character) : base(character)
		{
		}

		public override void OnEnter()
		{
			Debug.Log("SandSnakeBurrowOutState::OnEnter()");

			base.OnEnter();

			Character.Animator.Play("BurrowOut", 0, 0.0f);
			Character.EnableCollision(true);
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			AnimatorStateInfo currentAnimatorStateInfo = Character.Animator.GetCurrentAnimatorStateInfo(0);
			// Requiring the BurrowOut name stops an earlier finished clip from ending the state
			// early.
			bool isComplete = currentAnimatorStateInfo.normalizedTime >= 1.0f && currentAnimatorStateInfo.IsName("BurrowOut");
			if (isComplete)
			{
				Character.State = new MovementState(Character);
			}
		}

		public override void OnExit()
		{
			Debug.Log("SandSnakeBurrowOutState::OnExit()");

			base.OnExit();
		}
	}
}
