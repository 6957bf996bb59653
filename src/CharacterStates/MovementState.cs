/*
 * Drives a grounded character's free movement. Input arrives through OnDesireDirection, which
 * builds up a speed along the latest direction and flags the frame as moved. OnUpdate feeds the
 * animator and turns the character toward its horizontal velocity. OnLateUpdate then turns speed
 * and direction into the velocity written back to the character. The moved flag ties these calls
 * together: input must set it before OnLateUpdate runs in the same frame, or speed drops to zero.
 * Frames without input build an idle timer that, after eight seconds, starts an inactive idle
 * animation for some character classes.
 */
using UnityEngine;

namespace CharacterStates {
    /// <summary>
    /// A character movement state.
    /// </summary>
    public class MovementState : GroundedState {
        /// <summary>
        /// Smallest dot product between the previous movement direction and the character's forward
        /// that keeps the accumulated speed; below it, speed restarts from MinSpeed.
        /// </summary>
        private const float MinMoveForwardAngle = 0.25f;
        /// <summary>
        /// Seconds without input before the inactive idle trigger fires.
        /// </summary>
        private const float TimeUntilInactiveIdle = 8f;

        private Vector3 m_movementDirection;
        
        private float m_currentSpeed;               // current speed [0...MaxSpeed]
        
        private bool m_movedThisFrame;
        private float m_timeSinceLastAction;
        
        /// <summary>
        /// Player character, looked up once on first use, for the StanLee idle facing.
        /// </summary>
        private Character m_cachedCharacter;

        public MovementState(Character character) : base(character) {
            m_movementDirection = Vector3.zero;
        }
        
        /// <summary>
        /// Gets or sets the current speed.
        /// </summary>
        public float CurrentSpeed {
            get {
                return m_currentSpeed;
            }
            set {
                m_currentSpeed = value;
            }
        }
        
        public override void OnEnter() {
            base.OnEnter();

            if (Character.Animator != null) {
                Character.Animator.Play("Idle", 0, 0f);
                
                Character.ResetTrigger("InactiveIdle");
            }
        }
        
        public override void OnUpdate() {
            base.OnUpdate();
            
            if (this.Character.Animator != null) {
                // Animator speed comes from the controller's actual horizontal motion rather than
                // the requested velocity, and is forced to zero while movement is not allowed.
                Vector3 velocity = this.Character.CharacterController.velocity;
                velocity.y = 0f;
                
                if (!Character.MovementAllowed) {
                    velocity = Vector3.zero;
                }
                
                this.Character.Animator.SetFloat("Speed", velocity.magnitude);
            }
            
            if (this.Character.Animator != null) {
                AnimatorStateInfo info = Character.Animator.GetCurrentAnimatorStateInfo(0);
            
                bool activityComplete = info.normalizedTime >= 1f && info.IsName("InactiveIdle");
                // Setting the moved flag when the idle animation ends makes OnLateUpdate reset the
                // idle timer, so the animation cannot retrigger for another eight seconds.
                if (activityComplete) {
                    this.Character.ResetTrigger("InactiveIdle");
                
                    m_timeSinceLastAction = 0f;
                    m_movedThisFrame = true;
                }
            }
            
            // update rotation based on velocity
            Vector3 xzVelocity = this.Character.Velocity;
            xzVelocity.y = 0f;
            // Only a nonzero horizontal velocity sets a rotation, since LookRotation needs a
            // direction; standing still keeps the last facing.
            if (xzVelocity != Vector3.zero) {
                this.Character.DesiredRotation = Quaternion.LookRotation(xzVelocity);
            }
        }
        
        public override void OnDesireLookRotation(Quaternion lookRotation) {
            base.OnDesireLookRotation (lookRotation);
            
            // Keep only the yaw so the character never pitches or rolls toward the look direction.
            lookRotation = Quaternion.Euler(0f, lookRotation.eulerAngles.y, 0f);

            Character.DesiredRotation = lookRotation;
        }
        
