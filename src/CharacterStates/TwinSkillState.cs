/*
 * Runs a skill for a character with a TwinsManager and always plays the animation without a
 * crossfade. During the skill, the twins hold their original formation points with collision off;
 * exit restores closest-point formation and collision. Look-rotation animation events also switch
 * the twins' own rotation.
 */
using UnityEngine;

namespace CharacterStates
{
	public class TwinSkillState : SkillState
	{
		public TwinSkillState(Character character, string skillName) : base(character, skillName, false)
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();

			Debug.Log("TwinSkillState::OnEnter()");

			// GetComponent is called each time, so the character must carry a TwinsManager
			// whenever these methods run.
			TwinsManager twinsManager = Character.GetComponent<TwinsManager>();
			twinsManager.TwinFormationMode = TwinFormationMode.OriginalPoint;
			twinsManager.DisableCollision();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
		}

		public override void OnExit()
		{
			base.OnExit();

			TwinsManager twinsManager = Character.GetComponent<TwinsManager>();
			twinsManager.TwinFormationMode = TwinFormationMode.ClosestPoint;
			twinsManager.EnableCollision();
		}

		protected override void DisableLookRotation()
		{
			base.DisableLookRotation();

			TwinsManager twinsManager = Character.GetComponent<TwinsManager>();
			twinsManager.DisableRotation();
		}

		protected override void EnableLookRotation()
		{
			base.EnableLookRotation();

			TwinsManager twinsManager = Character.GetComponent<TwinsManager>();
			twinsManager.EnableRotation();
		}
	}
}
