/*
 * Burrows a sand snake underground: it halts horizontal movement and plays BurrowIn from the
 * start. When that animation finishes, it hands over to SandSnakeBurrowWaitState with a random
 * wait of two to three seconds.
 */
using UnityEngine;

namespace CharacterStates
{
	public class SandSnakeBurrowInState : CharacterState
	{
		private const float MinTimeUntilResurface = 2.0f;
		private const float MaxTimeUntilResurface = 3.0f;

		public SandSnakeBurrowInState(Character character) : base(character)
		{
		}

		public override void OnEnter()
		{
			Debug.Log("SandSnakeBurrowInState::OnEnter()");

			base.OnEnter();

			Character.Animator.Play("BurrowIn", 0, 0.0f);
			Character.StopXZVelocity();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			AnimatorStateInfo currentAnimatorStateInfo = Character.Animator.GetCurrentAnimatorStateInfo(0);
			// The IsName check stops an earlier clip that has already passed normalized time 1
			// from ending the state before BurrowIn takes over.
			bool isComplete = currentAnimatorStateInfo.normalizedTime >= 1.0f && currentAnimatorStateInfo.IsName("BurrowIn");
			if (isComplete)
			{
				// Start swimming underground
				float waitDuration = Random.Range(MinTimeUntilResurface, MaxTimeUntilResurface);
				Character.State = new SandSnakeBurrowWaitState(Character, waitDuration);
			}
		}

		public override void OnExit()
		{
			Debug.Log("SandSnakeBurrowInState::OnExit()");

			base.OnExit();
		}
	}
}