        public override void OnLateUpdate() {
            base.OnLateUpdate();
            
            // No input this frame: speed drops to zero at once, with no deceleration, and idle
            // time accumulates.
            if (!m_movedThisFrame) {
                CurrentSpeed = 0f;
                
                m_timeSinceLastAction += Time.deltaTime;
                if (m_timeSinceLastAction > TimeUntilInactiveIdle) {

                
                    switch (this.Character.CharacterClass) {        
                        case CharacterManager.Characters.CaptainSteamhammer:
                        case CharacterManager.Characters.TheTwins:
                        case CharacterManager.Characters.Seer:
                        case CharacterManager.Characters.StanLee:
                            this.Character.SetTrigger("InactiveIdle");
                            break;
                    }
                    
                    // StanLee also turns to face the player on every idle frame past the
                    // threshold.
                    if (this.Character.CharacterClass == CharacterManager.Characters.StanLee) {
                        if (m_cachedCharacter == null) {
                            m_cachedCharacter = GameplayManager.Instance.PlayerCharacter;
                        }
                        
                        Vector3 targetDirection = m_cachedCharacter.transform.position - Character.transform.position;
                        targetDirection.y = 0f;
                        Character.DesiredRotation = Quaternion.LookRotation(targetDirection.normalized, Vector3.up);
                    }

                }
            }
            else {
                m_timeSinceLastAction = 0f;
            }
            
            // Cleared for the next frame; input must set it again before the next late update.
            m_movedThisFrame = false;

            Vector3 velocity = m_movementDirection * CurrentSpeed;
			
			// The vertical component is kept from the character so the gravity applied in the
			// grounded base update survives.
			velocity.y = this.Character.Velocity.y;
            this.Character.Velocity = velocity;
        }
        
        public override void OnExit() {
            base.OnExit();
            
            // Clears vertical speed as well as horizontal.
            this.Character.Velocity = Vector3.zero;
        }
        
        public override void OnDesireDirection(Vector3 desiredDirection) {
            base.OnDesireDirection(desiredDirection);
            
            // no input orientation (release the button)
            if (desiredDirection == Vector3.zero) {
                // Zero input leaves the moved flag unset, so the late update stops the character.
                return;
            }
            
            // After more than a second idle, fresh input cancels a pending inactive idle trigger.
            if (m_timeSinceLastAction > 1f) {
                Character.ResetTrigger("InactiveIdle");
            }
            
            m_timeSinceLastAction = 0f;

            // increment speed
            CurrentSpeed += Character.Acceleration * Time.deltaTime;
            // Speed is clamped to MinSpeed..MaxSpeed. For example, Acceleration 10 at a 0.02
            // second frame adds 0.2 per call, and the first input from zero jumps straight to
            // MinSpeed.
            if (CurrentSpeed > Character.MaxSpeed) {
                CurrentSpeed = Character.MaxSpeed;	
            }
            else if (CurrentSpeed < Character.MinSpeed) {
                CurrentSpeed = Character.MinSpeed;	
            }
            
            // This uses the direction from the previous input, before it is replaced below. A
            // sharp turn, or the zero direction on entry, gives a dot below 0.25 and resets speed
            // to MinSpeed.
            if (Vector3.Dot(m_movementDirection, Character.transform.forward) < MinMoveForwardAngle) {
                CurrentSpeed = Character.MinSpeed;
            }

            // update movement direction
            m_movementDirection = desiredDirection;
            
            m_movedThisFrame = true;
        }
        
        public override void OnDesireAttack(string attackID) {
            base.OnDesireAttack(attackID);
            
            Character enemy = null;
            // Characters without an AiController activate the skill with a null target.
            AiController ai = Character.GetComponent<AiController>();
            if (ai != null) {
                enemy = ai.TargetEnemy;
            }
            
            // trigger the skill/attack with the appropriate attack ID
            Character.ActivateSkill(attackID, enemy);
        }
        
        /// <summary>
        /// Occurs when an event occurs from an animation that uses callbacks.
        /// </summary>
        /// <param name="eventParameter">Parameter for the delegate receiver.</param>
        public override void OnAnimationEvent (string eventParameter) {
            base.OnAnimationEvent (eventParameter);
            
            // Only the first comma-separated token selects a case; the base call has already
            // handled the invulnerability events.
            string[] parameters = eventParameter.Split(',');
            string baseParameter = parameters[0];
            
            switch (baseParameter) {
                default:
                    break;
            }
        }
    }
}
