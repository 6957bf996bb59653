using UnityEngine;

namespace CharacterStates {
    /// <summary>
    /// A state for when a character is in a hit stun. They cannot move for a small duration as they are hurt from an attack.
    /// </summary>
	public class HitStunState : GroundedState {

        // animation curve to use for hit stun
        private AnimationCurve m_animationCurve;
        
        // progress on the animation curve so far
        private float m_curveProgress;
		
		public HitStunState(Character character) : base(character) {
		}
		
		public override void OnEnter() {
			base.OnEnter();
			
            this.Character.StopXZVelocity();
            this.Character.RotateToDesiredRotation = false;
			this.Character.Animator.Play("Hit", 0, 0f);
		}
		
		public override void OnUpdate() {
			base.OnUpdate();
			
			AnimatorStateInfo info = Character.Animator.GetCurrentAnimatorStateInfo(0);
			// Hit stun lasts exactly one play of the Hit clip, so its length sets the stun time.
			bool animationComplete = info.IsName("Hit") && info.normalizedTime >= 1f;
			if (animationComplete) {
				OnHitStunElapse();
			}
		}
		
		private void OnHitStunElapse() {
			// The Hit trigger is cleared so a leftover trigger does not restart the animation
			// after the state ends.
			this.Character.Animator.ResetTrigger("Hit");
            this.Character.RotateToDesiredRotation = true;

			this.Character.State = new MovementState(Character);
		}
	}
}
