using UnityEngine;

namespace CharacterStates {
    /// <summary>
    /// A state to be used for the flurry attack. It overrides the grounded state to include movement as well.
    /// </summary>
	public class FlurryState : SkillState {
		private const float TranslationSpeed = 1.25f;			// x dashing speed during flurry

        private bool m_isTranslating = true;					// is this character currently translating with the flurry

		public FlurryState(Character character) : base(character, "Flurry", false) {
		}
		
		public override void OnEnter () {
			base.OnEnter ();
		}
		
		public override void OnUpdate () {
			base.OnUpdate ();
		
			// translate if not yet done
			if (m_isTranslating) {
                // The forward speed is set every frame until the StopMovement animation event
                // arrives.
                Character.Velocity = Character.transform.forward * TranslationSpeed;
			}
		}
		
		public override void OnExit () {
			base.OnExit ();
		}
		
		public override void OnAnimationEvent (string eventParameter) {
			// Base handling is skipped, so invulnerability events from the flurry animation are
			// ignored.
			switch (eventParameter) {
			case "StopMovement":
				m_isTranslating = false;
                Character.Velocity = Vector3.zero;
				break;
			}
		}
	}
}
