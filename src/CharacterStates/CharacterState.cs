using UnityEngine;

namespace CharacterStates {
    /// <summary>
    /// Represents a character's state. This is a base class, and should be overridden for each state.
    /// </summary>
    public class CharacterState {
        
        // character that this state is being applied to
        private Character m_character;
        
        // whether this state turned on invulnerability that is still active
        private bool m_enabledInvulnerability;
        
        /// <summary>
        /// Initializes a character state.
        /// </summary>
        /// <param name="character">the character this state is being applied to</param>
        public CharacterState(Character character) {
            m_character = character;
        }
        
        /// <summary>
        /// Gets the character that this state is being applied to.
        /// </summary>
        public Character Character {
            get {
                return m_character;
            }
        }
        
        /// <summary>
        /// Occurs when this state is entered. Used to setup this state.
        /// </summary>
        public virtual void OnEnter() {
        }
        
        /// <summary>
        /// Occurs when this state needs to be updated in the update loop.
        /// </summary>
        public virtual void OnUpdate() {
            
        }
        
        /// <summary>
        /// Occurs when this state needs to be updated in the fixed update loop.
        /// </summary>
        public virtual void OnFixedUpdate() {
            
        }
        
        /// <summary>
        /// Occurs when the state's game time needs to be updated. Rotations should happen in this time.
        /// </summary>
        public virtual void OnLateUpdate() {
            
        }
        
        /// <summary>
        /// Occurs when this state is exited. Use to cleanup.
        /// </summary>
        public virtual void OnExit() { 
            if (m_enabledInvulnerability) {
                Character.IsInvulnerable = false;
                m_enabledInvulnerability = false;
            }
        }

        /// <summary>
        /// Handles a change in desired direction. This can be the left stick on a gamepad, or input on the iphone (dpad or something similar).
        /// </summary>
        public virtual void OnDesireDirection(Vector3 desiredDirection) {
        }
        
        /// <summary>
        /// Occurs when a desired attack comes in.
        /// </summary>
        /// <param name="attackID">ID of desired attack</param>
        public virtual void OnDesireAttack(string attackID) {
        }
        
        /// <summary>
        /// Occurs when a start attack message is received.
        /// </summary>
        /// <param name="attackID">ID of the attack</param>
        public virtual void OnDesireAttackStart(string attackID) {
        }
        
        /// <summary>
        /// Occurs when an end attack message is received.
        /// </summary>
        /// <param name="attackID">ID of the attack</param>
        public virtual void OnDesireAttackEnd(string attackID) {
        }
        
        /// <summary>
        /// Receive a look rotation to use for the character.
        /// </summary>
        /// <param name="lookRotation">new look rotation</param>
        public virtual void OnDesireLookRotation(Quaternion lookRotation) {
        }
        
        /// <summary>
        /// A message that gets sent out to all imported FBX clips (including character animations) that get called when a specified frame is reached;
        /// Specific clips can define keyframes, and specify data to send (a string) for when these events get fired. This allows [all] animations
        /// to control character state!
        /// </summary>
        /// <param name="eventParameter">Parameter for the delegate receiver.</param>
        public virtual void OnAnimationEvent(string eventParameter) {
            // Base handling of animation events; subclasses that override this method must call
            // the base to keep the invulnerability toggles.
            switch (eventParameter) {
                case "DisableInvulnerability":
                    Character.IsInvulnerable = false;
                    m_enabledInvulnerability = false;
                    break;
			
			    // Invulnerability enabled here is cleared by the disable event or when
			    // this state exits.
			    case "EnableInvulnerability":
                    Character.IsInvulnerable = true;
                    m_enabledInvulnerability = true;
                    break;
            }
        }
        
        public virtual void OnReceiveSkillFinishEvent() {
        }        
    }
}
