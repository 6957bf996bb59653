using UnityEngine;

namespace CharacterStates {
    /// <summary>
    /// Represents a character's death state.
    /// </summary>
	public class DeathState : CharacterState {
        private const float CharacterDeathDelay = 0f;           // seconds
        private const float CharacterDeathDelayVariance = 0f;   // +/- seconds from character death delay
        
        // countdown until finish
        private float m_deathDelayTimeLeft;
        
        // animation name of the death anim
        private string m_animationName;
        private bool m_updateDeathAchievements = true;
        private bool m_canExpelItems = true;

        /// <summary>
        /// Initializes a new instance of the DeathState class.
        /// </summary>
        /// <param name="character">character that the state is being applied to</param>
        public DeathState(Character character, string animationName = "Die", bool updateDeathAchievements = true, bool canExpelItems = true) : base(character) {
            // Both constants are zero, so the delay is zero and death fires on the first frame the
            // animation is done.
            m_deathDelayTimeLeft = CharacterDeathDelay + Random.Range(-CharacterDeathDelayVariance, CharacterDeathDelayVariance);
            m_animationName = animationName;
            m_updateDeathAchievements = updateDeathAchievements;
            m_canExpelItems = canExpelItems;
        }
        
        public override void OnEnter () {
            base.OnEnter();
            
            // Horizontal motion stops, facing is frozen and the Dead flag is set together on
            // entry, so effects applied later see a dead character.
            this.Character.StopXZVelocity();
            this.Character.RotateToDesiredRotation = false;
            this.Character.Animator.SetTrigger("Dead");
            this.Character.Animator.Play(m_animationName, 0, 0f);
            this.Character.Dead = true;
            
            // disable the collider for now
            this.Character.collider.enabled = false;
        }
        
        public override void OnUpdate () {
            base.OnUpdate ();
            
            // trigger the delay timer only after the death animation is complete
            AnimatorStateInfo info = Character.Animator.GetCurrentAnimatorStateInfo(0);
            // The one fixed step of slack lets the end count even when the normalized time stops
            // just short of 1.
            bool animationComplete = info.IsName(m_animationName) && info.normalizedTime >= 1f - Time.fixedDeltaTime;
            if (animationComplete) {
                // the animation is complete, so count down the death delay
                m_deathDelayTimeLeft -= Time.deltaTime;
                
                // the death delay time has finished its countdown for this character
                if (m_deathDelayTimeLeft <= 0f) {
                    // Nothing stops this once the delay has run out, so OnDeath is called every
                    // frame while this state stays current.
                    OnDeathDelayTimeElapse();
                }
            }
        }
        
		public override void OnExit () {
			base.OnExit ();
		}

        /// <summary>
        /// Occurs when the death delay timer has elapsed - the character has died here.
        /// </summary>
        private void OnDeathDelayTimeElapse() {
            this.Character.OnDeath(m_updateDeathAchievements, m_canExpelItems);
        }
	}
}
