using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using CharacterStates;

namespace CharacterStates {
    /// <summary>
    /// The state for when a character is combo attacking.
    /// </summary>
    public class ComboAttackState : GroundedState {
        /// <summary>
        /// A dot of 0.5 means an enemy counts within about 60 degrees of the desired direction.
        /// </summary>
        private const float AutoFaceEnemyMinDotProduct = 0.5f;
        private const float AutoFaceEnemyClosestDistance = 2.5f;
        
        // queued up combo animations
        private Queue<string> m_comboAttackNames;
        // current combo animation playing
        private string m_attackName;
        // attack ID of the combo
        private string m_attackID;
        // whether the combo is allowed to transition to the next combo
        private bool m_isComboAllowed;
        // whether an attack is desired, during the next combo
        private bool m_desireAttack;
        
        /// <summary>
        /// Initializes a new instance of the ComboAttackState class.
        /// </summary>
        /// <param name="character">character the state is applied to</param>
        /// <param name="comboAttackNames">queued up combo attack animation names</param>
        /// <param name="attackID">the attack ID of all combos</param>
        public ComboAttackState(Character character, Queue<string> comboAttackNames, string attackID) : base(character) {
            // The first queued name plays in this state, and the same queue is passed on, so each
            // follow-up state consumes the next name and the caller's queue gets emptied.
            m_attackName = comboAttackNames.Dequeue();
            m_comboAttackNames = comboAttackNames;
            m_attackID = attackID;
        }
        
        /// <summary>
        /// Gets the attack ID of the combo.
        /// </summary>
        public string AttackId {
            get {
                return m_attackID;
            }
        }
        
        /// <summary>
        /// Gets whether or not the combo is allowed.
        /// </summary>
        public bool IsComboAllowed {
            get {
                return m_isComboAllowed;
            }
        }
        
        public override void OnEnter() {
            base.OnEnter();
            
            // zero the velocity
            Vector3 velocity = this.Character.Velocity;
            // Horizontal speed is cleared but vertical speed stays so gravity in GroundedState
            // still applies.
            velocity.x = 0f;
            velocity.z = 0f;
            this.Character.Velocity = velocity;
            
            this.Character.Animator.Play(m_attackName, 0, 0f);
            
            // Facing is set before the attack event fires, so the attack goes in the new desired
            // direction.
            FaceClosestEnemy();
            
            this.Character.FireExecuteAttackEvent();
        }
        
        public override void OnUpdate() {
            base.OnUpdate();
            
            AnimatorStateInfo info = Character.Animator.GetCurrentAnimatorStateInfo(0);
            // Finishing is tested only on non-Idle, non-Run states, so a blend back to movement
            // does not end the combo early.
            bool animationComplete = info.normalizedTime >= 1f && !info.IsName("Idle") && !info.IsName("Run");

            // go to the next combo attack
            if (m_desireAttack && m_isComboAllowed && m_comboAttackNames.Count > 0) {
                // With no more names left, a desired and allowed attack falls through to the
                // else branch, so the combo still ends through the animation check.
                if (m_comboAttackNames.Count > 0) {
                    this.Character.State = new ComboAttackState(Character, m_comboAttackNames, m_attackID);
                }
            }
            
            // end the combo attack
            else if (animationComplete) {
                // revert back to a movement state
                this.Character.State = new MovementState(Character);

                this.Character.EndSwipeTrail();
                
                this.Character.DeactivateSkill(m_attackID);
            }
        }
        
        public override void OnExit() {
            base.OnExit();
        }
        
        /// <summary>
        /// Occurs when this call receives a message saying an attack is resired from the input controller.
        /// </summary>
        /// <param name="attackID">attack that is being requested</param>
        public override void OnDesireAttack (string attackID) {
            base.OnDesireAttack (attackID);
            
            // wasn't requested, wrong attack ID
            if (!attackID.Equals(m_attackID)) {
                return;
            }
            
            m_desireAttack = true;
        }
        
        /// <summary>
        /// Occurs when an event occurs from an animation that uses callbacks.
        /// </summary>
        /// <param name="eventParameter">Parameter for the delegate receiver.</param>
        public override void OnAnimationEvent(string eventParameter) {
            base.OnAnimationEvent (eventParameter);
            
            switch (eventParameter) {
                case "AllowCombo":
                    // combos can only be allowed within a certain time frame
                    OnAllowCombo();
                    break;
            }
        }

        /// <summary>
        /// Attmepts to face the closest enemy when you perform a combo attack, so you don't have to face him manually.
        /// </summary>
		private void FaceClosestEnemy() {
			
			// find the closest enemy in range with respect to how close he is to the dot product of his facing direction to the desired direction
            List<Character> enemies = this.Character.GetEnemiesWithinRange(AutoFaceEnemyClosestDistance, false);
			
			// if our desired direction isn't zero, let's face that direction when we attack
            if (this.Character.LastDesiredDirection.magnitude > 0f) {
                this.Character.DesiredRotation = Quaternion.LookRotation(this.Character.LastDesiredDirection);
            }
            
			// no desired direction (character is standing still), let's go for the closest enemy in range instead
			else {
                // The closest-enemy lookup uses a range of 3, not AutoFaceEnemyClosestDistance.
                Character closestEnemy = this.Character.GetClosestEnemy(3f);
                if (closestEnemy != null) {
                    Vector3 enemyDirection = closestEnemy.transform.position - this.Character.transform.position;
                    enemyDirection.y = 0f;

                    this.Character.DesiredRotation = Quaternion.LookRotation(enemyDirection);
                }
                
				// Standing still returns here, so the loop below runs only when there is a desired
				// direction, and can override it with a nearby enemy.
				return;
			}
			
			// we have enemies to face - now facing is looking towards the enemy (if necessary), where his direction is 
			// within range, and is in a general direction of our desired direction
			
			
			int enemyCount = enemies.Count;
			for(int i = 0; i < enemyCount; i++) {
				Character enemy = enemies[i];
				
				Vector3 enemyDirection = enemy.transform.position - this.Character.transform.position;
				enemyDirection.y = 0f;
				
                // The desired direction is not normalized, so the threshold assumes the direction
                // has a length near 1.
                float dot = Vector3.Dot(enemyDirection.normalized, new Vector3(this.Character.LastDesiredDirection.x, 0f, this.Character.LastDesiredDirection.z));
                if (dot < AutoFaceEnemyMinDotProduct) {
                    continue;
                }
				
                this.Character.DesiredRotation = Quaternion.LookRotation(enemyDirection);
                // The first enemy in list order that passes is faced, not the closest one.
                break;
			}
		}
        
        /// <summary>
        /// Makes the combo state move on.
        /// </summary>
        private void OnAllowCombo() {
            m_isComboAllowed = true;
        }
    }
}
