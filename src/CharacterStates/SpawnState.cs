/*
 * Plays a spawn skill as SkillState does, but keeps the character invulnerable for the whole
 * state. It also forces animation and skinned-mesh bounds to keep updating off screen, so a spawn
 * begun outside the camera still plays through. On exit, invulnerability is cleared, off-screen
 * updates are turned off and the Animator goes back to renderer-based culling.
 */
using UnityEngine;

namespace CharacterStates
{
	public class SpawnState : SkillState
	{
		public SpawnState(Character character, string skillName, bool crossfadeAnimation = true) : base(character, skillName, crossfadeAnimation)
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();

			// Become invulnerable
			Character.IsInvulnerable = true;

			SkinnedMeshRenderer[] skinned = Character.GetComponentsInChildren<SkinnedMeshRenderer>();
			for (int rendererIndex = 0, rendererCount = skinned.Length; rendererIndex < rendererCount; ++rendererIndex)
			{
				SkinnedMeshRenderer skin = skinned[rendererIndex];
				skin.updateWhenOffscreen = true;
			}
			Character.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		}

		public override void OnExit()
		{
			base.OnExit();

			Character.IsInvulnerable = false;

			// The skinned renderers are fetched again here rather than stored on enter.
			SkinnedMeshRenderer[] skinned = Character.GetComponentsInChildren<SkinnedMeshRenderer>();
			for (int rendererIndex = 0, rendererCount = skinned.Length; rendererIndex < rendererCount; ++rendererIndex)
			{
				SkinnedMeshRenderer skin = skinned[rendererIndex];
				skin.updateWhenOffscreen = false;
			}
			Character.Animator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
		}
	}
}
