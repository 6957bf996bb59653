/*
 * Plays the Flee skill animation with the character invulnerable and announces the start through a
 * static event on enter. When Flee has played through, it switches to MovementLockState and then
 * raises the completion event.
 */
using UnityEngine;

namespace CharacterStates
{
	public class StationaryFleeState : SkillState
	{
		public delegate void StationaryFleeHandler(Character character);
		public static event StationaryFleeHandler StationaryFleeEvent;
		public static event StationaryFleeHandler StartStationaryFleeEvent;

		public StationaryFleeState(Character character) : base(character, "Flee")
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();

			if (StartStationaryFleeEvent != null)
			{
				StartStationaryFleeEvent(Character);
			}

			Character.IsInvulnerable = true;
		}

		public override void OnUpdate()
		{
			// This override does not call the SkillState update, so neither the tag-based
			// completion check nor the lunge facing runs here.
			AnimatorStateInfo currentAnimatorStateInfo = Character.Animator.GetCurrentAnimatorStateInfo(0);
			bool isComplete = currentAnimatorStateInfo.normalizedTime >= 1.0f && currentAnimatorStateInfo.IsName("Flee");
			if (isComplete)
			{
				Character.State = new MovementLockState(Character);

				if (StationaryFleeEvent != null)
				{
					StationaryFleeEvent(Character);
				}
			}
		}
	}
}
