using UnityEngine;

namespace CharacterStates {
    /// <summary>
    /// A state for when a character is in the grounded state; acts as a base class for a bunch of other states as well.
    /// </summary>
    public class GroundedState : CharacterState {
		public GroundedState(Character character) : base(character) {
		}
		
		public override void OnUpdate () {
			base.OnUpdate ();
			
            Vector3 velocity = this.Character.Velocity;
			if (!Character.CharacterController.isGrounded) {
                // Falling speed builds up from gravity only while not grounded.
                velocity.y += GameplayManager.Instance.Gravity.y * Time.deltaTime;
            }
			else {
				// A small downward speed keeps the controller pressed to the ground so isGrounded
				// stays true on the next move.
				velocity.y = -0.25f;
			}
            this.Character.Velocity = velocity;
		}
	}
}
